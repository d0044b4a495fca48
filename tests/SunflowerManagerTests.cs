/*
 * Drives the sunflower game through Play. Flowers reads the shown syllable and each flower's word
 * from the `show` output, and returns the click positions of flowers whose word starts with that
 * syllable (or, with other, does not). One test clicks every matching flower for two rounds and
 * expects a win. The other clicks each wrong flower twice and expects exactly three "bad" lines
 * and a loss.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SunflowerManagerTests {
    /// <summary>The places ("X Y") of the flowers whose word has (or, with other, has not) the syllable shown.</summary>
    static string[] Flowers(Play p, bool other = false) {
        string syllable = p.Show("Syllable (").Single().Split('[')[1].TrimEnd(']');
        // Lines that do not fit the regex, such as a path with a space or a word with non-word
        // characters, are dropped.
        return p.Show("Sunflower(Clone)/Word/")
            .Select(l => Regex.Match(l, @"^\S+ \((-?[\d.]+), (-?[\d.]+)\) \[(\w+)\]$")).Where(m => m.Success)
            .Where(m => m.Groups[3].Value.StartsWith(syllable) != other)
            .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();
    }

    [Fact]
    public void ClickingEveryFlowerWithTheSyllableWins() {
        using (Play p = new Play("SunflowerManager")) {
            p.Do("wait 1.6");
            for (int round = 0; round < 2; round++) {
                foreach (string f in Flowers(p))
                    p.Do("click " + f);
                p.Do("wait 4.5");
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("bad", p.Out);
        }
    }

    /// <summary>Each wrong flower costs a life once, however often it is clicked; the third loses.</summary>
    [Fact]
    public void WrongFlowersLoseALifeEach() {
        using (Play p = new Play("SunflowerManager")) {
            p.Do("wait 1.6");
            // The !p.Lost check stops the rounds once the third life is gone.
            for (int round = 0; round < 2 && !p.Lost; round++) {
                foreach (string f in Flowers(p, true))
                    p.Do("click " + f, "click " + f);
                foreach (string f in Flowers(p))
                    p.Do("click " + f);
                p.Do("wait 4.5");
            }
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, Regex.Matches(p.Out, "^bad", RegexOptions.Multiline).Count);
        }
    }
}
