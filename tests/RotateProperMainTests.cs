using Xunit;

public class RotateProperMainTests {
    // Level 1: the star is left of Degetica, the door low in the right wall.
    static readonly string[] Level1 = { "hold LeftArrow 0.5", "hold RightArrow 2.5", "wait 3" };

    /// <summary>Level 2: fetch the countdown star on the right, turn the room anticlockwise so the
    /// door high in the left wall comes down to the floor, and walk left into it.</summary>
    static readonly string[] Level2 = { "hold RightArrow 1.6", "wait 0.5", "click TurnAnticlockwise", "wait 2", "hold LeftArrow 2", "wait 2" };

    [Fact]
    public void TurningTheRoomBringsTheDoorDownAndBothLevelsWin() {
        using (Play p = new Play("RotateProperMain")) {
            // The door stays shut and the target is the level's one star until it is collected.
            Assert.Single(p.Show("Level1(Clone)/Room/ClosedDoor ("));
            Assert.Single(p.Show("StarsToCollect/Units (-1, 5.26) [1]"));
            p.Do(Level1);
            Assert.Contains("END LEVEL GOOD!", p.Out);
            p.Do("hold RightArrow 1.6", "wait 0.5");
            Assert.Single(p.Show("Level2(Clone)/Room/OpenDoor (-4.25, 3.25)"));
            p.Do("click TurnAnticlockwise", "wait 2");
            // The room turned a quarter: the door is in the floor, Degetica landed by the right wall.
            Assert.Single(p.Show("Level2(Clone)/Room/OpenDoor (-3.25, -4.25)"));
            Assert.Single(p.Show("Level2(Clone)/Room/Degetica (2."));
            p.Do("hold LeftArrow 2", "wait 2");
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>Holding an on-screen arrow walks Degetica that way; letting go stops her.</summary>
    [Fact]
    public void HoldingAnArrowOnScreenWalksThatWay() {
        using (Play p = new Play("RotateProperMain")) {
            p.Do("down right arrow", "wait 1", "up", "wait 0.5");
            Assert.Single(p.Show("Level1(Clone)/Room/Degetica (-0.69"));
            p.Do("down left arrow", "wait 0.5", "up", "wait 0.5");
            Assert.Single(p.Show("Level1(Clone)/Room/Degetica (-0.85"));
        }
    }

    /// <summary>The countdown star is lost at zero; the door stays shut until Reload rebuilds the level.</summary>
    [Fact]
    public void ALostCountdownStarNeedsAReload() {
        using (Play p = new Play("RotateProperMain")) {
            p.Do(Level1);
            p.Do("wait 10");
            Assert.Contains("BAD...you lost a star", p.Out);
            Assert.Single(p.Show("Level2(Clone)/Room/ClosedDoor ("));
            p.Do("click Reload", "wait 1.5");
            Assert.Single(p.Show("Level2(Clone)/Room/CountdownStar (2, -3.6) [9]"));
            p.Do(Level2);
            Assert.True(p.Won, p.Out);
        }
    }
}
