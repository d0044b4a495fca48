using EduUtils.Characters;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Underwater shells: Patrocle swims along the sea floor with Left/Right (or A/D, or by holding
    /// the on-screen LeftArrow/RightArrow). Shells open now and then, some with a paper: touch an
    /// open one to take its map piece (MapPieces/Map1..3). Fish crossing the sea diagonally take a
    /// life when they touch him; near the middle the sea floor is out of their way.
    /// </summary>
    public static void ShellMainAction() {
        MainCamera();
        GameObject templates = Templates();

        GameObject dog = Obj("Patrocle", (Transform)null, 0, -3);
        dog.AddComponent<SpriteRenderer>();
        dog.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
        dog.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        UnderwaterPatrocle patrocle = dog.AddComponent<UnderwaterPatrocle>();
        patrocle.playerAnim = dog.AddComponent<Animator>();
        // The swimming pose: lying flat, with its own collider.
        patrocle.child = Obj("Swimming", dog);
        patrocle.child.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1);
        patrocle.child.SetActive(false);
        ArrowKeyMover mover = dog.AddComponent<ArrowKeyMover>();
        mover.speed = 5;
        mover.minX = -9;
        mover.maxX = 9;
        mover.leftArrow = Button("LeftArrow", null, -8, 4.3f).transform;
        mover.rightArrow = Button("RightArrow", null, -6.5f, 4.3f).transform;
        patrocle.ArrowMainMover = mover;

        GameObject enemy = Obj("Enemy", templates);
        foreach (string kind in new[] { "Fish", "Jellyfish" }) {
            BoxCollider2D box = Sprite(kind, enemy).AddComponent<BoxCollider2D>();
            box.isTrigger = true;
        }
        UnderwaterEnemySpawner spawner = Obj("EnemySpawner").AddComponent<UnderwaterEnemySpawner>();
        spawner.Patrocle = patrocle;
        spawner.EnemyPrefab = enemy.AddComponent<ObjectSequence>();
        spawner.spawnRate = 2.5f;

        GameObject stars = Effect("Stars", templates, 1);

        LifeHUD lives = Lives(3, null, 6, 4.3f);

        ShellMainAction game = Obj("Game").AddComponent<ShellMainAction>();
        game.lifeHud = lives;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.starsFX = stars.AddComponent<ParticleSystemCleaner>();
        game.Patrocle = patrocle;
        game.Spawner = spawner;
        game.maxOpenedShells = 2;
        game.Shells = new Shell[3];
        for (int i = 0; i < 3; i++) {
            GameObject s = Sprite("Shell" + (i + 1), null, -4 + i * 4, -3.5f);
            BoxCollider2D box = s.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1, 0.6f);
            box.isTrigger = true;
            game.Shells[i] = s.AddComponent<Shell>();
            game.Shells[i].shellAnim = s.AddComponent<Animator>();
            game.Shells[i].maxTimeToBeOpen = 3;
        }
        GameObject maps = Obj("MapPieces", (Transform)null, -1, 4.3f);
        game.Maps = new Transform[3];
        for (int i = 0; i < 3; i++) {
            game.Maps[i] = Sprite("Map" + (i + 1), maps, i, 0).transform;
            game.Maps[i].gameObject.SetActive(false);
        }
    }
}
