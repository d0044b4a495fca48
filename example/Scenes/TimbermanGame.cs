/*
 * Builds the Timberman scene: a tree holding a trunk manager fed three trunk templates, a
 * timberman with an animator, a timer bar and two tap areas, a three-life HUD and a stars effect.
 * The game object is then given the same timberman and trunk manager, plus the sounds and the
 * trunk limit.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Timberman: Left/Right arrow (or a click on Tap left / Tap right) cut the lowest trunk from that
    /// side; the side of its branch costs a life. The bar drains; cut until the last trunk.
    /// </summary>
    public static void TimbermanGame() {
        MainCamera();
        GameObject templates = Templates();

        GameObject tree = Obj("Tree", (Transform)null, 0, -3);
        TrunkManager trunks = Obj("Trunks", tree).AddComponent<TrunkManager>();
        // The three templates differ only in their direction string: empty, "LEFT" or "RIGHT".
        trunks.trunkTemplates = new Trunk[] {
            TimbermanTrunk(templates, "Trunk", ""),
            TimbermanTrunk(templates, "Trunk with left branch", "LEFT"),
            TimbermanTrunk(templates, "Trunk with right branch", "RIGHT"),
        };
        trunks.startTrunks = 6;
        trunks.height = 1.5f;

        GameObject jack = Sprite("Timberman", tree, -1.5f, 0);
        Timberman timberman = jack.AddComponent<Timberman>();
        timberman.m_animator = jack.AddComponent<Animator>();
        timberman.bar = Sprite("Timer bar", null, 0, 4.5f).AddComponent<ScalingBar>();
        timberman.decreaseBarSpeed = 10;
        timberman.increaseBarIndex = 10;
        timberman.trunkManager = trunks;
        // Each tap area is 6 wide and 10 tall, centred at x -3 and x 3, so together they span x -6
        // to 6; index 0 is left, 1 is right.
        timberman.TapTransforms = new Transform[] {
            Button("Tap left", null, -3, 0, 6, 10).transform,
            Button("Tap right", null, 3, 0, 6, 10).transform,
        };

        LifeHUD lives = Lives(3, null, -4, 4.5f);

        GameObject stars = Effect("Stars", templates, 1);

        TimbermanGame game = Obj("Game").AddComponent<TimbermanGame>();
        game.lifeHud = lives;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.CutFX = Clip("cut");
        game.starsFX = stars.AddComponent<ParticleSystemCleaner>();
        game.timberman = timberman;
        game.trunkManager = trunks;
        // Set to the same 6 as startTrunks.
        game.maxTrunks = 6;
    }

    /// <summary>
    /// Makes a sprite under the templates and gives its Trunk the given direction.
    /// </summary>
    static Trunk TimbermanTrunk(GameObject templates, string name, string direction) {
        GameObject go = Sprite(name, templates);
        Trunk trunk = go.AddComponent<Trunk>();
        trunk.direction = direction;
        return trunk;
    }
}
