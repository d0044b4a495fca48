using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Hex puzzle: drag each coloured part from the tray (`drag Red1 DX DY`, by the shape named 1,
    /// which is the part's pivot) so that its hexes sit on Free cells of the board; a bad drop goes
    /// back to the tray. The level is done when every part but the decoy is placed; level after level.
    /// </summary>
    public static void HexPuzzleMain() {
        MainCamera().gameObject.AddComponent<EDUCam>();
        GameObject templates = Templates();
        GameObject stars = Effect("Stars", templates, 1);

        const float dy = 1.386f; // rows of pointy-top hexes 1.6 apart
        HexPuzzleMain game = Obj("Game").AddComponent<HexPuzzleMain>();
        game.GoodFX = Clip("good");
        game.dropFX = Clip("drop");
        game.ReloadButton = Button("Reload", null, 7, 4).transform;
        game.StarsFX = stars.AddComponent<ParticleSystemCleaner>();
        // Cells are (x, y, blocked); a part is its pivot and its hexes' offsets from it.
        game.Levels = new LevelHexManager[] {
            HexLevel("Level1", new[] { new Vector3(-3.8f, dy / 2), new Vector3(-2.2f, dy / 2), new Vector3(-3, -dy / 2), new Vector3(-1.4f, -dy / 2) },
                HexPart("Red", 3, 2, false, Vector2.zero, new Vector2(1.6f, 0)),
                HexPart("Blue", 3, -1, false, Vector2.zero, new Vector2(1.6f, 0))),
            HexLevel("Level2", new[] { new Vector3(-3.8f, dy), new Vector3(-2.2f, dy), new Vector3(-4.6f, 0), new Vector3(-3, 0, 1),
                    new Vector3(-1.4f, 0), new Vector3(-3.8f, -dy), new Vector3(-2.2f, -dy) },
                HexPart("Red", 3, 2.5f, false, Vector2.zero, new Vector2(1.6f, 0)),
                HexPart("Blue", 3, 0, false, Vector2.zero, new Vector2(-0.8f, -dy)),
                HexPart("Green", 3, -2.5f, false, Vector2.zero, new Vector2(-0.8f, dy)),
                HexPart("Yellow", 6, 0, true, Vector2.zero, new Vector2(1.6f, 0), new Vector2(3.2f, 0))),
        };
    }

    /// <summary>An inactive level template: the board's cells (z = 1 for a blocked cell) and the parts.</summary>
    static LevelHexManager HexLevel(string name, Vector3[] cells, params GameObject[] parts) {
        GameObject root = Obj(name);
        root.SetActive(false);
        GameObject board = Obj("Board", root);
        ObjectSequence[] all = new ObjectSequence[cells.Length];
        string[] looks = { "Free", "Blocked", "Highlight", "Spare3", "Spare4", "Spare5", "Spare6", "Spare7", "Solved" };
        for (int i = 0; i < cells.Length; i++) {
            GameObject cell = Obj("Cell" + (i + 1), board, cells[i].x, cells[i].y);
            foreach (string look in looks)
                Sprite(look, cell);
            cell.AddComponent<CellState>();
            all[i] = cell.AddComponent<ObjectSequence>();
            all[i].currentIndex = cells[i].z > 0 ? 1 : 0;
        }
        LevelHexManager level = root.AddComponent<LevelHexManager>();
        level.AllCells = all;
        level.LevelParts = new PartDragger[parts.Length];
        for (int i = 0; i < parts.Length; i++) {
            parts[i].transform.SetParent(root.transform, false);
            level.LevelParts[i] = parts[i].GetComponent<PartDragger>();
            level.LevelParts[i].AllCells = all;
        }
        return level;
    }

    /// <summary>A part in the tray at scale 0.8: its hexes are named colour1, colour2...</summary>
    static GameObject HexPart(string colour, float x, float y, bool decoy, params Vector2[] hexes) {
        GameObject part = Obj(colour, (Transform)null, x, y);
        part.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        part.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        PartDragger dragger = part.AddComponent<PartDragger>();
        dragger.Distance = 10;
        dragger.notUsed = decoy;
        dragger.goodCells = new List<ObjectSequence>();
        dragger.AllShapes = new PolygonCollider2D[hexes.Length];
        Vector2[] outline = new Vector2[6];
        for (int k = 0; k < 6; k++)
            outline[k] = new Vector2(0.9f * Mathf.Cos((30 + 60 * k) * Mathf.Deg2Rad), 0.9f * Mathf.Sin((30 + 60 * k) * Mathf.Deg2Rad));
        for (int i = 0; i < hexes.Length; i++) {
            GameObject shape = Obj(colour + (i + 1), part, hexes[i].x, hexes[i].y);
            Sprite(colour + "Hex", shape);
            shape.AddComponent<ObjectSequence>();
            dragger.AllShapes[i] = shape.AddComponent<PolygonCollider2D>();
            dragger.AllShapes[i].points = outline;
        }
        return part;
    }
}
