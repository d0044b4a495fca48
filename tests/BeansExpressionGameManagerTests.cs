/*
 * Drives the BeansExpressionGameManager scene through Play. It reads the bone's feeling from its
 * "Bone/Word" line and each bean's face from the "Bean/Face" lines, clicks beans that match or
 * miss that feeling, and checks the Won and Lost flags and the "Bad" lines in the output.
 */
using System.Linq;
using Xunit;

public class BeansExpressionGameManagerTests {
    static string Shown(string line) {
        // Takes the text after the last '[' and drops the final character, so a line ending "[calm
        // face]" gives "calm face".
        int i = line.LastIndexOf('[');
        return line.Substring(i + 1, line.Length - i - 2);
    }

    /// <summary>The beans whose face shows (or, with right false, does not show) the bone's feeling.</summary>
    static string[] Beans(Play p, bool right) {
        string feeling = Shown(p.Show("Bone/Word ")[0]);
        // A bean's name is the text before the first space of its Show line; the right beans are
        // those whose face group equals the feeling plus " face".
        return p.Show("Bean/Face ").Where(l => (Shown(l) == feeling + " face") == right)
            .Select(l => l.Substring(0, l.IndexOf(' '))).ToArray();
    }

    [Fact]
    public void PressingTheMatchingFaceEachTimeWins() {
        using (Play p = new Play("BeansExpressionGameManager")) {
            p.Do("wait 0.5");
            for (int i = 0; i < 3; i++)
                p.Do("click " + Beans(p, true)[0], "wait 3");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Bad", p.Out);
        }
    }

    [Fact]
    public void ThreeWrongBeansLose() {
        using (Play p = new Play("BeansExpressionGameManager")) {
            p.Do("wait 0.5");
            foreach (string bean in Beans(p, false))
                p.Do("click " + bean, "wait 1.2");
            p.Do("click " + Beans(p, true)[0], "wait 3");
            Assert.False(p.Lost, p.Out);
            p.Do("click " + Beans(p, false)[0], "wait 1");
            Assert.True(p.Lost, p.Out);
            Assert.Equal(2, p.Out.Split('\n').Count(l => l.Trim() == "Bad"));
        }
    }
}
