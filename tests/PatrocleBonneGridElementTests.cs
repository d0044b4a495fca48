using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PatrocleBonneGridElementTests {
    // The tiles as `show` draws them: "Grid/Row0/Cell_0_2/Tile(Clone) (1.1, 3) [Bone]" gives (0, 2) = Bone.
    static Dictionary<(int, int), string> Tiles(Play p) {
        Dictionary<(int, int), string> tiles = new Dictionary<(int, int), string>();
        foreach (string line in p.Show("Tile(Clone) (")) {
            Match m = Regex.Match(line, @"Cell_(\d)_(\d)/Tile\(Clone\) .*\[(\w+)\]");
            tiles[(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))] = m.Groups[3].Value;
        }
        return tiles;
    }

    static bool HasLikeNeighbour(Dictionary<(int, int), string> t, (int a, int b) c) {
        return new[] { (c.a - 1, c.b), (c.a + 1, c.b), (c.a, c.b - 1), (c.a, c.b + 1) }
            .Any(n => t.TryGetValue(n, out string s) && s == t[c]);
    }

    /// <summary>Clears a group left of the bone in its row, so the bone slides to column 0, until two are eaten.</summary>
    [Fact]
    public void FeedingTwoBonesWins() {
        using (Play p = new Play("PatrocleBonneGridElement")) {
            p.Do("wait 2");
            (int a, int b) bone = Tiles(p).First(t => t.Value == "Bone").Key;
            string before = string.Join("\n", p.Show("Grid"));
            p.Do("click Cell_" + bone.a + "_" + bone.b, "wait 1");
            Assert.Equal(before, string.Join("\n", p.Show("Grid")));
            for (int i = 0; i < 20 && !p.Won; i++) {
                Dictionary<(int, int), string> t = Tiles(p);
                bone = t.First(x => x.Value == "Bone").Key;
                (int, int) pick = t.Keys.Where(c => HasLikeNeighbour(t, c))
                    .OrderBy(c => c.Item1 == bone.a && c.Item2 < bone.b ? 0 : 1).First();
                p.Do("click Cell_" + pick.Item1 + "_" + pick.Item2, "wait 1.5");
            }
            Assert.Contains("Bones eaten/Units (-5, -4) [2]", p.Show("Bones eaten"));
            Assert.True(p.Won, p.Out);
        }
    }

    /// <summary>With seed 58 the second column comes in with no like neighbours; the grid is checked
    /// for moves only once it is full, and the full grid has some, so it is not shuffled.</summary>
    [Fact]
    public void TheGridIsShuffledOnlyWhenFull() {
        using (Play p = new Play("PatrocleBonneGridElement", 58)) {
            p.Do("wait 2");
            Assert.DoesNotContain("No more moves", p.Out);
        }
    }
}
