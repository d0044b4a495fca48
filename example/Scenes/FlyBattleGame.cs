using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Fly battle: Patrocle (left) moves with Up/Down and shoots right with Space (or FireButton) when
    /// not moving; each shot costs energy (fulger pick-ups give it back). Two hits push a witch past
    /// her limit and a bone ends her (a hit while she is still being pushed back is lost: shoot about
    /// a second apart); a level's witches down, the next level. Her lasers take Life. Caught magnets
    /// fill the Magnet slots; clicking one pushes every witch by 2, past her limit.
    /// </summary>
    public static void FlyBattleGame() {
        MainCamera();
        GameObject templates = Templates();

        GameObject bullet = Sprite("Bullet", templates);
        bullet.tag = "bullet";
        FlyBattleTrigger(bullet, 0.4f);
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        FlyBattleLasts(bullet, 2);
        GameObject laser = Sprite("Laser", templates);
        laser.tag = "laser";
        FlyBattleTrigger(laser, 0.4f);
        FlyBattleLasts(laser, 3);
        ParticleSystemCleaner laserFx = laser.AddComponent<ParticleSystemCleaner>();
        GameObject bone = Sprite("Bone", templates);
        bone.tag = "bone";
        GameObject energy = Sprite("fulger", templates);
        energy.tag = "energy";
        FlyBattleTrigger(energy, 0.6f);
        GameObject magnet = Sprite("Magnet", templates);
        magnet.tag = "magnet";
        FlyBattleTrigger(magnet, 0.6f);

        GameObject dog = Sprite("Patrocle", null, -6, 0);
        FlyBattleTrigger(dog, 1);
        dog.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        PatrocleFlyController patrocle = dog.AddComponent<PatrocleFlyController>();
        patrocle.Mover = dog.AddComponent<ArrowKeyMover>();
        patrocle.Mover.horizontal = false;
        patrocle.Mover.vertical = true;
        patrocle.Mover.minY = -3.5f;
        patrocle.Mover.maxY = 3.5f;
        patrocle.Anim = dog.AddComponent<Animator>();
        patrocle.BonePrefab = bone.transform;
        patrocle.bulletPrefab = bullet.AddComponent<ParticleSystemCleaner>();
        patrocle.spawnPoint = Obj("SpawnPoint", dog, 1, 0).transform;
        patrocle.Projectile = Obj("Aim", dog, 2, 0).transform;
        patrocle.trowPoint = Obj("TrowPoint", dog, 0.5f, 0.5f).transform;
        patrocle.FireButton = Button("FireButton", null, -7, -4.5f).transform;
        patrocle.shootDelay = 0.5f;
        patrocle.bulletForce = 5; // launched with 500: 10 units a second

        EnergyElementsManager manager = Obj("Bars", (Transform)null, -4, 4.5f).AddComponent<EnergyElementsManager>();
        manager.Patrocle = patrocle;
        patrocle.manager = manager;
        manager.LifeBar = Sprite("Life", manager.gameObject, 0, 0).AddComponent<ScalingBar>();
        manager.EnergyBar = Sprite("Energy", manager.gameObject, 3, 0).AddComponent<ScalingBar>();
        manager.Magnets = new Transform[3];
        for (int i = 0; i < 3; i++) {
            manager.Magnets[i] = Button("Magnet" + (i + 1), manager.gameObject, 6 + i * 1.2f, 0).transform;
            manager.Magnets[i].gameObject.SetActive(false);
        }
        manager.lifeDecreaseIndex = 35;
        manager.energyDecreaseIndex = 20;
        manager.energyIncreaseIndex = 40;

        FlyBattleGame game = Obj("Game").AddComponent<FlyBattleGame>();
        game.Manager = manager;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ShootFX = Clip("shoot");
        game.NoAmmoFX = Clip("no ammo");
        game.Levels = new[] {
            FlyBattleLevel(templates, "Level1", patrocle, energy, magnet, laserFx, WitchGameControll.ShootType.SINGLE_SHOOT),
            FlyBattleLevel(templates, "Level2", patrocle, energy, magnet, laserFx, WitchGameControll.ShootType.THREE_DIRECTION_SHOOT),
        };
    }

    // A particle effect (the object lives that long, then its ParticleSystemCleaner destroys it).
    static void FlyBattleLasts(GameObject go, float seconds) {
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.duration = seconds;
    }

    static void FlyBattleTrigger(GameObject go, float size) {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
    }

    // A level (inactive template) with one witch that flies in from the right to one of two slots.
    static LevelBattleManager FlyBattleLevel(GameObject templates, string name, PatrocleFlyController patrocle,
            GameObject energy, GameObject magnet, ParticleSystemCleaner laser, WitchGameControll.ShootType shootType) {
        GameObject root = Obj(name, templates);
        root.SetActive(false);
        LevelBattleManager level = root.AddComponent<LevelBattleManager>();
        level.Patrocle = patrocle;
        level.WitchPositions = new[] { Obj("SlotHigh", root, 5, 2).transform, Obj("SlotLow", root, 5, -2).transform };
        level.bottom = Obj("Bottom", root, 12, -3).transform;
        level.top = Obj("Top", root, 12, 3).transform;
        level.SpawnPrefab = new[] { energy.transform, magnet.transform };
        level.magnetSpawnPercentage = 80;
        level.spawnRate = 4;
        level.spawnedPrefabSpeed = 6;

        GameObject w = Obj("Witch", root, 9, 0);
        FlyBattleTrigger(w, 1.2f);
        WitchGameControll witch = w.AddComponent<WitchGameControll>();
        GameObject look = Sprite("WitchOnBroom", w);
        look.AddComponent<Animator>();
        Sprite("LifeBar", Obj("BarFrame", look, 0, 1)).AddComponent<ScalingBar>();
        witch.children = new[] { look };
        witch.Level = level;
        witch.rb = w.AddComponent<Rigidbody2D>();
        witch.rb.gravityScale = 0;
        witch.witchBulletFX = laser;
        witch.witchHeadPosition = Obj("Head", w, 0, 0.5f).transform;
        // Each gun shoots towards its child, far to the left: straight, then up and down.
        witch.Proiectiles = new Transform[3];
        for (int i = 0; i < 3; i++) {
            witch.Proiectiles[i] = Obj("Gun" + i, w, -0.8f, 0).transform;
            Obj("Target", witch.Proiectiles[i], -20, i == 0 ? 0 : i == 1 ? 6 : -6);
        }
        witch.shootType = shootType;
        witch.shootDelay = 2;
        witch.maxBulletToShoot = 3;
        witch.bulletSpeed = 3;
        witch.constantMoveValue = 1;
        witch.magnetMoveValue = 2;
        witch.maxPositionIndex = 3;
        level.Witches = new[] { witch };
        return level;
    }
}
