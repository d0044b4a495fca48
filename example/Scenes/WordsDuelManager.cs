using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    // The shield words, each with its synonym and antonym.
    static readonly string[,] WordsDuelWords = {
        { "big", "large", "small" },
        { "happy", "glad", "sad" },
        { "fast", "quick", "slow" },
    };

    /// <summary>
    /// Words duel: the shield shows a word; click a flag and a character: Patrocle takes the flag
    /// with the word's synonym, Croitoras the one with its antonym. A wrong pair costs a life.
    /// </summary>
    public static void WordsDuelManager() {
        MainCamera();

        GameObject shield = Sprite("Shield", null, 0, 8);
        ObjectSequence shieldWords = Obj("Word", shield).AddComponent<ObjectSequence>();
        for (int w = 0; w < WordsDuelWords.GetLength(0); w++)
            Sprite(WordsDuelWords[w, 0], shieldWords.gameObject);

        WordsDuelManager game = Obj("Game").AddComponent<WordsDuelManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        game.lifeHUD = WordsDuelLives();
        game.patrocle = WordsDuelCharacter("Patrocle", -6);
        game.croitoras = WordsDuelCharacter("Croitoras", 6);
        game.shield = shield.transform;
        game.sheildWords = shieldWords;
        game.shieldPositionInOut = new Transform[] {
            Obj("ShieldIn", (Transform)null, 0, 3).transform, Obj("ShieldOut", (Transform)null, 0, 8).transform,
        };
        game.flags = new SpriteRenderer[4];
        game.flagsWords = new ObjectSequence[4];
        game.flagPositionsIn = new Transform[4];
        game.flagPositionsOut = new Transform[4];
        for (int i = 0; i < 4; i++) {
            float y = 0.5f - 1.5f * (i % 2);
            float x = i < 2 ? -2 : 2;
            GameObject flag = Sprite("Flag" + (i + 1), null, 12, y);
            flag.AddComponent<_2dxFX_Outline>().enabled = false;
            game.flags[i] = flag.GetComponent<SpriteRenderer>();
            game.flagsWords[i] = WordsDuelForms(Button("Word", flag, 0, 0, 1.5f, 1));
            game.flagPositionsIn[i] = Obj("FlagIn" + (i + 1), (Transform)null, x, y).transform;
            game.flagPositionsOut[i] = Obj("FlagOut" + (i + 1), (Transform)null, 12, y).transform;
        }
        game.toAsk = 2;
    }

    static LifeHUD WordsDuelLives() {
        LifeHUD lives = Lives(3, null, -4, 4.5f);
        return lives;
    }

    // A character: poses Idle, Good (holding the sword with the word it won), Bad, each outlined
    // when the character is selected.
    static ObjectSequence WordsDuelCharacter(string name, float x) {
        GameObject c = Button(name, null, x, -2, 2, 3);
        c.GetComponent<SpriteRenderer>().enabled = false;
        foreach (string pose in new[] { "Idle", "Good", "Bad" }) {
            GameObject p = Sprite(pose, c);
            p.AddComponent<_2dxFX_Outline>().enabled = false;
            if (pose == "Good")
                WordsDuelForms(Obj("Sword", p, 0, 1.5f));
        }
        return c.AddComponent<ObjectSequence>();
    }

    // A sequence of the shield words, each a sequence of its two forms: 0 synonym, 1 antonym.
    static ObjectSequence WordsDuelForms(GameObject go) {
        for (int w = 0; w < WordsDuelWords.GetLength(0); w++) {
            GameObject word = Obj(WordsDuelWords[w, 0], go);
            Sprite(WordsDuelWords[w, 1], word);
            Sprite(WordsDuelWords[w, 2], word);
            word.AddComponent<ObjectSequence>();
        }
        return go.AddComponent<ObjectSequence>();
    }
}
