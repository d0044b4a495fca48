using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Buratino: the big sign shows a word missing a letter; release the mouse on the little sign of
    /// that letter. Three words win, three wrong signs lose.
    /// </summary>
    public static void BuratinoSpellingGameManager() {
        MainCamera();
        string[] letters = { "a", "o", "e", "i" };
        string[][] words = {
            new[] { "c_t", "h_t" }, new[] { "d_g", "b_x" }, new[] { "h_n", "b_d" }, new[] { "p_g", "l_p" }
        };

        // One group per missing letter, in the order of the little signs; each word hides its letter.
        GameObject bigSign = Obj("BigSign", (Transform)null, -4, 2);
        for (int g = 0; g < letters.Length; g++) {
            GameObject group = Obj("missing " + letters[g], bigSign);
            foreach (string w in words[g])
                Sprite(letters[g], Sprite(w, group)).SetActive(false);
            group.AddComponent<ObjectSequence>();
        }
        ObjectSequence bigSignWords = bigSign.AddComponent<ObjectSequence>();
        bigSign.AddComponent<BigSignWordRandom>();

        // Sign i shows letter i, at the end of Buratino's path i.
        Vector2[] ends = { new Vector2(5.7f, 3.6f), new Vector2(6.1f, 1.45f), new Vector2(6.6f, -1.2f), new Vector2(6.7f, -4.1f) };
        ObjectSequence[] signs = new ObjectSequence[letters.Length];
        for (int i = 0; i < letters.Length; i++) {
            GameObject sign = Button("Sign" + letters[i].ToUpper(), null, ends[i].x, ends[i].y, 2, 1.5f);
            foreach (string l in letters)
                Sprite(l, sign);
            signs[i] = sign.AddComponent<ObjectSequence>();
            signs[i].currentIndex = i;
        }

        GameObject decorations = Obj("Decorations", (Transform)null, 0, 4);
        foreach (string d in new[] { "flowers", "balloons", "flags" })
            Sprite(d, decorations);

        GameObject buratino = Sprite("Buratino", null, 0.7f, 0);
        buratino.AddComponent<BurationPathMove>();

        LifeHUD lives = Lives(3, null, -7, 4.5f);

        BuratinoSpellingGameManager game = Obj("Game").AddComponent<BuratinoSpellingGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.buratino = buratino.AddComponent<Animator>();
        game.bigSign = bigSignWords;
        game.littleSigns = signs;
        game.decorations = decorations.AddComponent<ObjectSequence>();
        game.burationStartPosition = 0.7f;
        game.burationOutOfScenePosition = -10;
        game.toAsk = 3;
    }
}
