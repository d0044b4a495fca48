using Xunit;

public class HexPuzzleMainTests {
    /// <summary>Puts every part but the decoy on free cells, in both levels.</summary>
    [Fact]
    public void CoveringTheBoardsWins() {
        using (Play p = new Play("HexPuzzleMain")) {
            p.Do("drag Red1 -6.8 -1.31", "drag Blue1 -6 0.31", "wait 5");
            Assert.Single(p.Show("Level2(Clone)/Board/Cell4 (-3, 0) [Blocked]"));
            p.Do("drag Red1 -6.8 -1.114", "drag Blue1 -4.4 0", "drag Green1 -6.8 1.114", "wait 5");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>A part dropped over the blocked cell goes back to the tray, and the level goes on.</summary>
    [Fact]
    public void APartOverTheBlockedCellGoesBack() {
        using (Play p = new Play("HexPuzzleMain")) {
            p.Do("drag Red1 -6.8 -1.31", "drag Blue1 -6 0.31", "wait 5");
            p.Do("drag Green1 -6 2.5", "wait 0.1");
            // On its way back the part no longer lights the cells it passes over.
            Assert.All(p.Show("Level2(Clone)/Board/Cell"), l => Assert.DoesNotContain("Highlight", l));
            p.Do("wait 1.4");
            Assert.Single(p.Show("Level2(Clone)/Green/Green1 (3, -2.5)"));
            Assert.All(p.Show("Level2(Clone)/Board/Cell"), l => Assert.DoesNotContain("Highlight", l));
            Assert.False(p.Won);
        }
    }
}
