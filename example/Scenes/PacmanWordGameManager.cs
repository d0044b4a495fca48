using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Pacman words: a board of 3 rows x 5 columns, one word a row (columns 2-4). Press a cell next
    /// to the ball (R2C1 = row 2, column 1) to move there; eat the letters of the word the clue
    /// shows. A letter of another word costs a life. Two clues, three lives.
    /// </summary>
    public static void PacmanWordGameManager() {
        MainCamera();
        const int rows = 3, cols = 5;
        char[] letters = "SUNBEDCATOG".ToCharArray();

        GameObject boardObj = Obj("Board", (Transform)null, -3, 1.5f);
        for (int r = 0; r < rows; r++) {
            GameObject row = Obj("Row" + (r + 1), boardObj, 0, -r * 1.5f);
            for (int c = 0; c < cols; c++)
                PacmanWordCell(row, "R" + (r + 1) + "C" + (c + 1), c * 1.5f, letters);
        }
        GridRep board = boardObj.AddComponent<GridRep>();
        PacmanWordArray words = boardObj.AddComponent<PacmanWordArray>();
        words.characters = letters;
        // The last word of each question is the one to eat.
        words.question = new Question[] {
            new Question { stringArray = new string[] { "SUN", "BED", "CAT" } },
            new Question { stringArray = new string[] { "CAT", "SUN", "DOG" } },
        };

        GameObject clue = Obj("Clue", (Transform)null, 0, 4);
        Sprite("cat", clue);
        Sprite("dog", clue);

        GameObject ball = Obj("Ball", (Transform)null, 0, 0);
        ball.transform.position = new Vector3(0, 0, -1);
        Sprite("idle", ball);
        Sprite("eating", ball);
        Sprite("hurt", ball);

        LifeHUD lives = Lives(3, null, -4, 4.5f);

        PacmanWordGameManager game = Obj("Game").AddComponent<PacmanWordGameManager>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        game.lifeHUD = lives;
        game.ball = ball.AddComponent<ObjectSequence>();
        game.question = clue.AddComponent<ObjectSequence>();
        game.board = board;
        game.toAsk = 2;
    }

    // A cell: [0] the tile, whose first child shows a letter (one child per character), [1] visited.
    static void PacmanWordCell(GameObject row, string name, float x, char[] letters) {
        GameObject cell = Button(name, row, x, 0, 1.4f, 1.4f);
        GameObject tile = Sprite("Tile", cell);
        GameObject letter = Obj("Letter", tile);
        foreach (char ch in letters)
            Sprite(ch.ToString(), letter);
        letter.AddComponent<ObjectSequence>();
        Sprite("Visited", cell);
        cell.AddComponent<ObjectSequence>();
        cell.AddComponent<PacmanWordCell>();
    }
}
