using Xunit;

public class GuliverPuzzleGameTests {
    static void WaitForLaser(Play p, string state) {
        for (int i = 0; i < 300 && !p.Show("/Laser (")[0].EndsWith("[" + state + "]"); i++)
            p.Do("wait 0.1");
    }

    /// <summary>Level 1: past the harmless laser, over the button, through the door. Level 2:
    /// teleport past the wall, step over the button, wait well away while the crane's bomb blows
    /// up the trash.</summary>
    [Fact]
    public void WalkingThroughBothLevelsWins() {
        using (Play p = new Play("GuliverPuzzleGame")) {
            WaitForLaser(p, "harmless");
            p.Do("hold RightArrow 3", "wait 1.5");
            Assert.Single(p.Show("Level 2(Clone)/Gulliver (-7, -2)"));
            p.Do("hold RightArrow 2", "click TeleportA", "wait 1");
            Assert.Single(p.Show("Gulliver (-1, -2)"));
            p.Do("hold RightArrow 0.8", "wait 7");
            Assert.Empty(p.Show("Trash"));
            p.Do("hold RightArrow 2", "wait 1");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("take life", p.Out);
        }
    }

    /// <summary>Holding an on-screen arrow walks Gulliver that way; letting go stops him.</summary>
    [Fact]
    public void HoldingAnArrowOnScreenWalksThatWay() {
        using (Play p = new Play("GuliverPuzzleGame")) {
            p.Do("down right arrow", "wait 1", "up", "wait 0.5");
            Assert.Single(p.Show("Level 1(Clone)/Gulliver (-6.4"));
            p.Do("down left arrow", "wait 0.5", "up", "wait 0.5");
            Assert.Single(p.Show("Level 1(Clone)/Gulliver (-6.7"));
        }
    }

    /// <summary>Entering the laser while it is deadly takes a life and restarts the level.</summary>
    [Fact]
    public void WalkingIntoTheDeadlyLaserTwiceLoses() {
        using (Play p = new Play("GuliverPuzzleGame")) {
            WaitForLaser(p, "deadly");
            p.Do("hold RightArrow 1", "wait 3");
            Assert.Single(p.Show("Gulliver (-7, -2)"));
            Assert.False(p.Lost);
            WaitForLaser(p, "deadly");
            p.Do("hold RightArrow 1", "wait 1");
            Assert.True(p.Lost, p.Out);
        }
    }

    /// <summary>The bomb's blast reaches Gulliver waiting beside the trash: a life, and level 2
    /// starts over with its trash.</summary>
    [Fact]
    public void StandingByTheTrashWhenTheBombBlowsCostsALife() {
        using (Play p = new Play("GuliverPuzzleGame")) {
            p.Do("hold RightArrow 3", "wait 1.5", "hold RightArrow 2", "click TeleportA", "wait 1");
            p.Do("hold RightArrow 2", "wait 7");
            Assert.Contains("You Die!", p.Out);
            Assert.Single(p.Show("Lives/Life"));
            Assert.Single(p.Show("Level 2(Clone)/Gulliver (-7, -2)"));
            Assert.Single(p.Show("Level 2(Clone)/Trash"));
        }
    }
}
