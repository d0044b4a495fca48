using System.Linq;
using Xunit;

public class LockGameManagerTests {
    static string Shown(string line) {
        int i = line.LastIndexOf('[');
        return line.Substring(i + 1, line.Length - i - 2);
    }

    /// <summary>The key whose animal makes (or, with right false, does not make) the lock's sound.</summary>
    static string Key(Play p, bool right) {
        string animal = Shown(p.Show("Lock/Word (")[0]).Replace(" sounds", "");
        string line = p.Show("Key/Word (").First(l => (Shown(l) == animal) == right);
        return line.Split('/')[1];
    }

    [Fact]
    public void TheKeyOfTheAnimalMakingTheSoundOpensEachLock() {
        using (Play p = new Play("LockGameManager")) {
            for (int i = 0; i < 3; i++)
                p.Do("click " + Key(p, true), "wait 4");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>A wrong key costs a life once per lock (clicking it again is free); three lose.</summary>
    [Fact]
    public void AWrongKeyOnEachOfThreeLocksLoses() {
        using (Play p = new Play("LockGameManager")) {
            for (int i = 0; i < 2; i++) {
                string wrong = Key(p, false);
                p.Do("click " + wrong, "click " + wrong, "click " + Key(p, true), "wait 4");
            }
            Assert.False(p.Lost, p.Out);
            p.Do("click " + Key(p, false));
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, p.Out.Split('\n').Count(l => l.Trim() == "Bad"));
        }
    }
}
