using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Cat and dog battle: click "PickDog" or "PickCat", then on your turn (your Arrow shows) click
    /// once to fix the aim, and again to fix the power (the later, the stronger) and throw the cheese.
    /// Turns alternate; the side whose life bar empties first loses.
    /// </summary>
    public static void CatDogBattle() {
        MainCamera();
        GameObject templates = Templates();

        GameObject cheese = Sprite("Cheese", templates);
        cheese.AddComponent<CircleCollider2D>().radius = 0.25f;
        cheese.AddComponent<Rigidbody2D>();
        cheese.AddComponent<CheesePrefab>();

        GameObject level = Obj("Level", templates);
        level.SetActive(false);
        BattleLevelManager manager = level.AddComponent<BattleLevelManager>();
        manager.Dog = CatDogBattleSide(level, "patrocle", "dog", -6, cheese.transform);
        manager.Cat = CatDogBattleSide(level, "motan", "cat", 6, cheese.transform);
        manager.Dog.RivalHeadPosition = manager.Cat.transform.Find("Head");
        manager.Cat.RivalHeadPosition = manager.Dog.transform.Find("Head");
        // Missed throws end on the ground, 2.5 below the heads, under the characters' feet; it reaches
        // past the longest throw (full power at 45 degrees, about 44 units).
        Obj("Ground", level, 0, -4).AddComponent<BoxCollider2D>().size = new Vector2(100, 1);

        BattleCharacterSelector selector = Obj("Selector").AddComponent<BattleCharacterSelector>();
        selector.Characters = new[] {
            Button("PickDog", selector.gameObject, -2, 0, 2, 2).transform,
            Button("PickCat", selector.gameObject, 2, 0, 2, 2).transform,
        };

        CatDogBattle game = Obj("Game").AddComponent<CatDogBattle>();
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.SwishFX = Clip("swish");
        game.Levels = new[] { manager };
        game.selector = selector;
    }

    // One side at x (the dog faces right, the cat left): a trigger body, its head, the spawn point
    // and aim arrow in front of it, its life bar and its (hidden) power bar.
    static PlayerBattleActionController CatDogBattleSide(GameObject level, string name, string tag, float x, Transform cheese) {
        float front = x < 0 ? 1 : -1;
        GameObject side = Sprite(name, level, x, -2);
        side.tag = tag;
        side.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
        side.GetComponent<BoxCollider2D>().isTrigger = true;
        PlayerBattleActionController c = side.AddComponent<PlayerBattleActionController>();
        c.charAnim = side.AddComponent<Animator>();
        c.CheesePrefab = cheese;
        Obj("Head", side, 0, 1);
        c.SpawnPoint = Obj("SpawnPoint", side, 1.5f * front, 1.5f).transform;

        GameObject arrow = Sprite("Arrow", side, 1.5f * front, 1.5f);
        arrow.SetActive(false);
        c.arrow = arrow.AddComponent<ArrowMovement>();
        c.arrow.MinBottom = x < 0 ? 10 : 170;
        c.arrow.MaxTop = x < 0 ? 70 : 110;
        c.arrow.rotDuration = 1;
        c.TargetDirection = Obj("Tip", arrow, 1, 0).transform;

        c.lifeBar = Sprite("LifeBar", Obj("Life", side, 0, 3)).AddComponent<ScalingBar>();
        GameObject power = Obj("Power", side, 0, 2.4f);
        power.SetActive(false);
        c.speedBar = Sprite("PowerBar", power).AddComponent<ScalingBar>();

        c.scaleDuration = 1;
        c.lifeDecreaseIndex = 35;
        c.damage = 15;
        c.threwForce = 1000;
        c.jPower = 4;
        c.noActionDelay = 3;
        return c;
    }
}
