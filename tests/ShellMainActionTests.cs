using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShellMainActionTests {
    static float X(string line) {
        return float.Parse(line.Split('(', ',')[1], CultureInfo.InvariantCulture);
    }

    /// <summary>Swims to each shell that `show` names open with a paper.</summary>
    [Fact]
    public void SwimmingToTheShellsOpenWithAPaperTakesEveryMapPiece() {
        using (Play p = new Play("ShellMainAction")) {
            for (int i = 0; i < 300 && !p.Won; i++) {
                string open = p.Show("<shell_deschisa_hartie>").FirstOrDefault();
                if (open == null) {
                    p.Do("wait 0.1");
                    continue;
                }
                float dx = X(open) - X(p.Show("Patrocle (")[0]);
                p.Do((dx >= 0 ? "hold RightArrow " : "hold LeftArrow ") + Mathf.Max(0.2f, Mathf.Abs(dx) / 5).ToString(CultureInfo.InvariantCulture));
            }
            Assert.True(p.Won, p.Out);
            Assert.Equal(3, p.Show("MapPieces/Map").Length);
            Assert.DoesNotContain("Take life!", p.Out);
        }
    }

    [Fact]
    public void WaitingAtTheEdgeWhereTheFishCrossLoses() {
        using (Play p = new Play("ShellMainAction")) {
            p.Do("hold RightArrow 2", "wait 90");
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, p.Out.Split("Take life!").Length - 1);
        }
    }

    /// <summary>Pressing again right after a release cancels the stand-up sequence (0.2 s) the
    /// release started: the dog goes on swimming instead of standing up and leaning down again.</summary>
    [Fact]
    public void ARepressWithinTheStandUpKeepsSwimming() {
        using (Play p = new Play("ShellMainAction")) {
            UnderwaterPatrocle dog = EngineHost.Find("Patrocle").GetComponent<UnderwaterPatrocle>();
            p.Do("hold RightArrow 0.5", "hold RightArrow 0.3");
            Assert.True(dog.moving);
        }
    }
}
