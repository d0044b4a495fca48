using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Sunflowers: a syllable is shown and four sunflowers rise, each with a word; click (by its
    /// place, `click X Y`) every flower whose word has the syllable. A wrong flower costs a life.
    /// Two rounds (ba, pa), three lives.
    /// </summary>
    public static void SunflowerManager() {
        MainCamera();
        GameObject templates = Templates();
        string[] syllables = { "ba", "pa" };
        // The words of each syllable, in the order of the syllables.
        string[][] words = {
            new string[] { "bag", "ball", "bat" },
            new string[] { "pan", "park", "pass" },
        };

        GameObject syllable = Obj("Syllable", (Transform)null, 0, 4);
        foreach (string s in syllables)
            Sprite(s, syllable);

        GameObject flower = Sprite("Sunflower", templates);
        GameObject word = Button("Word", flower, 0, 0, 2, 2);
        for (int s = 0; s < syllables.Length; s++) {
            GameObject group = Obj(syllables[s], word);
            foreach (string w in words[s])
                Sprite(w, group);
            group.AddComponent<ObjectSequence>();
        }
        word.AddComponent<ObjectSequence>();

        GameObject girl = Obj("Girl", (Transform)null, -6, 3);
        Sprite("idle", girl);
        Sprite("happy", girl);
        Sprite("sad", girl);

        LifeHUD lives = Lives(3, null, -4, 4.5f);

        SunflowerManager game = Obj("Game").AddComponent<SunflowerManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.lizuca = girl.AddComponent<ObjectSequence>();
        game.silabe = syllable.AddComponent<ObjectSequence>();
        game.sunflowerPrefab = flower.transform;
        // Places below the screen: the flowers are put there while their parent is 12 down, and
        // rise with it to y = -1.
        game.sunflowerPositions = new Transform[4];
        for (int i = 0; i < 4; i++)
            game.sunflowerPositions[i] = Obj("Flower place " + (i + 1), (Transform)null, -4.5f + i * 3, -13).transform;
        game.toAsk = 2;
    }
}
