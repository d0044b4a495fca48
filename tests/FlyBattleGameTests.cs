using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FlyBattleGameTests {
    /// <summary>The y of the first line of show containing text.</summary>
    static float Y(Play p, string text) {
        Match m = Regex.Match(p.Show(text).First(), @"\(\S+, (\S+)\)");
        return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>Flies Patrocle (5 units a second) to height y.</summary>
    static void FlyTo(Play p, float y) {
        float dy = y - Y(p, "Patrocle (");
        if (System.Math.Abs(dy) > 0.05f)
            p.Do((dy > 0 ? "hold UpArrow " : "hold DownArrow ") + (System.Math.Abs(dy) / 5).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Waits for the level's witch to reach her slot (x 5).</summary>
    static void WaitForWitch(Play p) {
        for (int i = 0; i < 100 && !p.Show("/Witch (5,").Any(); i++)
            p.Do("wait 0.1");
    }

    [Fact]
    public void ShootingEachWitchTwiceAndDodgingWinsBothLevels() {
        using (Play p = new Play("FlyBattleGame")) {
            for (int level = 0; level < 2; level++) {
                WaitForWitch(p);
                FlyTo(p, Y(p, "/Witch ("));
                p.Do("key Space", "wait 0.8", "key Space");
                FlyTo(p, 0); // the lasers fly at her height or far above and below
                p.Do("wait 4");
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("bad!", p.Out);
            Assert.Equal(2, Regex.Matches(p.Out, "END LEVEL GOOD!").Count);
        }
    }

    /// <summary>Shots that reach a witch still flying in do nothing: she takes her slot with a full bar.</summary>
    [Fact]
    public void AWitchFlyingInIsNotHit() {
        using (Play p = new Play("FlyBattleGame")) {
            p.Do("hold UpArrow 0.2", "key Space", "wait 0.3", "key Space", "wait 2.5");
            Assert.Single(p.Show("/Witch (5, "));
            Assert.EndsWith(" 100%", p.Show("LifeBar")[0]);
        }
    }

    [Fact]
    public void StayingInTheLasersLoses() {
        using (Play p = new Play("FlyBattleGame")) {
            WaitForWitch(p);
            FlyTo(p, Y(p, "/Witch ("));
            p.Do("wait 15");
            Assert.True(p.Lost, p.Out);
            // Life 100, 35 a laser; each hit gives 2 s of immunity, so one laser of each volley counts.
            Assert.Equal(3, Regex.Matches(p.Out, "bad!").Count);
        }
    }

    [Fact]
    public void ACaughtMagnetClickedBringsTheWitchDownWithoutAShot() {
        using (Play p = new Play("FlyBattleGame")) {
            for (int i = 0; i < 200 && !p.Show("Magnet(Clone) (").Any(); i++)
                p.Do("wait 0.1");
            FlyTo(p, Y(p, "Magnet(Clone) ("));
            for (int i = 0; i < 100 && !p.Show("Bars/Magnet1").Any(); i++)
                p.Do("wait 0.1");
            p.Do("click Magnet1", "wait 4");
            // The magnet pushes by magnetMoveValue 2: from her slot at x 5 to her limit at 3.
            Assert.Contains("END LEVEL GOOD!", p.Out);
            Assert.Empty(p.Show("Bars/Magnet"));
        }
    }
}
