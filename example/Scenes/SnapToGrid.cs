using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Unblock: a 6x6 grid (row 0 on top, 1.8 units a cell) in a frame. Drag the blocks along their
    /// axis (`drag NAME DX DY`; blocks stop at each other and at the frame, and snap to the cells on
    /// release) until the Coin can go up onto the Exit cell; level after level. Reload restarts the
    /// level.
    /// </summary>
    public static void SnapToGrid() {
        MainCamera().gameObject.AddComponent<EDUCam>();

        GameObject frame = Obj("Frame");
        SnapToGridWall(frame, "Top", 0, 6, 13, 1.2f);
        SnapToGridWall(frame, "Bottom", 0, -6, 13, 1.2f);
        SnapToGridWall(frame, "Left", -6, 0, 1.2f, 13);
        SnapToGridWall(frame, "Right", 6, 0, 1.2f, 13);

        SnapToGrid game = Obj("Game").AddComponent<SnapToGrid>();
        game.ReloadButton = Button("Reload", null, 8, 4.5f).transform;
        game.Levels = new LevelGrid[] {
            SnapToGridLevel("Level1",
                "..E...",
                "......",
                ".h-...",
                "..|...",
                "..C...",
                "......"),
            SnapToGridLevel("Level2",
                "..E...",
                "....|.",
                "H--.v.",
                "..|...",
                "..C...",
                "......"),
        };
    }

    static void SnapToGridWall(GameObject frame, string name, float x, float y, float w, float h) {
        Obj(name, frame, x, y).AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    /// <summary>
    /// An inactive level template from a map, one string a row: C coin, v/V vertical 2/3 (at the
    /// block's bottom cell), h/H horizontal 2/3 (at its left cell); | and - mark the other cells a
    /// block covers; E the exit cell.
    /// </summary>
    static LevelGrid SnapToGridLevel(string name, params string[] map) {
        GameObject root = Obj(name);
        root.SetActive(false);
        LevelGrid level = root.AddComponent<LevelGrid>();
        GameObject grid = Obj("Grid", root);
        level.Grid = grid.AddComponent<UnblockGrid>();
        System.Collections.Generic.List<DraggerForm> forms = new System.Collections.Generic.List<DraggerForm>();
        for (int r = 0; r < 6; r++) {
            GameObject row = Obj("Row" + r, grid);
            for (int c = 0; c < 6; c++) {
                GameObject cellObj = Sprite((map[r][c] == 'E' ? "exit_" : "cell_") + r + "_" + c, row, -4.5f + 1.8f * c, 4.5f - 1.8f * r);
                GridCell cell = cellObj.AddComponent<GridCell>();
                cell.exitCell = map[r][c] == 'E';
                cell.cellType = "hHvVC".IndexOf(map[r][c]) < 0 ? GridCell.CellType.EMPTY
                    : new[] { GridCell.CellType.HORIZONTAL_2, GridCell.CellType.HORIZONTAL_3, GridCell.CellType.VERTICAL_2,
                        GridCell.CellType.VERTICAL_3, GridCell.CellType.COIN }["hHvVC".IndexOf(map[r][c])];
                if (cell.cellType == GridCell.CellType.EMPTY)
                    continue;
                // The block: a sequence of the six forms in the enum's order; the cell shows its own.
                GameObject block = Obj("Block", cellObj);
                string[] kinds = { "Empty", "Horizontal2", "Horizontal3", "Vertical2", "Vertical3", "Coin" };
                Vector2[] sizes = { Vector2.zero, new Vector2(3.4f, 1.6f), new Vector2(5.2f, 1.6f), new Vector2(1.6f, 3.4f),
                    new Vector2(1.6f, 5.2f), new Vector2(1.6f, 3.4f) };
                for (int k = 0; k < kinds.Length; k++) {
                    GameObject form = k == 0 ? Obj(kinds[k], block) : Button(kinds[k], block, 0, 0, sizes[k].x, sizes[k].y);
                    form.SetActive(k == 0);
                }
                cell.formSequence = block.AddComponent<ObjectSequence>();
                Rigidbody2D body = block.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                DraggerForm dragger = block.AddComponent<DraggerForm>();
                dragger.Grid = level.Grid;
                dragger.horizontal = map[r][c] == 'h' || map[r][c] == 'H';
                dragger.vertical = !dragger.horizontal;
                forms.Add(dragger);
            }
        }
        level.AllForms = forms.ToArray();
        return level;
    }
}
