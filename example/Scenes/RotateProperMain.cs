using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Rotate: Degetica walks with the Left/Right arrows (or A/D, or by holding the left/right arrow
    /// on screen); pressing TurnClockwise or TurnAnticlockwise turns the room a quarter while she
    /// stands still. Touch every star to open the exit door, then walk into it. Reload restarts a
    /// level (a countdown star lost at 0 needs it).
    /// </summary>
    public static void RotateProperMain() {
        MainCamera();
        RotateProperMain game = Obj("Game").AddComponent<RotateProperMain>();
        game.GoodFX = Clip("good");
        game.ClickFX = Clip("click");
        game.ReloadButton = Button("Reload", null, 7.5f, 4.5f).transform;
        Transform[] arrows = { Button("left arrow", null, -7.5f, -4).transform, Button("right arrow", null, -6, -4).transform };
        // Level 1: the star lies on the floor to the left, the door is low in the right wall.
        // Level 2: a countdown star to the right; the door is high in the left wall, out of reach
        // until the room is turned.
        game.Levels = new LevelManager[] {
            RotateLevel(game, "Level1", new Vector2(-2, -3.6f), 0, new Vector2(4.5f, -3.25f), new Vector2(1, 1.5f), -1, arrows),
            RotateLevel(game, "Level2", new Vector2(2, -3.6f), 9, new Vector2(-4.5f, 3.25f), new Vector2(1, 1.5f), -2, arrows),
        };
    }

    /// <summary>An inactive level: a 10 x 10 room (walls tagged "wall") with one star and one door in a wall.</summary>
    static LevelManager RotateLevel(RotateProperMain game, string name, Vector2 star, int countdown, Vector2 door, Vector2 doorSize, float startX, Transform[] arrows) {
        GameObject root = Obj(name);
        root.SetActive(false);
        GameObject room = Obj("Room", root);
        // Walls, with the door's gap left open in the wall it is in.
        bool inRight = door.x > 0;
        float gapLo = door.y - doorSize.y / 2, gapHi = door.y + doorSize.y / 2;
        RotateWall("Floor", room, 0, -4.5f, 10, 1);
        RotateWall("Ceiling", room, 0, 4.5f, 10, 1);
        string side = inRight ? "Right wall" : "Left wall";
        float sx = inRight ? 4.5f : -4.5f;
        RotateWall(inRight ? "Left wall" : "Right wall", room, -sx, 0, 1, 8);
        if (gapLo > -4)
            RotateWall(side + " below door", room, sx, (gapLo - 4) / 2, 1, gapLo + 4);
        if (gapHi < 4)
            RotateWall(side + " above door", room, sx, (gapHi + 4) / 2, 1, 4 - gapHi);
        GameObject doorWall = RotateWall("ClosedDoor", room, door.x, door.y, doorSize.x, doorSize.y);
        // The open door reaches half a unit into the room, so she touches it while still standing.
        GameObject exit = Obj("OpenDoor", room, door.x + (inRight ? -0.25f : 0.25f), door.y);
        BoxCollider2D exitBox = exit.AddComponent<BoxCollider2D>();
        exitBox.size = new Vector2(doorSize.x + 0.5f, doorSize.y);
        exitBox.isTrigger = true;

        GameObject starGo = Obj(countdown > 0 ? "CountdownStar" : "Star", room, star.x, star.y);
        BoxCollider2D starBox = starGo.AddComponent<BoxCollider2D>();
        starBox.size = new Vector2(0.8f, 0.8f);
        starBox.isTrigger = true;
        ObjectSequence number = starGo.AddComponent<ObjectSequence>();
        for (int d = 0; d <= (countdown > 0 ? 9 : 0); d++)
            Sprite(countdown > 0 ? d.ToString() : "shine", starGo);
        number.currentIndex = countdown;
        StarsEventController stars = starGo.AddComponent<StarsEventController>();
        stars.displayNumber = countdown > 0;
        stars.decreaseValuePerFrame = 1;

        GameObject degetica = Sprite("Degetica", room, startX, -3.4f);
        BoxCollider2D body = degetica.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.8f, 1.2f);
        Rigidbody2D rb = degetica.AddComponent<Rigidbody2D>();
        degetica.AddComponent<Animator>();
        DegeticaController walker = degetica.AddComponent<DegeticaController>();
        walker.degeticaRb = rb;
        walker.coll = body;
        walker.Feet = Obj("Feet", degetica, 0, -0.6f).transform;
        walker.accelaration = 0.1f;
        walker.moveSpeed = 3;
        walker.LeftArrow = arrows[0];
        walker.RightArrow = arrows[1];
        stars.Degetica = degetica.transform;

        PanelRotController rot = root.AddComponent<PanelRotController>();
        rot.Degetica = walker;
        rot.rotateSpeed = 1;
        rot.Panel = room.transform;
        rot.Buttons = new GameObject[] { Button("TurnClockwise", root, -6.5f, 0), Button("TurnAnticlockwise", root, 6.5f, 0) };
        rot.Arrows = new Transform[] { Sprite("ClockwiseArrow", root, -6.5f, 1.5f).transform, Sprite("AnticlockwiseArrow", root, 6.5f, 1.5f).transform };

        LevelManager level = root.AddComponent<LevelManager>();
        level.Rot = rot;
        rot.Level = level;
        level.Degetica = walker;
        level.main = game;
        level.ToCollect = Number("StarsToCollect", root, -1, 5.5f, 2);
        level.Collected = Number("StarsCollected", root, 1, 5.5f, 2);
        level.ExitWall = doorWall.transform;
        level.ExitTransform = exit.transform;
        level.Stars = new StarsEventController[] { stars };
        level.needToCollectAll = true;
        return level;
    }

    static GameObject RotateWall(string name, GameObject room, float x, float y, float w, float h) {
        GameObject wall = Sprite(name, room, x, y);
        wall.tag = "wall";
        wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return wall;
    }
}
