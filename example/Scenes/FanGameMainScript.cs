using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Fans: the path runs from Start through the midpoints to End. Drag a midpoint (up or down;
    /// left and right only between its limits), click AnimalButton to send the dog along the path:
    /// it must pick up every Fan and miss the Stones and the Obstacle (each hit costs a life). A
    /// path that misses a fan reloads the level. Level 2's midpoints move as twins; level 3's
    /// Circle moves by itself and stops where it is when the dog starts.
    /// </summary>
    public static void FanGameMainScript() {
        MainCamera().gameObject.AddComponent<EDUCam>();
        GameObject templates = Templates();

        FanGameMainScript game = Obj("GameManager").AddComponent<FanGameMainScript>();
        game.canClick = true;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ClickFX = Clip("click");
        game.PoofFX = Effect("Poof", templates, 0.5f).AddComponent<ParticleSystemCleaner>();
        game.StarsFX = Effect("Stars", templates, 0.5f).AddComponent<ParticleSystemCleaner>();

        LifeHUD lives = Lives(2, null, -4, 4.5f);
        game.lifeHud = lives;

        GameObject animal = Button("AnimalButton", null, -8, 4);
        Sprite("Play", animal);
        Sprite("Pause", animal);
        game.AnimalButton = animal.AddComponent<ObjectSequence>();
        game.ReloadButton = Button("ReloadButton", null, -6.5f, 4).transform;

        // Level 1: lift the midpoint to the fan, over the stone.
        BooringLevelManager one = FanLevel("Level 1", out GameObject points);
        FanMidpoint(points, "Mid", 0, -1, -3, 3);
        FanThing(one, "fan", "Fan", 0, 2);
        FanThing(one, "stone", "Stone", 2, -1);

        // Level 2: the two midpoints are twins (drag one, both move); the obstacle walks to and fro
        // on the straight line between x 1 and x -1.
        BooringLevelManager two = FanLevel("Level 2", out points);
        DragableLimit a = FanMidpoint(points, "MidA", -2, -1, -5, 1);
        DragableLimit b = FanMidpoint(points, "MidB", 2, -1, -1, 5);
        a.hasClone = b.hasClone = true;
        a.Twins = new[] { b.transform };
        b.Twins = new[] { a.transform };
        FanThing(two, "fan", "Fan left", -2, 2);
        FanThing(two, "fan", "Fan right", 2, 2);
        ObstacleController obstacle = FanThing(two, "obstacle", "Obstacle", 1, -1).AddComponent<ObstacleController>();
        obstacle.Left = Obj("Obstacle left", two.gameObject, -1, -1).transform;
        obstacle.Right = Obj("Obstacle right", two.gameObject, 1, -1).transform;

        // Level 3: the circle goes up and down between (0, 2) and (0, -4), 3 s a leg.
        BooringLevelManager three = FanLevel("Level 3", out points);
        SpecialCircleControl circle = Button("Circle", points, 0, -1).AddComponent<SpecialCircleControl>();
        circle.PointA = Obj("Circle low", three.gameObject, 0, -4).transform;
        circle.PointB = Obj("Circle high", three.gameObject, 0, 2).transform;
        circle.distance = 2;
        FanThing(three, "fan", "Fan", 0, 2);
        FanThing(three, "stone", "Stone", 0, -4);

        game.Levels = new[] { one, two, three };
        foreach (BooringLevelManager level in game.Levels)
            FanDrawLine(level.pathLine);
    }

    /// <summary>The midpoints are the children of Points; the line is drawn as the editor drew it
    /// when the level was saved.</summary>
    static void FanDrawLine(PathLineCreator line) {
        Transform points = line.transform.parent.Find("Points");
        line.IntermediateObject = new Transform[points.childCount];
        for (int i = 0; i < points.childCount; i++)
            line.IntermediateObject[i] = points.GetChild(i);
        line.genPath = true;
        line.Update();
        line.genPath = false;
    }

    /// <summary>An inactive level at the origin: the dog, its path line from Start to End, and
    /// the parent of the midpoints.</summary>
    static BooringLevelManager FanLevel(string name, out GameObject points) {
        GameObject root = Obj(name);
        root.SetActive(false);
        BooringLevelManager level = root.AddComponent<BooringLevelManager>();
        GameObject dog = Sprite("Dog", root, -6, -1);
        dog.AddComponent<BoxCollider2D>().isTrigger = true;
        dog.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        level.character = dog.transform;
        GameObject line = Obj("PathLine", root);
        level.pathLine = line.AddComponent<PathLineCreator>();
        level.pathLine.pathRenderer = line.AddComponent<LineRenderer>();
        level.pathLine.startObject = Obj("Start", root, -6, -1).transform;
        level.pathLine.endObject = Obj("End", root, 6, -1).transform;
        points = Obj("Points", root);
        return level;
    }

    static DragableLimit FanMidpoint(GameObject points, string name, float x, float y, float left, float right) {
        DragableLimit mid = Button(name, points, x, y).AddComponent<DragableLimit>();
        mid.LeftTarget = Obj(name + " left limit", points.transform.parent, left, y).transform;
        mid.RighTarget = Obj(name + " right limit", points.transform.parent, right, y).transform;
        mid.Twins = new Transform[0];
        return mid;
    }

    static GameObject FanThing(BooringLevelManager level, string tag, string name, float x, float y) {
        GameObject go = Button(name, level.gameObject, x, y);
        go.tag = tag;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }
}
