/*
 * Plays the punctuation game. Marks maps each sentence text, read from the Paper line of show, to
 * the marks its blanks take, in order. The tests click those marks for two sentences to win, or
 * three different wrong marks to lose.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class PunctonMarksManagerTests {
    static readonly Dictionary<string, string[]> Marks = new Dictionary<string, string[]> {
        { "Hello _ Tom _", new[] { "Comma", "Exclamation" } },
        { "Where is Tom _ He swims _", new[] { "Question", "Period" } },
        { "Yes _ I can _", new[] { "Comma", "Period" } },
    };

    static string[] MarksOfSentence(Play p) {
        string line = p.Show("Paper ").Single();
        // A sentence text missing from Marks throws KeyNotFoundException, which fails the test.
        return Marks[line.Substring(line.IndexOf('[') + 1).TrimEnd(']')];
    }

    [Fact]
    public void FetchingEachSentencesMarksWins() {
        using (Play p = new Play("PunctonMarksManager")) {
            for (int sentence = 0; sentence < 2; sentence++) {
                p.Do("wait 1.2");
                foreach (string mark in MarksOfSentence(p))
                    p.Do("click " + mark, "wait 4");
                p.Do("wait 1");
            }
            Assert.True(p.Won, p.Out);
            Assert.DoesNotContain("bad", p.Out);
        }
    }

    /// <summary>A wrong mark costs a life, but the same wrong mark again for that slot costs none.</summary>
    [Fact]
    public void ThreeDifferentWrongMarksLose() {
        using (Play p = new Play("PunctonMarksManager")) {
            p.Do("wait 1.2");
            // Only the first right mark is removed, so three marks stay wrong for the first slot:
            // for "Hello _ Tom _" they are Period, Question and Exclamation.
            string[] wrong = new[] { "Period", "Comma", "Question", "Exclamation" }.Except(MarksOfSentence(p).Take(1)).ToArray();
            p.Do("click " + wrong[0], "wait 4", "click " + wrong[0], "wait 4");
            // The repeated wrong[0] costs nothing, so one life is gone and two remain.
            Assert.Equal(2, p.Show("Lives/Life").Length);
            p.Do("click " + wrong[1], "wait 4", "click " + wrong[2], "wait 2");
            Assert.True(p.Lost, p.Out);
        }
    }
}
