using EduUtils.Common;
using EduUtils.GameUtil;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Coin dragger: a 6x6 grid (row 0 on top, 1.8 units a cell). Drag the blocks along their axis
    /// (`drag NAME DX DY`) until the coin's column is free, then the coin up into the Exit cell; level
    /// after level. Reload rebuilds the level.
    /// </summary>
    public static void CoinDragerGame() {
        MainCamera().gameObject.AddComponent<EDUCam>();

        CoinDragerGame game = Obj("Game").AddComponent<CoinDragerGame>();
        game.GoodFX = Clip("good");
        game.ReloadButton = Button("Reload", null, 7.5f, 4.5f);
        game.Levels = new CoinDraggerLevel[] {
            CoinDragerLevel("Level1",
                "..E...",
                ".h-...",
                "......",
                "..C...",
                "..|...",
                "......"),
            CoinDragerLevel("Level2",
                "...E..",
                ".vH--.",
                ".|.C..",
                "...|..",
                "......",
                "......"),
            CoinDragerLevel("Level3",
                "E.....",
                "......",
                "C.....",
                "|.....",
                "......",
                "......"),
        };
    }

    /// <summary>
    /// An inactive level template from a map, one string a row: C coin, v/V vertical 2/3, h/H
    /// horizontal 2/3 (at the shape's top or left cell; | and - mark the cells it also covers), E
    /// the exit cell.
    /// </summary>
    static CoinDraggerLevel CoinDragerLevel(string name, params string[] map) {
        GameObject root = Obj(name);
        root.SetActive(false);
        CoinDraggerLevel level = root.AddComponent<CoinDraggerLevel>();
        GameObject grid = Obj("Grid", root);
        level.grid = grid.AddComponent<CoinDraggerGrid>();
        for (int r = 0; r < 6; r++) {
            GameObject row = Obj("Row" + r, grid);
            for (int c = 0; c < 6; c++) {
                char k = map[r][c];
                GameObject cellObj = Sprite(k == 'E' ? "Exit" : "Cell_" + r + "_" + c, row, -4.5f + 1.8f * c, 4.5f - 1.8f * r);
                CoinDraggerCell cell = cellObj.AddComponent<CoinDraggerCell>();
                cell.gridPosition = new GridPoint(r, c);
                cell.isExitCell = k == 'E';
                CoinDraggerShape.ShapeType type = CoinDragerShapeType(k);
                if (type == CoinDraggerShape.ShapeType.NONE)
                    continue;
                // A shape hangs from its cell's top-left corner; its collider covers its cells.
                bool vertical = k == 'C' || k == 'v' || k == 'V';
                float length = k == 'V' || k == 'H' ? 5.2f : 3.4f;
                string shapeName = type == CoinDraggerShape.ShapeType.COIN ? "Coin" : (vertical ? "Vertical" : "Horizontal") + (length > 4 ? "3" : "2");
                GameObject shapeObj = Sprite(shapeName, cellObj, -0.9f, 0.9f);
                BoxCollider2D box = shapeObj.AddComponent<BoxCollider2D>();
                box.size = vertical ? new Vector2(1.6f, length) : new Vector2(length, 1.6f);
                box.offset = vertical ? new Vector2(0.9f, -(length + 0.2f) / 2) : new Vector2((length + 0.2f) / 2, -0.9f);
                CoinDraggerShape shape = shapeObj.AddComponent<CoinDraggerShape>();
                shape.shapeType = type;
                shape.gridPosition = new GridPoint(r, c);
                cell.shapeType = type;
                cell.currentShape = shape;
            }
        }
        return level;
    }

    static CoinDraggerShape.ShapeType CoinDragerShapeType(char k) {
        switch (k) {
            case 'C': return CoinDraggerShape.ShapeType.COIN;
            case 'v': return CoinDraggerShape.ShapeType.VERTICAL2;
            case 'V': return CoinDraggerShape.ShapeType.VERTICAL3;
            case 'h': return CoinDraggerShape.ShapeType.HORIZONTAL2;
            case 'H': return CoinDraggerShape.ShapeType.HORIZONTAL3;
            default: return CoinDraggerShape.ShapeType.NONE;
        }
    }
}
