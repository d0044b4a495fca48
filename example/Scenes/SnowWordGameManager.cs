using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Snow words: three sentences with a blank (Sentence1-3) and two snowballs with words; click a
    /// snowball (by its place, `click X Y`) and the sentence its word fills, in either order. A
    /// wrong pair costs a life. Two rounds (word pairs there/their, to/two), three lives.
    /// </summary>
    public static void SnowWordGameManager() {
        MainCamera();
        GameObject templates = Templates();
        string[] words = { "there", "their", "to", "two" };
        // Two sentences per word, in the order of the words: the blank is where the word goes.
        string[,] texts = {
            { "___ is a cat.", "Look over ___." },
            { "___ dog is big.", "It is ___ house." },
            { "I go ___ school.", "Give it ___ me." },
            { "I have ___ cats.", "___ birds sing." },
        };

        ObjectSequence[] sentences = new ObjectSequence[3];
        for (int i = 0; i < sentences.Length; i++)
            sentences[i] = SnowWordSentence("Sentence" + (i + 1), 2 - i * 2, words, texts);

        GameObject snow = Button("Snowball", templates, 0, 0, 1.5f, 1.5f);
        GameObject word = Obj("Word", snow);
        foreach (string w in words)
            Sprite(w, word);
        word.AddComponent<ObjectSequence>();
        Sprite("Highlight", snow).SetActive(false);

        LifeHUD lives = Lives(3, null, -4, 4.5f);
        GameObject smoke = Sprite("Smoke", null, 0, 0);
        smoke.SetActive(false);

        SnowWordGameManager game = Obj("Game").AddComponent<SnowWordGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        game.lifeHUD = lives;
        game.sentences = sentences;
        game.sentencePrefab = sentences[0];
        game.snowPrefab = snow.transform;
        game.snowsPositionsScene = new Transform[] {
            Obj("Snow slot 1", (Transform)null, 5, 1).transform,
            Obj("Snow slot 2", (Transform)null, 5, -1).transform,
        };
        game.snowsPositionsSpawn = new Transform[] {
            Obj("Snow spawn 1", (Transform)null, 12, 1).transform,
            Obj("Snow spawn 2", (Transform)null, 12, -1).transform,
        };
        game.smoke = smoke;
        game.toAsk = 2;
    }

    // A sentence: one child per word (question), each holding its sentences (variants); a variant's
    // first child is the blank, showing the word faded out until it is filled.
    static ObjectSequence SnowWordSentence(string name, float y, string[] words, string[,] texts) {
        GameObject sentence = Button(name, null, -2, y, 6, 1.5f);
        for (int q = 0; q < words.Length; q++) {
            GameObject question = Obj("Question" + (q + 1), sentence);
            for (int v = 0; v < texts.GetLength(1); v++) {
                GameObject variant = Sprite(texts[q, v], question);
                GameObject blank = Obj("Blank", variant);
                Sprite(words[q], blank).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                blank.AddComponent<ObjectSequence>();
            }
            question.AddComponent<ObjectSequence>();
        }
        return sentence.AddComponent<ObjectSequence>();
    }
}
