using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GardenWordGameManagerTests {
    /// <summary>The ball whose word is (or, with other, is not) the word of the sentence's gap.</summary>
    static string Ball(Play p, bool other = false) {
        string gap = p.Show("/Gap (").Single().Split('[')[1];
        return p.Show("Ball/Word (").First(l => l.EndsWith("[" + gap) != other).Split(' ')[0];
    }

    [Fact]
    public void ClickingTheBallThatFillsTheGapWins() {
        using (Play p = new Play("GardenWordGameManager")) {
            for (int i = 0; i < 2; i++)
                p.Do("click " + Ball(p), "wait 4");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>A wrong ball costs one life however often it is clicked; the second wrong one loses.</summary>
    [Fact]
    public void WrongBallsLoseALifeEach() {
        using (Play p = new Play("GardenWordGameManager")) {
            string wrong = Ball(p, true);
            p.Do("click " + wrong, "click " + wrong, "wait 1");
            Assert.Single(p.Show("Lives/Life"));
            p.Do("click " + Ball(p), "wait 4").Do("click " + Ball(p, true));
            Assert.True(p.Lost, p.Out);
            Assert.Equal(2, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
