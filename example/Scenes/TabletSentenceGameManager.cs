using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Tablet sentences: a sentence with a blank slides down and two papers slide in, each with a
    /// word; click (by its place, `click X Y`) the paper that completes the sentence. A wrong paper
    /// costs a life. Two sentences, two lives.
    /// </summary>
    public static void TabletSentenceGameManager() {
        MainCamera();
        GameObject templates = Templates();
        string[] texts = { "The cat ___ on the mat.", "We ___ to school." };
        // The answers of each sentence: even indices are right, odd ones wrong.
        string[][] answers = {
            new string[] { "sits", "sit" },
            new string[] { "go", "goes" },
        };

        GameObject sentence = Obj("Sentence", (Transform)null, -2, 8);
        foreach (string t in texts)
            Sprite(t, sentence);

        GameObject paper = Button("Paper", templates, 0, 0, 2.5f, 1.5f);
        for (int q = 0; q < texts.Length; q++) {
            GameObject group = Obj("Answers" + (q + 1), paper);
            foreach (string a in answers[q])
                Sprite(a, group);
            group.AddComponent<ObjectSequence>();
        }

        GameObject mouth = Obj("Mouth", (Transform)null, -6, 3);
        Sprite("rest", mouth);
        Sprite("glad", mouth);
        Sprite("sad", mouth);

        LifeHUD lives = Lives(2, null, -4, 4.5f);

        TabletSentenceGameManager game = Obj("Game").AddComponent<TabletSentenceGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.sentences = sentence.AddComponent<ObjectSequence>();
        game.paperPrefab = paper.AddComponent<ObjectSequence>();
        game.paperSpawnPositions = new Transform[] {
            Obj("Paper spawn 1", (Transform)null, 12, 0).transform,
            Obj("Paper spawn 2", (Transform)null, 12, -2.5f).transform,
        };
        game.mouth = mouth.AddComponent<ObjectSequence>();
        game.paperInSceneX = 5;
        game.sentencesMaxY = 8;
        game.sentencesMiddleY = 2.5f;
        game.sentencesMinY = -8;
        game.toAsk = 2;
    }
}
