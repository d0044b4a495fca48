using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Tailor: walk with Left/Right (or A/D), jump with Up (or W), swing with Space or a click. Swat
    /// the wasp before touching it, collect every bread, and walk into the finish by the castle. Level
    /// 2 has a pit with a jumping piranha and a fly. Wasps, flies and piranhas cost a life; three lose.
    /// </summary>
    public static void TailorPlatformerGame() {
        Camera camera = MainCamera();
        FollowerCam cam = camera.gameObject.AddComponent<FollowerCam>();
        GameObject templates = Templates();

        TailorPlatformerGame game = Obj("Game").AddComponent<TailorPlatformerGame>();
        game.JumpFX = Clip("jump");
        game.BadFX = Clip("bad");
        game.GoodFX = Clip("good");
        game.cam = cam;
        game.reloadButton = Button("reloadBtn", camera.gameObject, 7.5f, 4.5f).transform;
        game.CollectedNumber = Number("Collected", camera.gameObject, 5, 4.5f, 2);
        game.ToCollectNumber = Number("ToCollect", camera.gameObject, 6, 4.5f, 2);
        LifeHUD lives = Lives(3, camera.gameObject, -7, 4.5f);
        game.lifeHud = lives;
        game.collectFX = Effect("Crumbs", templates, 1).AddComponent<ParticleSystemCleaner>();
        ParticleSystemCleaner poof = Effect("Poof", templates, 1).AddComponent<ParticleSystemCleaner>();
        ParticleSystemCleaner splash = Effect("Splash", templates, 1).AddComponent<ParticleSystemCleaner>();

        // Taylor: the pose children first (idle, hurt, run, jump, swing, stand), then feet and head.
        GameObject taylor = Obj("Taylor", (Transform)null, 0, -3.814175f);
        taylor.tag = "Player";
        TailorBodyController body = taylor.AddComponent<TailorBodyController>();
        string[] poses = { "Idle", "Hurt", "Run", "Jump", "Swing", "Stand" };
        body.sRenderer = new SpriteRenderer[poses.Length];
        for (int i = 0; i < poses.Length; i++) {
            body.sRenderer[i] = Sprite(poses[i], taylor).GetComponent<SpriteRenderer>();
            body.sRenderer[i].gameObject.SetActive(i == 5);
        }
        body.feet = Obj("Feet", taylor, 0, -0.685f).transform;
        body.head = Obj("Head", taylor, 0, 0.685f).transform;
        body.Taylor = taylor.transform;
        body.rBody = taylor.AddComponent<Rigidbody2D>();
        taylor.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.37f);
        body.cam = cam;
        body.idleAnimDelay = 5;
        body.jumpForce = 400;
        body.moveSpeed = 3;
        body.accelaration = 0.1f;
        cam.target = taylor.transform;
        game.Taylor = body;

        // Level 1: two breads, a wasp in the way, the castle at x 16.
        TailorLevel level1 = new TailorLevel("Level1", cam, 10, 16);
        level1.Ground(-10, 20);
        level1.Tagged("Bread1", "bread", 3, -3.8f);
        level1.Tagged("Bread2", "bread", 6, -3.8f);
        GameObject wasp = level1.Part("Wasp", 10, -3.8f, 0.8f, false, "viespi");
        Sprite("Sting", wasp).SetActive(false);
        HoneyBeeAction bee = wasp.AddComponent<HoneyBeeAction>();
        bee.taylor = body;
        bee.poofFX = poof;
        bee.minDistance = 2;

        // Level 2: a pit with a piranha at x 6-9, then a fly, a bread and the castle at x 22.
        TailorLevel level2 = new TailorLevel("Level2", cam, 16, 22);
        level2.Ground(-10, 6);
        level2.Ground(9, 25);
        level2.Tagged("Checkpoint", "resetPoint", 4, -3.814175f);
        level2.Tagged("Water", "wather", 7.5f, -6, 3, 1);
        GameObject fish = level2.Part("Piranha", 7.5f, -7, 0.8f, true, "piranha");
        Sprite("Rising", fish);
        Sprite("Falling", fish);
        fish.AddComponent<ObjectSequence>();
        fish.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        PiranhaController piranha = fish.AddComponent<PiranhaController>();
        piranha.moveTime = 2;
        piranha.WatherFX = splash;
        GameObject flyGo = level2.Part("Fly", 13, -3.8f, 0.6f, true, "fly");
        FlyController fly = flyGo.AddComponent<FlyController>();
        fly.taylor = body;
        fly.poofFX = poof;
        fly.point_A = Obj("FlyFrom", level2.root, 13, -3.8f).transform;
        fly.point_B = Obj("FlyTo", level2.root, 17, -3.8f).transform;
        fly.flyDuration = 2;
        level2.Tagged("Bread", "bread", 19, -3.8f);
        game.Levels = new LevelElementsManager[] { level1.manager, level2.manager };
    }

    /// <summary>An inactive level template with its start point, castle door and finish.</summary>
    class TailorLevel {
        public GameObject root;
        public LevelElementsManager manager;

        public TailorLevel(string name, FollowerCam cam, float maxX, float castleX) {
            root = Obj(name);
            root.SetActive(false);
            manager = root.AddComponent<LevelElementsManager>();
            manager.cam = cam;
            manager.levelMax_X = maxX;
            manager.ResetPoints = new Transform[] { Tagged("Start", "resetPoint", 0, -3.814175f).transform };
            GameObject door = Obj("CastleDoor", root, castleX, -3);
            Sprite("Open", door);
            Sprite("Closed", door);
            manager.CastleDoor = door.AddComponent<ObjectSequence>();
            manager.CastleDoor.currentIndex = 1;
            Tagged("Finish", "finish", castleX, -3.8f);
        }

        /// <summary>Ground (layer 8) from x0 to x1, its top at y -4.5.</summary>
        public void Ground(float x0, float x1) {
            GameObject g = Sprite("Ground", root, (x0 + x1) / 2, -5);
            g.layer = 8;
            g.AddComponent<BoxCollider2D>().size = new Vector2(x1 - x0, 1);
        }

        public GameObject Part(string name, float x, float y, float size, bool trigger, string tag) {
            GameObject go = Sprite(name, root, x, y);
            go.tag = tag;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(size, size);
            box.isTrigger = trigger;
            return go;
        }

        public GameObject Tagged(string name, string tag, float x, float y, float w = 0.6f, float h = 0.6f) {
            GameObject go = Part(name, x, y, 1, true, tag);
            go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
            return go;
        }
    }
}
