using UnityEngine;
using Xunit;

public class ShellMainActionTests {
    [Fact]
    public void SwimmingToAndFroOverTheShellsTakesEveryMapPiece() {
        using (Play p = new Play("ShellMainAction")) {
            // Right to the third shell (x 4), left to the first (-4), back to the middle.
            for (int i = 0; i < 12 && !p.Won; i++)
                p.Do("hold RightArrow 0.9", "hold LeftArrow 1.6", "hold RightArrow 0.7");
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
