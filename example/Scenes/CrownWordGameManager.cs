using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Crowns: two crowns show a pair of letters (b/d or m/n); four frames show words that miss one
    /// of them. Click a crown and the frame whose word misses its letter (frames by position: they
    /// are all named Frame(Clone)); four pairs end a round, two rounds win, two wrong pairs lose.
    /// </summary>
    public static void CrownWordGameManager() {
        MainCamera();
        GameObject templates = Templates();
        string[] letters = { "b", "d", "m", "n" };
        string[][] words = {
            new[] { "_ed (bed)", "_all (ball)", "_us (bus)" },
            new[] { "_og (dog)", "_uck (duck)", "_oor (door)" },
            new[] { "_oon (moon)", "_ilk (milk)", "_ap (map)" },
            new[] { "_est (nest)", "_ose (nose)", "_ut (nut)" },
        };

        // The frame prefab: child 0 holds a group of words per letter (each word's child 0 is the
        // spot the crown flies into), child 1 the highlight.
        GameObject frame = Sprite("Frame", templates);
        GameObject groups = Obj("Letters", frame);
        groups.AddComponent<BoxCollider2D>().size = new Vector2(3, 2);
        for (int i = 0; i < letters.Length; i++) {
            GameObject group = Obj(letters[i] + " words", groups);
            foreach (string w in words[i])
                Sprite("Crown in spot", Sprite(w, group), -0.8f, 0).SetActive(false);
            group.AddComponent<ObjectSequence>();
        }
        ObjectSequence frameLetters = groups.AddComponent<ObjectSequence>();
        Sprite("Highlight", frame).SetActive(false);

        CrownWordGameManager game = Obj("GameManager").AddComponent<CrownWordGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        LifeHUD lives = Lives(2, null, -7, 4.5f);
        game.lifeHUD = lives;

        string[] sides = { "Left", "Right" };
        game.crowns = new Transform[2];
        game.crownsPositions = new Transform[2];
        for (int i = 0; i < 2; i++) {
            float x = i == 0 ? -3 : 3;
            GameObject crown = Sprite(sides[i] + "Crown", null, x, 3.5f);
            GameObject letter = Obj("Letter", crown);
            foreach (string l in letters)
                Sprite(l, letter);
            letter.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            letter.AddComponent<ObjectSequence>();
            Sprite("Highlight", crown).SetActive(false);
            game.crowns[i] = crown.transform;
            game.crownsPositions[i] = Obj(sides[i] + "CrownPlace", (Transform)null, x, 3.5f).transform;
        }
        // Only the number of letters and of each letter's words is read: the crown's letters and
        // the frame's word groups hold them.
        game.letters = game.crowns[0].GetChild(0).GetComponent<ObjectSequence>();
        game.words = frameLetters;
        game.framePrefab = frame.transform;

        float[] xs = { -4, 4, -4, 4 }, ys = { -3, -3, 0.5f, 0.5f };
        game.frameCreatePositions = new Transform[4];
        game.frameInScenePositions = new Transform[4];
        for (int i = 0; i < 4; i++) {
            game.frameCreatePositions[i] = Obj("FrameCreate" + (i + 1), (Transform)null, xs[i], -8).transform;
            game.frameInScenePositions[i] = Obj("FrameIn" + (i + 1), (Transform)null, xs[i], ys[i]).transform;
        }
        game.toAsk = 2;
    }
}
