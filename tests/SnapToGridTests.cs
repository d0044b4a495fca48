using Xunit;

public class SnapToGridTests {
    /// <summary>Slides the blocks out of the coin's column, then the coin up onto the exit, in both levels.</summary>
    [Fact]
    public void FreeingTheCoinInEveryLevelWins() {
        using (Play p = new Play("SnapToGrid")) {
            p.Do("drag Horizontal2 6 0", "drag Coin 0 6", "wait 3");
            Assert.Contains("Level end!", p.Out);
            p.Do("drag Vertical2 0 -4", "drag Horizontal3 6 0", "drag Coin 0 8", "wait 3");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>A block stops at the block in its way and snaps to whole cells; Reload restores the level.</summary>
    [Fact]
    public void BlocksStopEachOtherAndReloadRestores() {
        using (Play p = new Play("SnapToGrid")) {
            p.Do("drag Horizontal2 6 0", "drag Coin 0 6", "wait 3", "drag Horizontal3 6 0");
            Assert.Single(p.Show("cell_2_0/Block/Horizontal3 (-0.9, 0.9)"));
            p.Do("click Reload", "wait 1.5");
            Assert.Single(p.Show("cell_2_0/Block/Horizontal3 (-2.7, 0.9)"));
            Assert.DoesNotContain("Game over", p.Out);
        }
    }
}
