using Xunit;

public class MinesweeperGameManagerTests {
    // With seed 1 the bombs are Cell_2_2 and Cell_6_0.

    /// <summary>An empty cell opens its empty and numbered neighbours; the other safe cells are clicked one by one.</summary>
    [Fact]
    public void RevealingEverySafeCellWins() {
        using (Play p = new Play("MinesweeperGameManager")) {
            p.Do("click Cell_0_0");
            Assert.Contains("Board/Row4/Cell_4_0 (-1, -0.5) [Content]", p.Show("Cell_4_0"));
            Assert.Contains("Board/Row3/Cell_3_1/Content/Number (0, 0) [1]", p.Show("Cell_3_1"));
            p.Do("click Cell_0_2", "click Cell_4_2", "click Cell_5_1");
            Assert.False(p.Won);
            p.Do("click Cell_6_2");
            Assert.True(p.Won, p.Out);
        }
    }

    [Fact]
    public void ABombShowsEveryBombAndLoses() {
        using (Play p = new Play("MinesweeperGameManager")) {
            p.Do("click Cell_2_2");
            Assert.Contains("Board/Row6/Cell_6_0/Content (-1, -1.5) [Bomb]", p.Show("Cell_6_0"));
            p.Do("wait 1.4");
            Assert.False(p.Lost);
            p.Do("wait 0.2");
            Assert.True(p.Lost, p.Out);
        }
    }

    /// <summary>The bar runs 10 s; a safe click refills it, and running out loses.</summary>
    [Fact]
    public void ASafeClickRefillsTheTimeBarThatLosesWhenItRunsOut() {
        using (Play p = new Play("MinesweeperGameManager")) {
            p.Do("wait 8");
            Assert.Single(p.Show("Time bar (0, 4) 0.79 x 0.3"));
            p.Do("click Cell_0_2");
            Assert.Single(p.Show("Time bar (0, 4) 3.99 x 0.3"));
            p.Do("wait 9.5");
            Assert.DoesNotContain("[Bomb]", string.Join("\n", p.Show()));
            p.Do("wait 2");
            Assert.True(p.Lost, p.Out);
        }
    }
}
