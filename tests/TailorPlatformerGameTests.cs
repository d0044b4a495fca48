using System.Globalization;
using System.Linq;
using Xunit;

public class TailorPlatformerGameTests {
    // Level 1: run over both breads, stop short of the wasp, swat it, run on to the castle.
    static readonly string[] Level1 = { "hold RightArrow 2.6", "wait 1.5", "key Space", "wait 1", "hold RightArrow 2.5", "wait 3" };

    /// <summary>The x and y that `show` prints for the object at PATH.</summary>
    static float[] At(Play p, string path) {
        string line = p.Show(path + " (")[0];
        int from = line.IndexOf(" (") + 2;
        string xy = line.Substring(from, line.IndexOf(')', from) - from);
        return xy.Split(", ").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void JumpingThePiranhaAndSwattingTheFlyWinsLevelTwo() {
        using (Play p = new Play("TailorPlatformerGame")) {
            p.Do(Level1);
            Assert.Contains("GOOD...Load next level!", p.Out);
            p.Do("hold RightArrow 1.2", "wait 0.5");
            // Jump when the piranha has started down from the top: it is back in the water below.
            while (!(p.Show("Piranha (")[0].EndsWith("[Falling]") && At(p, "Level2(Clone)/Piranha")[1] > 0))
                p.Do("wait 0.1");
            p.Do("hold RightArrow 0.4", "key UpArrow", "wait 1.6", "hold RightArrow 0.3");
            Assert.True(At(p, "Taylor")[0] > 9, p.Out);
            // Swing when the fly comes within reach.
            while (At(p, "Level2(Clone)/Fly")[0] - At(p, "Taylor")[0] > 1.6f)
                p.Do("wait 0.1");
            p.Do("key Space", "wait 1", "hold RightArrow 3.5", "wait 2");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Take life", p.Out);
            Assert.DoesNotContain("you died", p.Out);
        }
    }

    [Fact]
    public void RunningIntoTheWaspThreeTimesLoses() {
        using (Play p = new Play("TailorPlatformerGame")) {
            for (int i = 0; i < 2; i++)
                p.Do("hold RightArrow 4", "wait 3.5");
            // Each bump pushes Taylor back and puts him on the last reset point.
            Assert.Equal(0, At(p, "Taylor")[0], 1);
            Assert.False(p.Lost, p.Out);
            p.Do("hold RightArrow 4");
            Assert.True(p.Lost, p.Out);
        }
    }

    [Fact]
    public void FallingIntoThePitPutsTaylorBackAtTheCheckpoint() {
        using (Play p = new Play("TailorPlatformerGame")) {
            p.Do(Level1);
            p.Do("hold RightArrow 2", "wait 2");
            Assert.Equal(4, At(p, "Taylor")[0], 0);
            Assert.Equal(-3.82f, At(p, "Taylor")[1], 1);
        }
    }
}
