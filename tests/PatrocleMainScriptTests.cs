using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PatrocleMainScriptTests {
    /// <summary>How full the dog's bar is, from "Patrocle/BarHolder/Bar (x, y) NN%".</summary>
    static int BarPercent(Play p) {
        return int.Parse(Regex.Match(p.Show("Bar (").Single(), @"(\d+)%$").Groups[1].Value);
    }

    [Fact]
    public void FetchingEachBoneAsItAppearsWins() {
        using (Play p = new Play("PatrocleMainScript")) {
            p.Do("click 3 -3", "wait 1"); // out of the bush
            for (int i = 0; i < 20 && !p.Won; i++) {
                string bone = p.Show("/Bone(Clone) (").FirstOrDefault();
                if (bone == null) {
                    p.Do("wait 0.5");
                    continue;
                }
                p.Do("click " + Regex.Match(bone, @"\((\S+),").Groups[1].Value + " -3", "wait 3");
            }
            Assert.True(p.Won, p.Out);
            Assert.Equal("Collected/Units (7.5, 4.5) [3]", p.Show("Collected/Units (").Single());
        }
    }

    [Fact]
    public void TheBarRunningOutLoses() {
        using (Play p = new Play("PatrocleMainScript")) {
            p.Do("wait 19.5");
            Assert.False(p.Lost);
            p.Do("wait 1");
            Assert.True(p.Lost, p.Out);
        }
    }

    /// <summary>The drain restarts from the bar's fill after each firefly hit and keeps its rate, 5% a second.</summary>
    [Fact]
    public void TheBarKeepsItsRateAfterEachRestart() {
        using (Play p = new Play("PatrocleMainScript")) {
            p.Do("wait 10");
            for (int i = 0; i < 2; i++)
                p.Do("click 3 -3", "wait 1", "click -13 -3", "wait 3", "click -13 -3", "wait 3");
            int before = BarPercent(p);
            p.Do("wait 1");
            Assert.InRange(before - BarPercent(p), 4, 6);
        }
    }

    [Fact]
    public void TheFireflyTakesALifeEachTimeUntilNoneIsLeft() {
        using (Play p = new Play("PatrocleMainScript")) {
            for (int i = 0; i < 3; i++) {
                // Each hit sends the dog back into the bush: out again, then left into the firefly
                // (a bone on the way stops him once).
                p.Do("click 3 -3", "wait 1", "click -13 -3", "wait 3", "click -13 -3", "wait 3");
                Assert.Equal(2 - i, p.Show("Lives/Life").Length);
            }
            Assert.True(p.Lost, p.Out);
            Assert.Contains("YOU DIE", p.Out);
        }
    }
}
