using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Cheese: a sentence misses a word; click the cheese that carries it (`click X Y` at the cheese
    /// that `show` lists) and the mouse eats it. Three sentences win, three wrong cheeses lose.
    /// </summary>
    public static void CheeseWordGameManager() {
        MainCamera();
        GameObject templates = Templates();
        string[] words = { "cat", "sun", "milk" };
        string[][] sentences = {
            new[] { "The ___ says meow", "A ___ chases mice" }, new[] { "The ___ is hot" }, new[] { "Cows give ___" }
        };

        // Set s misses word s; each of its sentences has a gap (where the cheese goes) and the
        // gap's sad face for a wrong pick.
        GameObject wordSets = Obj("WordSets", (Transform)null, 0, 2);
        for (int s = 0; s < words.Length; s++) {
            GameObject set = Obj("missing " + words[s], wordSets);
            foreach (string text in sentences[s]) {
                GameObject sentence = Sprite(text, set);
                Sprite("gap", sentence, 1, 0);
                Sprite("sad gap", sentence, 1, 0);
                sentence.AddComponent<ObjectSequence>();
            }
            set.AddComponent<ObjectSequence>();
        }

        // Cheese i carries word i: its first child shows the word, the second is its plate.
        GameObject cheese = Button("Cheese", templates, 0, 0, 1.5f, 1.5f);
        GameObject cheeseWord = Obj("Word", cheese);
        foreach (string w in words)
            Sprite(w, cheeseWord);
        cheeseWord.AddComponent<ObjectSequence>();
        Sprite("Plate", cheese);

        Transform[] spots = new Transform[words.Length];
        for (int i = 0; i < spots.Length; i++)
            spots[i] = Obj("CheeseSpot" + (i + 1), (Transform)null, -3 + 3 * i, -3).transform;

        GameObject mouse = Obj("Mouse", (Transform)null, -6, -3);
        foreach (string pose in new[] { "idle", "sad", "jump", "eat", "run" })
            Sprite(pose, mouse);

        LifeHUD lives = Lives(3, null, -4, 4.5f);

        CheeseWordGameManager game = Obj("Game").AddComponent<CheeseWordGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.cheesePrefab = cheese.transform;
        game.cheesePositions = spots;
        game.wordSets = wordSets.AddComponent<ObjectSequence>();
        game.mouse = mouse.AddComponent<ObjectSequence>();
        game.mousePositionLevelStart = -6;
        game.mousePositionOutOfScreen = 12;
        game.toAsk = 3;
    }
}
