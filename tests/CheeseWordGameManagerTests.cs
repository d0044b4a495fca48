using System.Linq;
using Xunit;

public class CheeseWordGameManagerTests {
    /// <summary>`click X Y` at the cheese that carries (or, with right false, does not carry) the missing word.</summary>
    static string[] Cheeses(Play p, bool right) {
        string line = p.Show("WordSets ")[0];
        string missing = line.Substring(line.IndexOf("[missing ") + 9).TrimEnd(']');
        return p.Show("Cheese(Clone)/Word ").Where(l => l.EndsWith("[" + missing + "]") == right)
            .Select(ClickAt).ToArray();
    }

    static string ClickAt(string showLine) {
        int from = showLine.IndexOf(" (") + 2;
        return "click " + showLine.Substring(from, showLine.IndexOf(')', from) - from).Replace(",", "");
    }

    [Fact]
    public void ClickingTheMissingWordEachTimeWins() {
        using (Play p = new Play("CheeseWordGameManager")) {
            for (int i = 0; i < 3; i++)
                p.Do(Cheeses(p, true)[0], "wait 8");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    /// <summary>A wrong cheese costs one life, however often it is clicked.</summary>
    [Fact]
    public void ThreeWrongCheesesLose() {
        using (Play p = new Play("CheeseWordGameManager")) {
            string[] wrong = Cheeses(p, false);
            p.Do(wrong[0], wrong[0], wrong[1], Cheeses(p, true)[0], "wait 8");
            Assert.False(p.Lost, p.Out);
            p.Do(Cheeses(p, false)[0]);
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, p.Out.Split('\n').Count(l => l.Trim() == "Bad"));
        }
    }
}
