using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Garden: a sentence with a gap and two balls with words; click the ball whose word fills the
    /// gap (LeftBall/Word or RightBall/Word). Two sentences win; two wrong balls lose.
    /// </summary>
    public static void GardenWordGameManager() {
        MainCamera();
        GameObject templates = Templates();
        // Sentences in pairs (0/1, 2/3): the wrong ball carries the word of the partner sentence.
        string[] words = { "cat", "hat", "sea", "see" };
        string[] texts = { "The _ says meow.", "I wear a _ on my head.", "Fish swim in the _.", "I can _ the moon." };

        GameObject sentences = Obj("Sentence", (Transform)null, 0, 2);
        for (int i = 0; i < words.Length; i++) {
            // One variant per sentence; child 0 of the variant is the gap, whose word shows when
            // the right ball lands in it.
            GameObject sentence = Obj("Sentence " + (i + 1), sentences);
            GameObject gap = Obj("Gap", Sprite(texts[i], sentence), 1, 0);
            Sprite(words[i], gap).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            gap.AddComponent<ObjectSequence>();
            sentence.AddComponent<ObjectSequence>();
        }

        GardenWordGameManager game = Obj("Game").AddComponent<GardenWordGameManager>();
        game.sentences = sentences.AddComponent<ObjectSequence>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        LifeHUD lives = Lives(2, null, -7, 4.5f);
        game.lifeHUD = lives;

        GameObject head = Obj("Head", (Transform)null, 0, 4);
        foreach (string face in new[] { "Neutral", "Happy", "Sad" })
            Sprite(face, head);
        game.head = head.AddComponent<ObjectSequence>();

        string[] sides = { "Left", "Right" };
        game.ballsWords = new ObjectSequence[2];
        game.ballsPosition = new Transform[2];
        for (int i = 0; i < 2; i++) {
            float x = i == 0 ? -3 : 3;
            game.ballsPosition[i] = Obj(sides[i] + "BallPlace", (Transform)null, x, -2).transform;
            GameObject word = Button("Word", Sprite(sides[i] + "Ball", null, x, -2), 0, 0, 1.5f, 1.5f);
            foreach (string w in words)
                Sprite(w, word);
            game.ballsWords[i] = word.AddComponent<ObjectSequence>();
        }

        GameObject poof = Obj("Poof", templates);
        game.poofFX = poof.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = game.poofFX.main;
        main.duration = 0.5f;
        game.toAsk = 2;
    }
}
