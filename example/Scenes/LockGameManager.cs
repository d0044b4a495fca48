using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Lock: the padlock shows a sound; click the key that shows the animal making it. The lock opens
    /// and a fade brings the next one. Three locks win; three wrong keys lose.
    /// </summary>
    public static void LockGameManager() {
        MainCamera();
        // Groups are paired 0/1, 2/3: the keys show the lock's animal and its pair's.
        string[] animals = { "dog", "cat", "cow", "pig" };
        string[][] sounds = { new[] { "woof", "bark" }, new[] { "meow", "purr" }, new[] { "moo" }, new[] { "oink" } };

        GameObject padlock = Obj("Lock", (Transform)null, 0, 2);
        Sprite("Shackle", padlock, 0, 1);
        Sprite("Back", padlock);
        ObjectSequence lockWord = Obj("Word", padlock).AddComponent<ObjectSequence>();
        for (int g = 0; g < animals.Length; g++) {
            GameObject group = Obj(animals[g] + " sounds", lockWord.gameObject);
            group.AddComponent<ObjectSequence>();
            foreach (string s in sounds[g])
                Sprite(s, group);
        }
        GameObject hole = Obj("LockHole", padlock, 0, -0.5f);

        // Each key hangs on its own ring, the pivot it wiggles about when it fits.
        string[] sides = { "Left", "Right" };
        Transform[] keys = new Transform[2];
        Transform[] spots = new Transform[2];
        ObjectSequence[] keyWords = new ObjectSequence[2];
        for (int i = 0; i < 2; i++) {
            float x = i == 0 ? -3 : 3;
            spots[i] = Obj(sides[i] + "KeySpot", (Transform)null, x, -2).transform;
            GameObject ring = Obj(sides[i] + "KeyRing", (Transform)null, x, -1);
            GameObject key = Button(sides[i] + "Key", ring, 0, -1, 1, 2);
            keyWords[i] = Obj("Word", key).AddComponent<ObjectSequence>();
            foreach (string a in animals)
                Sprite(a, keyWords[i].gameObject);
            keys[i] = key.transform;
        }

        LifeHUD lives = Lives(3, null, -6, 4.5f);

        LockGameManager game = Obj("Game").AddComponent<LockGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.lockGroupWord = lockWord;
        game.keysGroupWord = keyWords;
        game.lacat = padlock.transform;
        game.lockHole = hole.transform;
        game.keys = keys;
        game.keysPositions = spots;
        game.lockUnlockPositionY = 0.5f;
        game.toAsk = 3;
    }
}
