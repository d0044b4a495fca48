using System.Text.RegularExpressions;
using Xunit;

public class CatDogBattleTests {
    /// <summary>Plays the dog: on each of its turns (its arrow shows) waits, clicks to fix the aim,
    /// waits power seconds and clicks to throw; until the game ends.</summary>
    static void Duel(Play p, float power) {
        p.Do("click PickDog");
        for (int i = 0; i < 2000 && !p.Won && !p.Lost; i++) {
            if (p.Show("patrocle/Arrow").Length == 0) {
                p.Do("wait 0.1");
                continue;
            }
            p.Do("wait 0.5", "click", "wait " + power, "click", "wait 1");
        }
    }

    [Fact]
    public void ThrowingHardEnoughHitsTheCatUntilItFalls() {
        using (Play p = new Play("CatDogBattle")) {
            Duel(p, 0.4f);
            Assert.True(p.Won, p.Out);
            // The rival loses lifeDecreaseIndex + damage = 50 a hit: two hits end it.
            Assert.Equal(2, Regex.Matches(p.Out, "Player threw!").Count);
            Assert.Contains("motan was killed", p.Out);
        }
    }

    /// <summary>A throw at full power near 45 degrees flies past the cat and lands on the ground far
    /// behind it; that ends the turn and the cat throws.</summary>
    [Fact]
    public void TheLongestThrowLandsAndEndsTheTurn() {
        using (Play p = new Play("CatDogBattle")) {
            p.Do("click PickDog", "wait 5.6", "click", "wait 0.97", "click", "wait 4.4");
            Assert.Single(p.Show("Cheese(Clone) (23."));
            p.Do("wait 6");
            Assert.Contains("Rival threw!", p.Out);
        }
    }

    [Fact]
    public void DroppingTheCheeseLetsTheCatWin() {
        using (Play p = new Play("CatDogBattle")) {
            Duel(p, 0);
            Assert.True(p.Lost, p.Out);
            // The player loses lifeDecreaseIndex = 35 a hit: two are reported, the third ends it.
            Assert.Equal(2, Regex.Matches(p.Out, "Hit!").Count);
            Assert.Contains("patrocle was killed", p.Out);
        }
    }
}
