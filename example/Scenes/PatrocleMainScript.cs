using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Patrocle's bones: the dog hides in the Bush; any click brings him out, then each click walks
    /// him to that x along the ground (y -3). Fetch the bone lying at one of the BoneSpots before its
    /// own bar runs out; the dog's bar drains all the time and each bone refills it. The Firefly on
    /// the far left takes a life and sends him back to the bush. Clicking the Bush hides him.
    /// </summary>
    public static void PatrocleMainScript() {
        Camera cam = MainCamera();
        GameObject templates = Templates();

        GameObject dog = Obj("Patrocle", (Transform)null, 0, -3);
        PatrocleMainController patrocle = dog.AddComponent<PatrocleMainController>();
        GameObject[] views = { Sprite("Front", dog), Sprite("Side", dog), Sprite("Back", dog) };
        foreach (GameObject view in views)
            view.AddComponent<Animator>();
        dog.AddComponent<ObjectSequence>().children = views; // not the bar holder
        dog.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.5f);
        patrocle.rBody = dog.AddComponent<Rigidbody2D>();
        patrocle.rBody.bodyType = RigidbodyType2D.Kinematic;
        patrocle.patrocleBar = Sprite("Bar", Obj("BarHolder", dog, 0, 1.2f)).AddComponent<ScalingBar>();
        patrocle.decreaseBarDuration = 20;
        patrocle.increaseBarPrecentage = 25;
        patrocle.runSpeed = 12;
        patrocle.speed = 6;
        patrocle.isImune = true;

        GameObject bush = Button("Bush", null, 0, -2.8f, 2, 2);
        patrocle.BushHidePosition = Obj("HidePosition", bush, 0, -0.2f).transform;
        patrocle.BushFrontPosition = Obj("FrontPosition", bush, 1.5f, -0.2f).transform;

        GameObject fly = Sprite("Firefly", null, -13, -2.6f);
        fly.tag = "fireFly";
        PatrocleMainTrigger(fly, 0.6f);
        FireFlyController firefly = fly.AddComponent<FireFlyController>();
        firefly.min_X = -14;
        firefly.max_X = -12;
        firefly.minIndex = 0.5f;
        firefly.maxIndex = 1.5f;

        GameObject bone = Sprite("Bone", templates);
        bone.tag = "bone";
        PatrocleMainTrigger(bone, 0.8f);
        BoneBar boneBar = bone.AddComponent<BoneBar>();
        boneBar.boneBar = Sprite("BoneTime", bone, 0, 0.6f).AddComponent<ScalingBar>();
        boneBar.minSpeed = 8;
        boneBar.maxSpeed = 12;

        GameObject poof = Effect("Poof", templates, 0.5f);

        // Screen-edge bubbles pointing at a bone out of sight, each with the bone's time bar.
        Transform[] left = new Transform[2], right = new Transform[2];
        for (int i = 0; i < 2; i++) {
            left[i] = PatrocleMainBubble("LeftBubble" + (i + 1), -8, i);
            right[i] = PatrocleMainBubble("RightBubble" + (i + 1), 8, i);
        }
        GameObject spots = Obj("BoneSpots");
        // From anywhere the dog can stand, two spots lie more than 6 away (SpawnBone looks for one while
        // the expiring bone still holds its own spot).
        float[] xs = { -10, -5, 5, 10 };
        Transform[] points = new Transform[xs.Length];
        for (int i = 0; i < xs.Length; i++) {
            points[i] = Obj("BoneSpot" + (i + 1), spots, xs[i], -3).transform;
            BubbleIndicator indicator = points[i].gameObject.AddComponent<BubbleIndicator>();
            indicator.LeftBubble = left;
            indicator.RightBubble = right;
            indicator.cam = cam.transform;
            indicator.maxDistance = 8;
        }

        LifeHUD lives = Lives(3, null, -8, 4.5f);

        PatrocleMainScript game = Obj("Game").AddComponent<PatrocleMainScript>();
        game.lifeHud = lives;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.patrocle = patrocle;
        game.ToCollectNumber = Number("ToCollect", null, 6, 4.5f, 1);
        game.CollectedNumber = Number("Collected", null, 7.5f, 4.5f, 1);
        game.PoofFX = poof.AddComponent<ParticleSystemCleaner>();
        game.Bone = boneBar;
        game.Bones = points;
        game.Bush = bush.transform;
        game.maxBonesToCollect = 3;
        game.maxBonesOnScene = 1;
    }

    static void PatrocleMainTrigger(GameObject go, float size) {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
    }

    static Transform PatrocleMainBubble(string name, float x, int i) {
        GameObject bubble = Sprite(name, null, x, 1 - i * 2);
        Sprite("Time", bubble, 0, 0.6f).AddComponent<ScalingBar>();
        bubble.SetActive(false);
        return bubble.transform;
    }
}
