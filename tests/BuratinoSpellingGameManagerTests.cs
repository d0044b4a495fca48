using System.Linq;
using Xunit;

public class BuratinoSpellingGameManagerTests {
    /// <summary>The letter the big sign's word misses, read from its group "missing X".</summary>
    static string Missing(Play p) {
        string line = p.Show("BigSign ")[0];
        return line.Substring(line.Length - 2, 1);
    }

    [Fact]
    public void ReleasingOnTheMissingLetterEachTimeWins() {
        using (Play p = new Play("BuratinoSpellingGameManager")) {
            for (int i = 0; i < 3; i++)
                p.Do("click Sign" + Missing(p).ToUpper(), "wait 3.5");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("BAD", p.Out);
        }
    }

    /// <summary>A wrong sign costs one life, however often it is released on.</summary>
    [Fact]
    public void ThreeWrongSignsLose() {
        using (Play p = new Play("BuratinoSpellingGameManager")) {
            string[] wrong = new[] { "A", "O", "E", "I" }.Where(l => l != Missing(p).ToUpper()).ToArray();
            p.Do("click Sign" + wrong[0], "click Sign" + wrong[0], "click Sign" + wrong[1], "wait 1");
            Assert.False(p.Lost, p.Out);
            p.Do("click Sign" + wrong[2]);
            Assert.True(p.Lost, p.Out);
            Assert.Equal(3, p.Out.Split("BAD").Length - 1);
        }
    }
}
