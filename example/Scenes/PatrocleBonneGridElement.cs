using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Bone grid: press a cell whose tile has a like neighbour to clear the group; the tiles slide
    /// left and new ones come in at the right. A bone that reaches column 0 is eaten by the dog;
    /// eat two to win. Cell_a_b is row a, column b (the shuffle reads that name back).
    /// </summary>
    public static void PatrocleBonneGridElement() {
        MainCamera();
        GameObject templates = Templates();

        const int size = 4;
        GameObject grid = Obj("Grid", (Transform)null, -2.5f, 3);
        CrushGrid cells = grid.AddComponent<CrushGrid>();
        for (int a = 0; a < size; a++) {
            GameObject row = Obj("Row" + a, grid);
            for (int b = 0; b < size; b++) {
                GameObject cell = Obj("Cell_" + a + "_" + b, row, b * 1.8f, -a * 1.8f);
                cell.AddComponent<CrushCell>();
                cell.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.6f);
            }
        }

        // Tile types in child order; the bone is last.
        string[] types = { "Red", "Green", "Blue" };
        GameObject tile = Obj("Tile", templates);
        Transform[] puffs = new Transform[types.Length];
        for (int i = 0; i < types.Length; i++) {
            Sprite(types[i], tile);
            puffs[i] = Sprite("Puff " + types[i], templates).transform;
        }
        Sprite("Bone", tile);

        GameObject dog = Sprite("Patrocle", null, -5, 3);
        GameObject mouth = Obj("Mouth", dog, 0.5f, 0.3f);

        PatrocleBonneGridElement game = Obj("Game").AddComponent<PatrocleBonneGridElement>();
        game.GoodFX = Clip("good");
        game.BamfFX = Clip("bamf");
        game.ToCollect = Number("Bones to eat", null, -5, -3, 1);
        game.Collected = Number("Bones eaten", null, -5, -4, 1);
        game.BonneJumpPosition = mouth.transform;
        game.patrocleEatAnim = dog.AddComponent<Animator>();
        game.bonePrefab = Sprite("Flying bone", templates).transform;
        game.SpufCellAnims = puffs;
        game.CellPrefab = tile.AddComponent<CrushCellElement>();
        game.CellGrid = cells;
        game.bonesToEat = 2;
        game.distance = 8;
        game.canClick = true;
    }
}
