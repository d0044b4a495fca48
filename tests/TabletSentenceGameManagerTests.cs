/*
 * Plays the sentence tablet. Answer maps each sentence to its missing word. Paper reads the
 * sentence from show and returns the position of a paper whose answer does, or does not, match.
 * The tests click right papers for two rounds to win, or two wrong papers to lose.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TabletSentenceGameManagerTests {
    static readonly Dictionary<string, string> Answer = new Dictionary<string, string> {
        { "The cat ___ on the mat.", "sits" }, { "We ___ to school.", "go" },
    };

    /// <summary>The place ("X Y") of the paper that completes (or, with other, does not) the sentence.</summary>
    static string Paper(Play p, bool other = false) {
        string sentence = p.Show("Sentence (").Single().Split('[')[1].TrimEnd(']');
        // EndsWith("]") keeps only Answers lines that carry a word in brackets. Of those, the
        // first one ending in the answer is taken, or the first one not ending in it when other is
        // true.
        string line = p.Show("Paper(Clone)/Answers").First(l => l.EndsWith("]") && l.EndsWith("[" + Answer[sentence] + "]") != other);
        // The first number pair in parentheses is the position; "(1.5, -2)" gives "1.5 -2".
        Match m = Regex.Match(line, @"\((-?[\d.]+), (-?[\d.]+)\)");
        return m.Groups[1].Value + " " + m.Groups[2].Value;
    }

    [Fact]
    public void ClickingThePaperThatCompletesTheSentenceWins() {
        using (Play p = new Play("TabletSentenceGameManager")) {
            for (int round = 0; round < 2; round++) {
                p.Do("wait 1.6");
                p.Do("click " + Paper(p), "wait 4");
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>A wrong paper costs a life and the mouth goes sad, then back to rest; the second loses.</summary>
    [Fact]
    public void WrongPapersLoseALifeEach() {
        using (Play p = new Play("TabletSentenceGameManager")) {
            p.Do("wait 1.6");
            p.Do("click " + Paper(p, true));
            Assert.Contains("[sad]", p.Show("Mouth (").Single());
            p.Do("wait 1.6");
            Assert.Contains("[rest]", p.Show("Mouth (").Single());
            // The right paper moves play on to the next sentence; the wait of 5.6 s lets that
            // change finish before the second wrong click.
            p.Do("click " + Paper(p), "wait 5.6");
            p.Do("click " + Paper(p, true));
            Assert.True(p.Lost, p.Out);
            Assert.Equal(2, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
