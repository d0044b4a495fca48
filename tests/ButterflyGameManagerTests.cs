/*
 * Plays the ButterflyGameManager scene by parsing Show output into butterflies. Each butterfly is
 * a click point taken from its root line and a group taken from the WordGroup line that follows
 * it. The tests click a group and a butterfly, in either order, and check whether the game is won
 * or lost and how many lives are left.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ButterflyGameManagerTests {
    /// <summary>The butterflies on screen: where to click each and the group of its word, read from
    /// "Butterfly(Clone) (x, y)" and the "Butterfly(Clone)/WordGroup (..) [Group]" line under it.</summary>
    static List<(string at, string group)> Butterflies(Play p) {
        var found = new List<(string, string)>();
        string at = null;
        foreach (string line in p.Show("Butterfly(Clone)")) {
            Match root = Regex.Match(line, @"^Butterfly\(Clone\) \((\S+), (\S+)\)$");
            Match words = Regex.Match(line, @"^Butterfly\(Clone\)/WordGroup \(.*\) \[(\w+)\]$");
            // Only butterflies with |x| under 10 get a click point; otherwise at is set to null,
            // so the WordGroup line under one at x 12.5 is skipped.
            if (root.Success)
                at = System.Math.Abs(float.Parse(root.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)) < 10 ? root.Groups[1].Value + " " + root.Groups[2].Value : null;
            else if (words.Success && at != null)
                found.Add((at, words.Groups[1].Value));
        }
        return found;
    }

    [Fact]
    public void PairingEveryButterflyWithItsWordsGroupWinsTwoRounds() {
        using (Play p = new Play("ButterflyGameManager")) {
            for (int i = 0; i < 40 && !p.Won; i++) {
                p.Do("wait 2.5");
                // With no butterfly found, FirstOrDefault gives the default tuple, whose at is
                // null, so this pass only waits.
                var b = Butterflies(p).FirstOrDefault();
                if (b.at != null)
                    p.Do("click " + b.group, "click " + b.at, "wait 1.5");
            }
            Assert.True(p.Won, p.Out);
            // Winning without a miss leaves all three Life objects under Lives.
            Assert.Equal(3, p.Show("Lives/Life").Length);
        }
    }

    [Fact]
    public void ThreeWrongGroupsLose() {
        using (Play p = new Play("ButterflyGameManager")) {
            p.Do("wait 2.5");
            var b = Butterflies(p)[0];
            // Picks whichever of the two groups is not the butterfly's own.
            string wrong = new[] { "Nouns", "Verbs" }.First(g => g != b.group);
            for (int i = 0; i < 3; i++)
                p.Do("click " + b.at, "click " + wrong, "wait 3");
            Assert.True(p.Lost, p.Out);
            Assert.Empty(p.Show("Lives/Life"));
        }
    }
}
