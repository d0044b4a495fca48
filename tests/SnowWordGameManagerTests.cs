using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SnowWordGameManagerTests {
    /// <summary>The place ("X Y") of the snowball whose word is (or, with other, is not) the word of the sentence's blank.</summary>
    static string Snowball(Play p, int sentence, bool other = false) {
        string blank = p.Show("Sentence" + sentence + "/").Single(l => l.Contains("/Blank (")).Split('[')[1];
        string line = p.Show("Snowball(Clone)/Word (").First(l => l.EndsWith("[" + blank) != other);
        Match m = Regex.Match(line, @"\((-?[\d.]+), (-?[\d.]+)\)");
        return m.Groups[1].Value + " " + m.Groups[2].Value;
    }

    [Fact]
    public void PairingEachSentenceWithItsWordWins() {
        using (Play p = new Play("SnowWordGameManager")) {
            p.Do("wait 2");
            for (int round = 0; round < 2; round++) {
                for (int s = 1; s <= 3; s++)
                    p.Do("click " + Snowball(p, s), "click Sentence" + s, "wait 2.5");
                p.Do("wait 3");
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>Sentence first or snowball first, each wrong pair costs a life; the third loses.</summary>
    [Fact]
    public void WrongPairsLoseALifeEach() {
        using (Play p = new Play("SnowWordGameManager")) {
            p.Do("wait 2");
            p.Do("click Sentence1", "click " + Snowball(p, 1, true));
            Assert.Equal(2, p.Show("Lives/Life").Length);
            p.Do("click " + Snowball(p, 2, true), "click Sentence2", "click Sentence3", "click " + Snowball(p, 3, true));
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
