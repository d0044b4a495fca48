using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class FanGameMainScriptTests {
    /// <summary>The y of the moving circle of level 3, read from "Level 3(Clone)/Points/Circle (x, y)".</summary>
    static float CircleY(Play p) {
        Match m = Regex.Match(p.Show("Points/Circle")[0], @", (\S+)\)$");
        return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>Lifts each level's path over the stones and the obstacle to its fans; in level 3
    /// the dog starts when the moving circle is up at the fan.</summary>
    [Fact]
    public void PathsThroughEveryFanWin() {
        using (Play p = new Play("FanGameMainScript")) {
            p.Do("drag Mid 0 3", "click AnimalButton", "wait 10");
            // The obstacle has reached x -1 and is on its way back.
            p.Do("wait 12");
            Assert.Empty(p.Show("Level 2(Clone)/Obstacle (-1, -1)"));
            Assert.Single(p.Show("Level 2(Clone)/Obstacle ("));
            p.Do("drag MidA 0 3", "click AnimalButton", "wait 10");
            Assert.Equal(2, p.Out.Split("Level done!").Length - 1);
            for (int i = 0; i < 100 && CircleY(p) < 1.5f; i++)
                p.Do("wait 0.1");
            p.Do("click AnimalButton", "wait 9");
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("Take life!", p.Out);
        }
    }

    /// <summary>The straight path hits the stone (a life) and misses the fan, which reloads the
    /// level with its stone back; the second run takes the last life.</summary>
    [Fact]
    public void RunningIntoTheStoneTwiceLoses() {
        using (Play p = new Play("FanGameMainScript")) {
            p.Do("click AnimalButton", "wait 10");
            Assert.Contains("Not collected all hays", p.Out);
            Assert.Single(p.Show("Level 1(Clone)/Stone"));
            Assert.False(p.Lost);
            p.Do("click AnimalButton", "wait 10");
            Assert.True(p.Lost, p.Out);
            Assert.Equal(2, p.Out.Split("Take life!").Length - 1);
        }
    }
}
