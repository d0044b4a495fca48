/*
 * Builds the Butterflies scene: four hidden word lists with matching group buttons, a gun with a
 * colour sequence, Patrocle with mood and paint sequences, and three templates (bullet, star
 * effect, butterfly) that the ButterflyGameManager is given to copy. The group, colour and word
 * arrays are indexed alike, so index g means the same group in the lists, the buttons, the
 * butterfly's WordGroup and the colours. ButterflySequence builds every sprite sequence here: one
 * sprite per name under a single object, with its ObjectSequence set to a starting index.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// The loops below assume four groups; keep these three arrays the same length and in the same
    /// order.
    /// </summary>
    static readonly string[] ButterflyGroups = { "Nouns", "Verbs", "Adjectives", "Numbers" };
    static readonly string[] ButterflyColours = { "Red", "Green", "Blue", "Yellow" };
    static readonly string[][] ButterflyWords = {
        new[] { "dog", "house", "tree" },
        new[] { "run", "sing", "eat" },
        new[] { "green", "tall", "happy" },
        new[] { "one", "seven", "ten" },
    };

    /// <summary>
    /// Butterflies: five butterflies fly in, each carrying a word (show: Butterfly(Clone)/WordGroup/
    /// Nouns/dog). Press a butterfly and the group button of its word (Nouns, Verbs, Adjectives,
    /// Numbers), in either order: the gun shoots it. A wrong pair costs a life. Two rounds win.
    /// </summary>
    public static void ButterflyGameManager() {
        MainCamera();
        GameObject templates = Templates();

        ButterflyGameManager game = Obj("Game").AddComponent<ButterflyGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        game.toAsk = 2;

        LifeHUD lives = Lives(3, null, -8, 4.5f);
        game.lifeHUD = lives;

        // The word lists the draws are made from (hidden data); the same order as on the butterfly.
        GameObject lists = Obj("WordLists");
        // Inactive, so Host's show skips the lists and their words stay hidden.
        lists.SetActive(false);
        game.wordsGroup = new ObjectSequence[4];
        game.groups = new ObjectSequence[4];
        for (int g = 0; g < 4; g++) {
            GameObject list = Obj(ButterflyGroups[g], lists);
            foreach (string w in ButterflyWords[g])
                Obj(w, list);
            game.wordsGroup[g] = list.AddComponent<ObjectSequence>();
            // Buttons run from x = -6 to 6 in steps of 4, each starting on its own group's colour,
            // index g.
            GameObject button = ButterflySequence(ButterflyGroups[g], null, -6 + g * 4, -4.2f, ButterflyColours, g);
            button.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
            game.groups[g] = button.GetComponent<ObjectSequence>();
        }

        GameObject gun = Obj("Gun", (Transform)null, -6.5f, -2.3f);
        game.gun = gun.transform;
        // Index 4 starts the gun on None, the fifth child.
        game.gunColor = ButterflySequence("GunColor", gun, 0, 0, new[] { "Red", "Green", "Blue", "Yellow", "None" }, 4)
            .GetComponent<ObjectSequence>();
        game.gunPosition = Obj("GunPosition", gun).transform;
        game.bulletStartPosition = Obj("BulletStart", gun, 1, 0).transform;

        GameObject dog = ButterflySequence("Patrocle", null, -8, -2.3f, new[] { "Idle", "Happy", "Sad" }, 0);
        // Child 2 of Patrocle is its Sad sprite; the paint sequence hangs under it.
        ButterflySequence("Paint", dog.transform.GetChild(2).gameObject, 0, 0, ButterflyColours, 0);
        game.patrocle = dog.GetComponent<ObjectSequence>();

        GameObject bullet = ButterflySequence("Bullet", templates, 0, 0, ButterflyColours, 0);
        bullet.AddComponent<ButterflyBullet>().durationBad = 1.5f;
        game.bulletPrefab = bullet.GetComponent<ObjectSequence>();

        GameObject stars = Effect("Stars", templates, 1);
        stars.AddComponent<ParticleSystemCleaner>();
        game.starFXPrefab = stars.GetComponent<ParticleSystem>();

        GameObject fly = Obj("Butterfly", templates);
        fly.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        ButterflyPrefabScript prefab = fly.AddComponent<ButterflyPrefabScript>();
        // Wings start on White, index 4, which is not one of the group colours.
        prefab.butterfly = ButterflySequence("Wings", fly, 0, 0, new[] { "Red", "Green", "Blue", "Yellow", "White" }, 4)
            .GetComponent<ObjectSequence>();
        prefab.frame = Sprite("Frame", fly, 0, -0.6f);
        // Alpha 0 keeps the frame invisible until its colour is changed.
        prefab.frame.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GameObject words = Obj("WordGroup", fly, 0, -0.6f);
        for (int g = 0; g < 4; g++) {
            GameObject group = Obj(ButterflyGroups[g], words);
            foreach (string w in ButterflyWords[g])
                ButterflySequence(w, group, 0, 0, new[] { "plain", "good" }, 0);
            group.AddComponent<ObjectSequence>();
        }
        prefab.wordGroup = words.AddComponent<ObjectSequence>();
        game.butterflyPrefab = prefab;

        // Five In points as x, y pairs; each Out point keeps the y and sits at x = 12 on the side
        // nearer its In point, so (-4.6, 2.34) gives Out0 at (-12, 2.34) and (0.53, 2.91) gives
        // Out1 at (12, 2.91).
        float[,] at = { { -4.6f, 2.34f }, { 0.53f, 2.91f }, { 5.5f, 2.74f }, { 0.53f, -1.6f }, { 5.76f, -1.46f } };
        game.butterflyPositionIn = new Transform[5];
        game.butterflyPositionOut = new Transform[5];
        GameObject points = Obj("FlightPoints");
        for (int i = 0; i < 5; i++) {
            game.butterflyPositionIn[i] = Obj("In" + i, points, at[i, 0], at[i, 1]).transform;
            game.butterflyPositionOut[i] = Obj("Out" + i, points, at[i, 0] < 0 ? -12 : 12, at[i, 1]).transform;
        }
    }

    // An ObjectSequence of sprites, showing child `current`.
    static GameObject ButterflySequence(string name, GameObject parent, float x, float y, string[] children, int current) {
        GameObject go = Obj(name, parent != null ? parent.transform : null, x, y);
        foreach (string c in children)
            Sprite(c, go);
        go.AddComponent<ObjectSequence>().currentIndex = current;
        return go;
    }
}
