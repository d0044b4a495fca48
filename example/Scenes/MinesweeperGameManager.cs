using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Minesweeper on a hex board: click the covered cells; a bomb or the time bar running out
    /// loses, every safe cell revealed wins. The board is a grid with doubled rows: cell r_c is on
    /// the board when r + c is even, so its neighbours are two rows above and below and the four
    /// diagonals.
    /// </summary>
    public static void MinesweeperGameManager() {
        MainCamera();
        const int rows = 7, cols = 3;
        GameObject board = Obj("Board", (Transform)null, -1, 1.5f);
        GridRep grid = board.AddComponent<GridRep>();
        MinesweeperBoard boardManager = board.AddComponent<MinesweeperBoard>();
        boardManager.board = grid;
        for (int r = 0; r < rows; r++) {
            GameObject row = Obj("Row" + r, board);
            for (int c = 0; c < cols; c++)
                MinesweeperCell(row, r, c).SetActive((r + c) % 2 == 0);
        }

        SpriteRenderer bar = Sprite("Time bar", null, 0, 4).GetComponent<SpriteRenderer>();
        bar.size = new Vector2(4, 0.3f);

        MinesweeperGameManager game = Obj("Game").AddComponent<MinesweeperGameManager>();
        game.endGameGoodFX = Clip("good");
        game.hotFX = Clip("hot");
        game.clickFX = Clip("click");
        game.barRenderer = bar;
        game.boardGrid = grid;
        game.boardManager = boardManager;
        game.bombNumbers = 2;
        game.time = 10;
    }

    // A cell: [Covered, Content [Number [0..6], Bomb [Bomb, Lit bomb]]].
    static GameObject MinesweeperCell(GameObject row, int r, int c) {
        GameObject cell = Button("Cell_" + r + "_" + c, row, c, -r * 0.5f, 0.9f, 0.9f);
        cell.AddComponent<MinesweeperCell>();
        cell.AddComponent<ObjectSequence>();
        Sprite("Covered", cell);
        GameObject content = Obj("Content", cell);
        content.AddComponent<ObjectSequence>();
        GameObject number = Obj("Number", content);
        number.AddComponent<ObjectSequence>();
        for (int n = 0; n <= 6; n++)
            Sprite(n.ToString(), number);
        GameObject bomb = Obj("Bomb", content);
        bomb.AddComponent<ObjectSequence>();
        Sprite("Bomb", bomb);
        Sprite("Lit bomb", bomb);
        return cell;
    }
}
