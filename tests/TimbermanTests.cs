/*
 * Plays the Timberman game through a Play session: Show lists scene lines, Do sends clicks, keys
 * and waits, and the tests then check Won, Lost and the Out log. The first two tests find the
 * trunk at (0, -3) each turn and tap away from its branch or into it.
 */
using System.Linq;
using Xunit;

public class TimbermanTests {
    /// <summary>Taps the side away from the lowest trunk's branch until the last trunk.</summary>
    [Fact]
    public void TappingAwayFromTheBranchesWins() {
        using (Play p = new Play("TimbermanGame")) {
            for (int i = 0; i < 30 && !p.Won; i++) {
                string lowest = p.Show("Tree/Trunks/Trunk").First(l => l.EndsWith("(0, -3)"));
                // A trunk without "left branch" gets a left tap, so trunks with no branch are also
                // tapped on the left.
                p.Do(lowest.Contains("left branch") ? "click Tap right" : "click Tap left", "wait 0.1");
            }
            p.Do("wait 3");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("take life!", p.Out);
        }
    }

    [Fact]
    public void CuttingIntoTheBranchesLosesALifeEach() {
        using (Play p = new Play("TimbermanGame")) {
            for (int i = 0; i < 30 && !p.Lost; i++) {
                string lowest = p.Show("Tree/Trunks/Trunk").First(l => l.EndsWith("(0, -3)"));
                p.Do(lowest.Contains("left branch") ? "key LeftArrow" : "key RightArrow");
            }
            Assert.True(p.Lost, p.Out);
            // Splitting on a marker gives one more piece than it has matches, so this asserts
            // exactly three lost lives.
            Assert.Equal(3, p.Out.Split("take life!").Length - 1);
        }
    }

    [Fact]
    public void TheBarRunningOutLoses() {
        using (Play p = new Play("TimbermanGame")) {
            p.Do("wait 5");
            Assert.Single(p.Show("Timer bar (0, 4.5) 50%"));
            // The game must still be running at 9.5 seconds and lost by 10.5.
            p.Do("wait 4.5");
            Assert.False(p.Lost);
            p.Do("wait 1");
            Assert.True(p.Lost, p.Out);
        }
    }
}
