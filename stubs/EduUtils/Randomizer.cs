// Small working replacement of the maker's EduUtils library (written from its callers): Randomizer,
// which draws numbers of a range (or indices of a collection) without repeat, and its rules.
using System.Collections;
using System.Collections.Generic;

namespace EduUtils.GameUtil {
    // The default rule: each draw is a number of [min, max] not drawn or blocked yet, and is then
    // blocked. When none is left: with autoReset the blocks are cleared and drawing starts over;
    // without it any number of the range is given (a repeat) and the blocks stay.
    public class RandomizerRule {
        int min, max;
        bool autoReset;
        readonly HashSet<int> blocks = new HashSet<int>();
        int lastBlock = -1;

        internal void Init(int min, int max, bool autoReset) {
            this.min = min;
            this.max = max;
            this.autoReset = autoReset;
            Reset();
        }

        public void addBlock(int number) {
            blocks.Add(number);
            lastBlock = number;
        }

        // The number blocked last (the last draw, or the last addBlock).
        public int getLastBlock() { return lastBlock; }

        public bool hasNumbersLeft() {
            for (int n = min; n <= max; n++) if (!blocks.Contains(n)) return true;
            return false;
        }

        public void Reset() { blocks.Clear(); }

        internal virtual int next(bool resetIfEmpty) {
            if (max < min) return -1;
            if (!hasNumbersLeft()) {
                if (!(resetIfEmpty || autoReset)) {
                    lastBlock = UnityEngine.Random.Range(min, max + 1);
                    return lastBlock;
                }
                Reset();
            }
            List<int> left = new List<int>();
            for (int n = min; n <= max; n++) if (!blocks.Contains(n)) left.Add(n);
            int pick = left[UnityEngine.Random.Range(0, left.Count)];
            addBlock(pick);
            return pick;
        }
    }

    public static class RandomizerRules {
        // Shuffle-bag draws: every number once per round, then a new round (never runs dry).
        public class SemiRandom : RandomizerRule {
            internal override int next(bool resetIfEmpty) { return base.next(true); }
        }
    }

    public class Randomizer {
        public RandomizerRule randomRule;

        public Randomizer(ICollection items) : this(items, false) { }

        // Draws indices of items; autoReset starts a new round when every index has been drawn.
        public Randomizer(ICollection items, bool autoReset) {
            randomRule = new RandomizerRule();
            randomRule.Init(0, items.Count - 1, autoReset);
        }

        Randomizer(RandomizerRule rule, int min, int max) {
            randomRule = rule;
            randomRule.Init(min, max, false);
        }

        public static Randomizer CreateRandomizer<T>(ICollection items) where T : RandomizerRule, new() {
            return new Randomizer(new T(), 0, items.Count - 1);
        }

        // Numbers min..max, both included.
        public static Randomizer CreateRandomizer<T>(int min, int max) where T : RandomizerRule, new() {
            return new Randomizer(new T(), min, max);
        }

        public int getRandom() { return getRandom(false); }

        // resetIfEmpty starts a new round when nothing is left, whatever the constructor said.
        public int getRandom(bool resetIfEmpty) { return randomRule.next(resetIfEmpty); }
    }
}
