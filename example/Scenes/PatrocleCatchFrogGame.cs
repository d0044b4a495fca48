using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Catch the frogs: click a cell next to the dog (Cell_row_column; the dog starts on Cell_3_6)
    /// to jump there; landing on a frog catches it. A frog runs from the dog after each move and
    /// hides in bushes. Bark freezes the frogs for a move, Mow lets the next move enter a bush,
    /// Jump lets it reach any cell two away. Catch every frog of each level.
    /// </summary>
    public static void PatrocleCatchFrogGame() {
        MainCamera();
        GameObject templates = Templates();
        Transform frame = Sprite("Frame", templates).transform;

        GameObject stars = Effect("Stars", templates, 1);

        PatrocleCatchFrogGame game = Obj("Game").AddComponent<PatrocleCatchFrogGame>();
        game.GoodFX = Clip("good");
        game.ClickFX = Clip("click");
        game.ButtonSounds = new AudioClip[] { Clip("bark"), Clip("mow"), Clip("jump") };
        game.starsFX = stars.AddComponent<ParticleSystemCleaner>();
        // '.' grass, '#' stone, '*' bush; rows top to bottom.
        game.Levels = new LevelGridManager[] {
            PatrocleCatchFrogLevel("Level1", frame, new[] {
                ".......",
                ".......",
                ".....#.",
                "......." }, new[] { 1, 5 }),
            PatrocleCatchFrogLevel("Level2", frame, new[] {
                "*......",
                "....#..",
                ".......",
                "......." }, new[] { 2, 4 }),
            // Level 3: the frog's corner is walled in by stones; only a jump reaches it.
            PatrocleCatchFrogLevel("Level3", frame, new[] {
                ".....#.",
                ".....##",
                ".......",
                "......." }, new[] { 0, 6 }),
        };
    }

    // An inactive level: the grid, the dog on Cell_3_6, the frogs at (row, column) pairs and the buttons.
    static LevelGridManager PatrocleCatchFrogLevel(string name, Transform frame, string[] map, int[] frogs) {
        GameObject root = Obj(name);
        root.SetActive(false);
        LevelGridManager level = root.AddComponent<LevelGridManager>();

        GameObject gridObject = Obj("Grid", root, -4, 2);
        MainGrid grid = gridObject.AddComponent<MainGrid>();
        for (int r = 0; r < map.Length; r++) {
            GameObject row = Obj("Row" + r, gridObject);
            for (int c = 0; c < map[r].Length; c++) {
                GameObject cell = Button("Cell_" + r + "_" + c, row, c * 1.2f, -r * 1.2f, 1.1f, 1.1f);
                Sprite("Grass", cell);
                Sprite("Stone", cell);
                GameObject bush = Obj("Bush", cell);
                bush.AddComponent<ObjectSequence>();
                Sprite("Bush", bush);
                Sprite("Frog in bush", bush);
                CellType type = cell.AddComponent<CellType>();
                type.cellType = map[r][c] == '#' ? CellType.Type.STONE : map[r][c] == '*' ? CellType.Type.BUSH : CellType.Type.EMPTY;
                type.currentIndex = (int)type.cellType;
            }
        }

        PatrocleGridController dog = PatrocleCatchFrogFacings(Obj("Patrocle", root), true).AddComponent<PatrocleGridController>();
        dog.Grid = grid;
        level.Patrocle = dog;

        level.Frogs = new FrogGridController[frogs.Length / 2];
        for (int i = 0; i < level.Frogs.Length; i++) {
            FrogGridController frog = PatrocleCatchFrogFacings(Obj("Frog" + (i + 1), root), false).AddComponent<FrogGridController>();
            frog.Patrocle = dog;
            frog.Grid = grid;
            frog.x_pos = frogs[2 * i];
            frog.y_pos = frogs[2 * i + 1];
            level.Frogs[i] = frog;
        }

        string[] buttons = { "Bark", "Mow", "Jump" };
        level.Buttons = new GameButtonsAction[buttons.Length];
        for (int i = 0; i < buttons.Length; i++) {
            GameObject button = Button(buttons[i], root, -3 + i * 2, -3.5f, 1.5f, 1);
            Sprite("Cooldown", button, 0, -0.7f).AddComponent<ScalingBar>();
            GameButtonsAction action = button.AddComponent<GameButtonsAction>();
            action.eType = (GameButtonsAction.ClickType)i;
            action.OverFrame = frame;
            action.decreaseBarDuration = 3;
            level.Buttons[i] = action;
        }
        dog.ActionButtons = level.Buttons;
        return level;
    }

    // The four facings, in the order the code picks them; the dog's play animations.
    static GameObject PatrocleCatchFrogFacings(GameObject go, bool animated) {
        foreach (string facing in new[] { "Down", "Up", "Left", "Right" }) {
            GameObject child = Sprite(facing, go);
            if (animated)
                child.AddComponent<Animator>();
        }
        return go;
    }
}
