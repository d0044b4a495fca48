using Xunit;

public class CoinDragerGameTests {
    /// <summary>Frees the coin's column in each level, the last one too, and slides the coin up into the exit.</summary>
    [Fact]
    public void SlidingTheCoinOutOfEachLevelWins() {
        using (Play p = new Play("CoinDragerGame")) {
            p.Do("drag Horizontal2 4 0", "drag Coin 0 10", "wait 2");
            Assert.Single(p.Show("Level2(Clone)/Grid/Row2/Cell_2_3/Coin"));
            p.Do("drag Vertical2 0 -2", "drag Horizontal3 -4 0", "drag Coin 0 10", "wait 2");
            Assert.False(p.Won);
            Assert.Single(p.Show("Level3(Clone)/Grid/Row2/Cell_2_0/Coin"));
            p.Do("drag Coin 0 10", "wait 2");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>A step into another shape is cut short (the clamp changes the step in place), and
    /// Reload puts every shape back.</summary>
    [Fact]
    public void AShapeStopsAtAnotherAndReloadPutsItBack() {
        using (Play p = new Play("CoinDragerGame")) {
            p.Do("drag Coin 0 10");
            Assert.Single(p.Show("Row2/Cell_2_2/Coin"));
            p.Do("click Reload", "wait 1.5");
            Assert.Single(p.Show("Row3/Cell_3_2/Coin"));
            Assert.False(p.Won);
        }
    }
}
