/*
 * Plays the word game by reading the board through show: the tile letters of each row, the clue,
 * and the ball's height. Read turns these into words and a row number. Eat clicks the ball along
 * column 1 to a row and then along that row's letters. The tests eat the clue's word or another
 * word.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PacmanWordGameManagerTests {
    /// <summary>The board's words by row (1-3), the clue's word, and the ball's row.</summary>
    static (string[] rows, string clue, int ball) Read(Play p) {
        // Index 0 stays null so that rows can be indexed by the row digit 1-3 taken from the path.
        string[] rows = new string[4];
        foreach (string l in p.Show("/Tile/Letter (")) {
            Match m = Regex.Match(l, @"^Board/Row(\d)/.*\[(\w)\]$");
            rows[int.Parse(m.Groups[1].Value)] += m.Groups[2].Value;
        }
        string clue = p.Show("Clue (").Single().Split('[')[1].TrimEnd(']').ToUpper();
        float y = float.Parse(Regex.Match(p.Show("Ball (").Single(), @", (-?[\d.]+)\)").Groups[1].Value);
        // With y 0 this gives (1.5 - 0) / 1.5 = 1, plus one, so row 2.
        return (rows, clue, (int)System.Math.Round((1.5f - y) / 1.5f) + 1);
    }

    /// <summary>Walks down or up column 1 from the ball's row to row, then along the row's letters.</summary>
    static void Eat(Play p, int from, int row) {
        for (int r = from; r != row; ) {
            r += row > r ? 1 : -1;
            p.Do("click R" + r + "C1", "wait 0.6");
        }
        for (int c = 2; c <= 4; c++)
            p.Do("click R" + row + "C" + c, "wait 0.6");
    }

    [Fact]
    public void EatingTheCluesWordEachRoundWins() {
        using (Play p = new Play("PacmanWordGameManager")) {
            for (int i = 0; i < 2; i++) {
                var b = Read(p);
                // IndexOf finds the row whose letters spell the clue; rows[0] is null, so it never
                // matches.
                Eat(p, b.ball, System.Array.IndexOf(b.rows, b.clue));
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    [Fact]
    public void EatingAnotherWordLosesALifeALetter() {
        using (Play p = new Play("PacmanWordGameManager")) {
            var b = Read(p);
            Eat(p, b.ball, Enumerable.Range(1, 3).First(r => b.rows[r] != b.clue));
            Assert.True(p.Lost, p.Out);
            // Each of the three wrong letters eaten prints one Bad line, and the third loses.
            Assert.Equal(3, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
