using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Scrolls: three scrolls show one word spelt three ways; click the scroll with the right
    /// spelling (by position: they are all named Scroll(Clone)). Two words win; three wrong
    /// scrolls lose.
    /// </summary>
    public static void PergamentGameManager() {
        MainCamera();
        GameObject templates = Templates();
        // Per word, its spellings: the first is right; as many as there are scrolls.
        string[][] words = {
            new[] { "giraffe", "girafe", "jiraffe" },
            new[] { "rhythm", "rythm", "rhythem" },
        };

        GameObject scroll = Sprite("Scroll", templates);
        PergamentPrefabScript prefab = scroll.AddComponent<PergamentPrefabScript>();
        GameObject word = Obj("Word", scroll);
        word.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
        foreach (string[] spellings in words) {
            GameObject group = Obj(spellings[0], word);
            foreach (string s in spellings)
                Sprite(s, group);
            group.AddComponent<ObjectSequence>();
        }
        prefab.wordGroup = word.AddComponent<ObjectSequence>();
        prefab.pergamentRightMargin = Sprite("Right margin", scroll, 0.2f, 0).transform;
        prefab.pergamentLeftMargin = Sprite("Left margin", scroll, -0.2f, 0).transform;

        PergamentGameManager game = Obj("Game").AddComponent<PergamentGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        LifeHUD lives = Lives(3, null, -7, 4.5f);
        game.lifeHUD = lives;
        game.pergamentPrefab = prefab;
        // Only its children are read: the scroll's words.
        game.wordSet = prefab.wordGroup;
        game.pergamentPositions = new Transform[3];
        for (int i = 0; i < 3; i++)
            game.pergamentPositions[i] = Obj("ScrollPlace" + (i + 1), (Transform)null, (i - 1) * 4, 0).transform;
        game.pergamentMaxRightMargin = 1.2f;
        game.pergamentMaxLeftMargin = -1.2f;
        game.pergamentMinRightMargin = 0.2f;
        game.pergamentMinLeftMargin = -0.2f;
        game.toAsk = 2;
    }
}
