/*
 * Builds the Beans scene in code: a bone whose Word sequence holds one sprite per feeling, three
 * beans whose Face sequences hold a face sprite per feeling in the same order, Patrocle, a
 * three-life HUD and a star effect, then hands them all to a BeansExpressionGameManager.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Beans: the bone shows a feeling; press the bean whose face shows it. Three right answers win,
    /// three wrong beans lose.
    /// </summary>
    public static void BeansExpressionGameManager() {
        MainCamera();
        GameObject templates = Templates();
        // The same feelings array fills the bone's words and every bean's faces, so index k names
        // the same feeling in each sequence.
        string[] feelings = { "happy", "sad", "angry", "scared", "sleepy", "surprised", "bored", "proud", "shy" };

        GameObject bone = Sprite("Bone", null, 0, 2.5f);
        ObjectSequence boneWords = Obj("Word", bone).AddComponent<ObjectSequence>();
        foreach (string f in feelings)
            Sprite(f, boneWords.gameObject);

        string[] sides = { "Left", "Middle", "Right" };
        ObjectSequence[] beans = new ObjectSequence[sides.Length];
        for (int i = 0; i < sides.Length; i++) {
            // With i = 0, 1, 2 the beans sit at x = -4, 0 and 4, all at y = -2.
            GameObject bean = Sprite(sides[i] + "Bean", null, -4 + 4 * i, -2);
            GameObject face = Obj("Face", bean);
            // The face collider is a quadrilateral 2 wide at the bottom and 2.4 at the top, so its
            // bounds centre (0, -0.1), where Host's Target aims, falls inside it.
            face.AddComponent<PolygonCollider2D>().points = new Vector2[] {
                new Vector2(-1, -1.2f), new Vector2(1, -1.2f), new Vector2(1.2f, 1), new Vector2(-1.2f, 1)
            };
            beans[i] = face.AddComponent<ObjectSequence>();
            foreach (string f in feelings)
                Sprite(f + " face", face);
        }

        GameObject patrocle = Sprite("Patrocle", null, -7, -2);

        LifeHUD lives = Lives(3, null, -4, 4.5f);

        GameObject stars = Effect("Stars", templates, 1);

        BeansExpressionGameManager game = Obj("Game").AddComponent<BeansExpressionGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = lives;
        game.patrocle = patrocle.AddComponent<Animator>();
        game.patrocleInScreen = -2;
        game.patrocleOutScreen = -8;
        game.boneWords = boneWords;
        game.beansWords = beans;
        game.starFX = stars.GetComponent<ParticleSystem>();
        game.toAsk = 3;
    }
}
