using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Gulliver: walk (arrow keys, or hold the left/right arrow on screen; no jump) to the Exit.
    /// Level 1: pass the Laser while it shows [harmless] (entering it [deadly] costs a life), step
    /// on the Button to open the Door. Level 2: the Wall is in the way, click TeleportA while
    /// standing in DoorA; step on the Button and the crane drops its Bomb on the Trash; stand well
    /// away until it blows. ReloadBtn restarts a level; minimap shows the level.
    /// </summary>
    public static void GuliverPuzzleGame() {
        Camera cam = MainCamera();
        FollowerCam follower = cam.gameObject.AddComponent<FollowerCam>();
        GameObject templates = Templates();
        ParticleSystemCleaner zap = Effect("Electrocution", templates, 0.5f).AddComponent<ParticleSystemCleaner>();
        ParticleSystemCleaner blast = Effect("Explosion", templates, 0.5f).AddComponent<ParticleSystemCleaner>();

        GuliverPuzzleGame game = Obj("GameManager").AddComponent<GuliverPuzzleGame>();
        game.GoodFX = Clip("good");
        game.badFX = Clip("bad");
        game.cam = cam;
        LifeHUD lives = Lives(2, null, -4, 4.5f);
        game.lifeHud = lives;
        game.ReloadBtn = Button("ReloadBtn", cam.gameObject, -8, 4).transform;
        game.Arrows = new[] { Button("left arrow", cam.gameObject, -8, -4).transform, Button("right arrow", cam.gameObject, -6, -4).transform };
        game.frame = Sprite("frame", cam.gameObject, 7, 3.5f);
        GameObject minimap = Obj("minimap", cam.gameObject, 7, 3.5f);
        minimap.transform.localScale = Vector3.one / 4;
        minimap.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
        Sprite("Level 1 map", minimap);
        Sprite("Level 2 map", minimap);
        game.minimap = minimap.AddComponent<ObjectSequence>();

        // Level 1: a laser, then a button that opens the door before the exit.
        LevelActionActivity one = GuliverLevel("Level 1", follower, zap, game.Arrows);
        GameObject laser = GuliverBox("Laser", one, -3, 0, 1, 6, true);
        laser.tag = "laser";
        Sprite("harmless", laser);
        Sprite("deadly", laser);
        laser.AddComponent<LaserActivity>().colorSwitchRate = 2;
        GameObject door = Obj("Door", one.gameObject, 5, 1.407f);
        DoorController doorControl = door.AddComponent<DoorController>();
        doorControl.Door = GuliverBox("Bar", door, 0, -2.407f, 0.5f, 4, false).transform;
        GameObject counter = Obj("Counter", door, 0, 1);
        for (int i = 0; i <= 3; i++)
            Sprite(i.ToString(), counter);
        doorControl.ScreenNumber = counter.AddComponent<ObjectSequence>();
        doorControl.ScreenNumber.currentIndex = doorControl.DoorNumberChildIndex = 3;
        doorControl.decreaseNumberRate = 1;
        GuliverButton(one, 1, doorControl);

        // Level 2: teleport past the wall, then the crane's bomb clears the trash.
        LevelActionActivity two = GuliverLevel("Level 2", follower, zap, game.Arrows);
        GuliverBox("Wall", two, -3, 0, 1, 6, false);
        TeleportDoor a = GuliverTeleport(two, "A", -4.5f), b = GuliverTeleport(two, "B", -1);
        a.SecondDoor = b.transform;
        b.SecondDoor = a.transform;
        GuliverBox("Trash", two, 5, -1.5f, 1, 3, false).tag = "trash";
        GameObject rig = Obj("Crane rig", two.gameObject, 0, 3);
        GameObject craneObj = GuliverBox("Crane", rig, 7, 3.323603f, 1, 1, true);
        CraneTransformActivity crane = craneObj.AddComponent<CraneTransformActivity>();
        crane.CraneHands = new[] { Sprite("Left hand", craneObj, -0.4f, -0.5f).transform, Sprite("Right hand", craneObj, 0.4f, -0.5f).transform };
        crane.point = Obj("Hook", craneObj, 0, -0.8f).transform;
        crane.left = Obj("Crane left", rig, 5, 3).transform;
        crane.right = Obj("Crane right", rig, 7, 3).transform;
        crane.moveDuration = 1;
        GameObject bombObj = GuliverBox("Bomb", two, 7, -2.5f, 0.5f, 0.5f, true);
        BombDestroyCounter bomb = bombObj.AddComponent<BombDestroyCounter>();
        bomb.rb = bombObj.AddComponent<Rigidbody2D>();
        bomb.rb.gravityScale = 0;
        bomb.explodeFx = blast;
        bomb.Crane = crane;
        bomb.Bomb_timer = 2;
        bomb.bombRadius = 1.5f;
        GameObject timer = Obj("Timer", bombObj, 0, 0.6f);
        for (int i = 0; i <= 2; i++)
            Sprite(i.ToString(), timer);
        bomb.BombNumber = timer.AddComponent<ObjectSequence>();
        timer.SetActive(false);
        crane.Bombs = new[] { bomb };
        two.Cranes = new[] { crane };
        GuliverButton(two, 1, crane);

        game.Levels = new[] { one, two };
    }

    /// <summary>An inactive level at the origin: ground, side walls, Gulliver on the left and the
    /// Exit on the right.</summary>
    static LevelActionActivity GuliverLevel(string name, FollowerCam follower, ParticleSystemCleaner zap, Transform[] arrows) {
        GameObject root = Obj(name);
        root.SetActive(false);
        LevelActionActivity level = root.AddComponent<LevelActionActivity>();
        level.cam = follower;
        level.Cranes = new CraneTransformActivity[0];
        GuliverBox("Ground", level, 0, -3.5f, 20, 1, false);
        GuliverBox("Left wall", level, -9.5f, 0, 1, 10, false);
        GuliverBox("Right wall", level, 9.5f, 0, 1, 10, false);
        GuliverBox("Exit", level, 8, -2, 1, 2, true).tag = "exit";
        GameObject man = GuliverBox("Gulliver", level, -7, -2, 1, 2, false);
        man.tag = "Player";
        man.AddComponent<Rigidbody2D>();
        man.AddComponent<Animator>();
        level.guliver = man.AddComponent<GuliverController>();
        level.guliver.moveSpeed = 5;
        level.guliver.minY = -10;
        level.guliver.electrocutionFX = zap;
        level.guliver.canMove = true;
        level.guliver.LeftArrow = arrows[0];
        level.guliver.RightArrow = arrows[1];
        return level;
    }

    static GameObject GuliverBox(string name, Component parent, float x, float y, float w, float h, bool trigger) {
        return GuliverBox(name, parent.gameObject, x, y, w, h, trigger);
    }

    static GameObject GuliverBox(string name, GameObject parent, float x, float y, float w, float h, bool trigger) {
        GameObject go = Sprite(name, parent, x, y);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A pressure button on the ground: [up] or [down].</summary>
    static void GuliverButton(LevelActionActivity level, float x, TargetActivable target) {
        GameObject button = GuliverBox("Button", level, x, -2.8f, 1, 0.4f, true);
        Sprite("up", button);
        Sprite("down", button);
        button.AddComponent<ObjectSequence>();
        button.AddComponent<ButtonActionController>().ActivableTargets = new List<TargetActivable> { target };
    }

    /// <summary>A teleport door on the ground and its button above it (hidden until Gulliver
    /// stands in the door).</summary>
    static TeleportDoor GuliverTeleport(LevelActionActivity level, string name, float x) {
        GameObject door = GuliverBox("Door" + name, level, x, -2, 1, 2, true);
        door.tag = "teleport";
        TeleportDoor teleport = door.AddComponent<TeleportDoor>();
        teleport.tpButton = GuliverBox("Teleport" + name, level, x, 0.5f, 1, 1, false);
        return teleport;
    }
}
