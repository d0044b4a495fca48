using Xunit;

public class PatrocleCatchFrogGameTests {
    /// <summary>Level 1: a bark keeps the frog still while the dog comes next to it. Level 2: the frog
    /// hides in the bush; mowing into it flushes it out next to the dog. Level 3: the walled-in frog
    /// stays put and the dog jumps onto it.</summary>
    [Fact]
    public void BarkingAndMowingCatchEveryFrog() {
        using (Play p = new Play("PatrocleCatchFrogGame")) {
            p.Do("click Bark", "wait 1", "click Cell_2_6", "wait 1");
            Assert.Single(p.Show("Cell_1_5/Frog1 ("));
            p.Do("click Cell_1_5", "wait 2.3");
            Assert.Contains("Good...level done!", p.Out);
            // Level 2 is built while the fade covers the screen, before it clears.
            Assert.Single(p.Show("Level2(Clone) ("));
            p.Do("wait 1.7");
            Assert.Single(p.Show("Level2(Clone)/Grid/Row2/Cell_2_4/Frog1 ("));

            p.Do("click Cell_3_5", "wait 1", "click Cell_2_4", "wait 1", "click Cell_1_3", "wait 1", "click Cell_1_2", "wait 1");
            Assert.Single(p.Show("Cell_0_0/Bush (-4, 2) [Frog in bush]"));
            p.Do("click Cell_1_1", "wait 1", "click Cell_0_0", "wait 1");
            Assert.Empty(p.Show("Cell_0_0/Patrocle"));
            p.Do("click Mow", "click Cell_0_0", "wait 1.5");
            Assert.Single(p.Show("Cell_0_0 (-4, 2) [Grass]"));
            Assert.Single(p.Show("Cell_1_1/Frog1 ("));
            p.Do("click Cell_1_1", "wait 3");
            p.Do("click Cell_2_6", "wait 1");
            Assert.Single(p.Show("Cell_0_6/Frog1 ("));
            Assert.DoesNotContain("Exception", p.Out);
            p.Do("click Jump", "click Cell_0_6", "wait 3");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>A cell two away is out of reach until Jump is pressed.</summary>
    [Fact]
    public void JumpReachesACellTwoAway() {
        using (Play p = new Play("PatrocleCatchFrogGame")) {
            p.Do("click Cell_1_5", "wait 1");
            Assert.Single(p.Show("Cell_3_6/Patrocle ("));
            p.Do("click Jump", "click Cell_1_5", "wait 1");
            Assert.Single(p.Show("Cell_1_5/Patrocle ("));
            Assert.Contains("Good...level done!", p.Out);
        }
    }
}
