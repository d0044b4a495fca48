using System.Linq;
using Xunit;

public class WordsDuelManagerTests {
    static readonly string[] Synonyms = { "large", "glad", "quick" };

    // The flags showing a form of the shield's word, as "FlagN/Word" and the form shown.
    static (string flag, string form)[] FlagsOfShieldWord(Play p) {
        string line = p.Show("Shield/Word ").Single();
        string word = line.Substring(line.IndexOf('[') + 1).TrimEnd(']');
        return p.Show("/Word/" + word + " ").Where(l => l.StartsWith("Flag"))
            .Select(l => (l.Substring(0, l.IndexOf("/Word") + 5), l.Substring(l.IndexOf('[') + 1).TrimEnd(']')))
            .ToArray();
    }

    /// <summary>Each round, the synonym's flag goes to Patrocle and the antonym's to Croitoras.</summary>
    [Fact]
    public void PairingEachFormWithItsCharacterWins() {
        using (Play p = new Play("WordsDuelManager")) {
            p.Do("wait 3");
            for (int round = 0; round < 2; round++) {
                foreach (var (flag, form) in FlagsOfShieldWord(p))
                    p.Do("click " + flag, Synonyms.Contains(form) ? "click Patrocle" : "click Croitoras", "wait 1.2");
                p.Do("wait 5");
            }
            Assert.True(p.Won, p.Out);
            Assert.Equal(3, p.Show("Lives/Life").Length);
        }
    }

    /// <summary>The shield's own word on a flag is wrong for the character of the other kind.</summary>
    [Fact]
    public void TheRightWordGivenToTheWrongCharacterCostsALife() {
        using (Play p = new Play("WordsDuelManager")) {
            p.Do("wait 3");
            string synonymFlag = FlagsOfShieldWord(p).Single(f => Synonyms.Contains(f.form)).flag;
            for (int i = 0; i < 2; i++)
                p.Do("click " + synonymFlag, "click Croitoras", "wait 1.2");
            Assert.Single(p.Show("Lives/Life"));
            Assert.False(p.Lost);
            p.Do("click Croitoras", "click " + synonymFlag, "wait 0.1");
            Assert.True(p.Lost, p.Out);
        }
    }
}
