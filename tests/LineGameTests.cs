using System.Linq;
using Xunit;

public class LineGameTests {
    /// <summary>The lines of the level not drawn yet (still grey).</summary>
    static string[] Grey(Play p) {
        return p.Show("-").Where(l => l.EndsWith("[grey]")).ToArray();
    }

    /// <summary>Level 1 in one stroke from its tail D (D-C-A-B-C), level 2 around the triangle.</summary>
    [Fact]
    public void OneStrokeThroughEveryLineWins() {
        using (Play p = new Play("LineGame")) {
            p.Do("drag D -5 0", "drag C -3 -4", "drag A 6 0");
            Assert.Single(Grey(p));
            p.Do("drag B -3 4", "wait 2");
            Assert.Equal(3, Grey(p).Length);
            p.Do("drag A 6 0", "drag B -3 4", "drag C -3 -4", "wait 2");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>Round the triangle from A the stroke ends at A with the tail undrawn: A's lines are
    /// drawn and no other circle may start one. The reload button gives the level back.</summary>
    [Fact]
    public void AStuckStrokeNeedsTheReloadButton() {
        using (Play p = new Play("LineGame")) {
            p.Do("drag A 6 0", "drag B -3 4", "drag C -3 -4");
            p.Do("drag A 6 0", "drag C 5 0", "drag D -5 0");
            Assert.Equal(new[] { "Level 1(Clone)/C-D (2.5, 2) [grey]" }, Grey(p));
            p.Do("click ReloadButton", "wait 2");
            Assert.Equal(4, Grey(p).Length);
            p.Do("drag C 5 0");
            Assert.Equal(3, Grey(p).Length);
            Assert.False(p.Won);
        }
    }
}
