using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    static readonly string[] PunctonMarks = { "Period", "Comma", "Question", "Exclamation" };

    /// <summary>
    /// Puncton: the paper shows a sentence with blank slots, the current one blinking; press the
    /// circle with the mark that belongs there and the dog in the boat fetches it. A wrong mark costs
    /// a life.
    /// </summary>
    public static void PunctonMarksManager() {
        MainCamera();
        GameObject templates = Templates();

        GameObject spoof = Effect("Spoof", templates, 1);
        spoof.AddComponent<ParticleSystemCleaner>();

        GameObject boat = Sprite("Boat", null, -6, -3);
        ObjectSequence patrocle = Obj("Patrocle", boat).AddComponent<ObjectSequence>();
        foreach (string pose in new[] { "Idle", "Diving", "Hit", "Sad" })
            Sprite(pose, patrocle.gameObject);

        // The circles to press, one per mark; each shows its own mark.
        ObjectSequence[] circles = new ObjectSequence[PunctonMarks.Length];
        GameObject marks = Obj("Marks", (Transform)null, 0, -1);
        for (int i = 0; i < circles.Length; i++)
            circles[i] = PunctonMarkSequence(Button(PunctonMarks[i], marks, -4.5f + 3 * i, 0, 2, 2), i);

        GameObject paper = Obj("Paper", (Transform)null, 0, 8);
        PunctonSentence(paper, "Hello _ Tom _", 1, 3);
        PunctonSentence(paper, "Where is Tom _ He swims _", 2, 0);
        PunctonSentence(paper, "Yes _ I can _", 1, 0);

        PunctonMarksManager game = Obj("Game").AddComponent<PunctonMarksManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        LifeHUD lives = Lives(3, null, -4, 4.5f);
        game.lifeHUD = lives;
        game.bigCircles = circles;
        game.paper = paper.AddComponent<ObjectSequence>();
        game.patrocle = patrocle;
        game.boat = boat.transform;
        game.paperPosition = Obj("PaperPosition", (Transform)null, 0, 3).transform;
        game.spoof = spoof.GetComponent<ParticleSystem>();
        game.paperMaxY = 8;
        game.boatExitXSecene = 14;
        game.boatEnterXSecene = -14;
        game.boatWaitXScene = -6;
        game.toAsk = 2;
    }

    // A sequence of the mark sprites showing the mark `shown`.
    static ObjectSequence PunctonMarkSequence(GameObject go, int shown) {
        foreach (string m in PunctonMarks)
            Sprite(m, go);
        ObjectSequence seq = go.AddComponent<ObjectSequence>();
        seq.currentIndex = shown;
        return seq;
    }

    // A sentence of the paper: its slots come first (child i = slot i), each holding the mark that
    // lands there (hidden until then) and its two circle sprites, dim and lit, which blink.
    static void PunctonSentence(GameObject paper, string text, params int[] order) {
        GameObject sentence = Obj(text, paper);
        sentence.AddComponent<MarksOrder>().marksOrder = new List<int>(order);
        for (int i = 0; i < order.Length; i++) {
            GameObject slot = Obj("Slot" + (i + 1), sentence, -2 + 4 * i, 0);
            PunctonMarkSequence(Obj("Mark", slot), 0).gameObject.SetActive(false);
            ObjectSequence blink = slot.AddComponent<ObjectSequence>();
            blink.children = new[] { Sprite("Dim", slot), Sprite("Lit", slot) };
        }
    }
}
