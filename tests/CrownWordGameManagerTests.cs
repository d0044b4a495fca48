/*
 * Plays the CrownWordGameManager scene by reading Show output. Each frame's missing letter and
 * click point come from its Letters line, and each crown's name comes from its Letter line. The
 * tests pair crowns with frames and count the "Good" and "Bad" lines at line starts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CrownWordGameManagerTests {
    /// <summary>The letter each frame misses and the point to click it, read from
    /// "Frame(Clone)/Letters (x, y) [b words]".</summary>
    static (string letter, string at)[] Frames(Play p) {
        return p.Show("Frame(Clone)/Letters (").Select(l => {
            // Groups 1 and 2 are the x and y of the click point; group 3 is the word just before "
            // words", which serves as the letter.
            Match m = Regex.Match(l, @"\((\S+), (\S+)\) \[(\w+) words\]");
            return (m.Groups[3].Value, m.Groups[1].Value + " " + m.Groups[2].Value);
        }).ToArray();
    }

    /// <summary>The crown showing the letter, or (other) the one not showing it.</summary>
    static string Crown(Play p, string letter, bool other = false) {
        // With other true, this takes the first crown whose line does not end in "[letter]". The
        // crown's name is the text before the first space.
        return p.Show("Crown/Letter (").First(l => l.EndsWith("[" + letter + "]") != other).Split(' ')[0];
    }

    [Fact]
    public void PairingEachFrameWithTheCrownOfItsLetterWins() {
        using (Play p = new Play("CrownWordGameManager")) {
            for (int round = 0; round < 2; round++) {
                p.Do("wait 2");
                foreach (var f in Frames(p))
                    p.Do("click " + Crown(p, f.letter), "click " + f.at, "wait 2");
            }
            p.Do("wait 2");
            Assert.True(p.Won, p.Out);
            Assert.Equal(8, Regex.Matches(p.Out, "^Good", RegexOptions.Multiline).Count);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    [Fact]
    public void TwoWrongPairsLose() {
        using (Play p = new Play("CrownWordGameManager")) {
            p.Do("wait 1");
            var f = Frames(p)[0];
            p.Do("click " + Crown(p, f.letter, true), "click " + f.at);
            Assert.False(p.Lost);
            // The same wrong pairing, clicked frame first this time, is the second "Bad" and ends
            // the game.
            p.Do("click " + f.at, "click " + Crown(p, f.letter, true));
            Assert.True(p.Lost, p.Out);
            Assert.Equal(2, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
