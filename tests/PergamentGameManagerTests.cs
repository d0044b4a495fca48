using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PergamentGameManagerTests {
    /// <summary>The points of the scrolls whose spelling is (or, with wrong, is not) the word's own,
    /// read from "Scroll(Clone)/Word/giraffe (x, y) [girafe]".</summary>
    static string[] Scrolls(Play p, bool wrong = false) {
        return p.Show("Scroll(Clone)/Word/").Select(l => Regex.Match(l, @"/Word/(\S+) \((\S+), (\S+)\) \[(\S+)\]$"))
            .Where(m => m.Success && (m.Groups[1].Value == m.Groups[4].Value) != wrong)
            .Select(m => m.Groups[2].Value + " " + m.Groups[3].Value).ToArray();
    }

    [Fact]
    public void ClickingTheRightSpellingWins() {
        using (Play p = new Play("PergamentGameManager")) {
            for (int i = 0; i < 2; i++)
                p.Do("wait 1.5").Do("click " + Scrolls(p).Single(), "wait 2");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>Each wrong scroll costs one life, only once; the third life lost loses.</summary>
    [Fact]
    public void WrongScrollsLoseALifeEach() {
        using (Play p = new Play("PergamentGameManager")) {
            p.Do("wait 1.5");
            string[] wrong = Scrolls(p, true);
            p.Do("click " + wrong[0], "click " + wrong[0], "click " + wrong[1], "click " + Scrolls(p).Single(), "wait 3");
            Assert.False(p.Lost);
            p.Do("click " + Scrolls(p, true)[0]);
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, Regex.Matches(p.Out, "^Bad", RegexOptions.Multiline).Count);
        }
    }
}
