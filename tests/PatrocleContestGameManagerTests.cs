/*
 * Plays the spelling contest. Wood finds the wood whose word is, or is not, one of the three right
 * spellings and returns its printed position for a click. The tests climb the ladder one rung per
 * right pick, or lose on the first wrong pick.
 */
using System.Linq;
using Xunit;

public class PatrocleContestGameManagerTests {
    static readonly string[] RightSpellings = { "friend", "believe", "necessary" };

    // The "X Y" of the wood whose word is (or is not) spelt right.
    static string Wood(Play p, bool right) {
        string line = p.Show("Wood(Clone)/Word ").Single(l => RightSpellings.Any(w => l.EndsWith("[" + w + "]")) == right);
        // Starting the search at index 5 steps past the '(' of a line that begins Wood(Clone);
        // from "(-2, 1) [friend]" the result is "-2 1".
        string at = line.Substring(line.IndexOf('(', 5) + 1);
        return at.Substring(0, at.IndexOf(')')).Replace(",", "");
    }

    [Fact]
    public void PickingTheRightSpellingClimbsTheLadderToAWin() {
        using (Play p = new Play("PatrocleContestGameManager")) {
            for (int rung = 1; rung <= 3; rung++) {
                p.Do("wait 1");
                p.Do("click " + Wood(p, true), "wait 1.5");
                Assert.Equal("Ladder/Rung" + rung + "/Pawn", p.Show("Pawn").Single().Split(' ')[0]);
            }
            p.Do("wait 1");
            Assert.True(p.Won, p.Out);
        }
    }

    [Fact]
    public void TheFirstWrongSpellingLoses() {
        using (Play p = new Play("PatrocleContestGameManager")) {
            p.Do("wait 1");
            // The wait of 2.5 s lets the first right pick settle before the wrong wood is clicked.
            p.Do("click " + Wood(p, true), "wait 2.5");
            p.Do("click " + Wood(p, false));
            Assert.True(p.Lost, p.Out);
        }
    }
}
