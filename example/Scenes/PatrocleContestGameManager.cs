using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Contest: two woods show a word each, one spelt right; press the right one to climb a rung of
    /// the ladder. The first wrong pick loses; the top rung wins.
    /// </summary>
    public static void PatrocleContestGameManager() {
        MainCamera();
        GameObject templates = Templates();

        // The wood prefab: faded out until it appears; its word list holds pairs, right spelling
        // first, wrong one next.
        GameObject wood = Button("Wood", templates, 0, 0, 3, 1);
        wood.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Animator woodAnimator = wood.AddComponent<Animator>();
        woodAnimator.enabled = false;
        GameObject word = Obj("Word", wood);
        foreach (string w in new[] { "friend", "freind", "believe", "beleive", "necessary", "neccessary" })
            Sprite(w, word);
        ObjectSequence words = word.AddComponent<ObjectSequence>();

        GameObject ladder = Obj("Ladder", (Transform)null, -5, -3);
        Transform[] points = new Transform[3];
        for (int i = 0; i < points.Length; i++) {
            points[i] = Sprite("Rung" + (i + 1), ladder, 0, i * 2).transform;
            Sprite("Pawn", points[i].gameObject).SetActive(false);
        }

        PatrocleContestGameManager game = Obj("Game").AddComponent<PatrocleContestGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.patrocle = Sprite("Patrocle", null, -2, -1).AddComponent<Animator>();
        game.woodPrefab = woodAnimator;
        game.words = words;
        game.woodPositions = new Transform[] {
            Obj("UpperWood", (Transform)null, 3, 1.5f).transform, Obj("LowerWood", (Transform)null, 3, -1.5f).transform,
        };
        game.points = points;
        game.goodPoint = new Sprite();
        game.toAsk = 3;
    }
}
