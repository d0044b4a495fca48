/*
 * Runs a grid word game in which a ball steps between neighbouring cells and eats characters that
 * PacmanWordArray lays out for a randomly drawn question. PutQuestion resets the board, fills it,
 * records how many good characters must be eaten and puts the ball in column 0 of a random row.
 * Each press on an adjacent cell moves the ball there and starts CheckCell. After the half-second
 * move, CheckCell counts a good character, costs a life for a bad one and calls PutQuestion once
 * the count is reached. canClick blocks presses during each move, and asked and toAsk limit the
 * number of questions.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class PacmanWordGameManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public LifeHUD lifeHUD;
    public ObjectSequence ball;  

    public ObjectSequence question;
    public GridRep board;
    [ReadOnly]
    public GameObject currentCell;

    /// <summary>
    /// Number of good characters PutWords placed; when charWasEat reaches it, for example on the
    /// fourth good cell with charToEat 4, the next question is loaded.
    /// </summary>
    [ReadOnly]
    public int charToEat;
    [ReadOnly]
    public int charWasEat;
    public int toAsk;
    [ReadOnly]
    public int asked;

    PacmanWordArray pacmanWord;

    Randomizer questionRandom;
    int questionIndex;
    bool canClick;
    /// <summary>
    /// Set by PutQuestion from the second question on; while it is set, CheckCell skips the penalty
    /// for a bad character, and CheckCell clears it at the end of every run.
    /// </summary>
    private bool loadLevel;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;



    void Start()
    {
        SoundManager.reset();
        sManager=SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        this.pacmanWord = board.GetComponent<PacmanWordArray>();
        this.questionRandom = new Randomizer(question.children, false);


        for (int row = 0; row < board.rows; row++)
        {
            for (int col = 0; col < board.cols; col++)
            {
                board.grid[row].elements[col].AddComponent<MouseEventSystem>().MouseEvent+=doCellClick;
            }
        }

        PutQuestion();
    }

    private void doCellClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESSED&&canClick)
        {
            GridPoint oldCell = board.getPositionOfDirectChild(currentCell);
            GridPoint newCell = board.getPositionOfDirectChild(target);

            // Only a neighbour of the ball's current cell is accepted; any other press is ignored
            // and input stays open.
            if (board.isNeighbor(oldCell, newCell))
            {
                canClick = false;

                ballRotation(target, oldCell);
                currentCell = target;

                ball.transform.DOMove(currentCell.transform.position, 0.5f).SetEase(Ease.Linear);

                currentCell.GetComponent<ObjectSequence>().setCurrentChildIndex(1);

                StartCoroutine(CheckCell(target));                

            }
        }
    }

    /// <summary>
    /// Faces the ball toward the move: up and down rotate it by 90 and -90 degrees, left mirrors it
    /// with scale x -1 and right restores the default. It runs before currentCell is replaced
    /// because it compares target with the old cell's neighbours.
    /// </summary>
    private void ballRotation(GameObject target,GridPoint currentCellPoint)
    {
        //Up
         if (board.getAbove(currentCellPoint) == target)
         {
            ball.transform.localScale = Vector3.one;
            ball.transform.setLocal2DRotation(90);
         }

         //Left
         if (board.getToLeft(currentCellPoint) == target)
         {
             ball.transform.localScale = new Vector3(-1, 1, 1);
            ball.transform.localRotation = Quaternion.identity;
         }

         //Right
         if (board.getToRight(currentCellPoint) == target)
         {
            ball.transform.localScale =  Vector3.one;
            ball.transform.localRotation = Quaternion.identity;
         }

        //Down
         if (board.getBelow(currentCellPoint) == target)
         {
            ball.transform.localScale =  Vector3.one;
            ball.transform.setLocal2DRotation(-90);
         }
    }
   

    IEnumerator CheckCell(GameObject target)
    {
        //Pega celula que acabou de colidir
        PacmanWordCell wordCell=target.GetComponent<PacmanWordCell>();


        ball.setCurrentChildIndex(1);

        // Matches the 0.5 s DOMove, so the cell is judged once the ball has arrived.
        yield return new WaitForSeconds(0.5f);

        canClick = true;


        //Se a celula tem comida
        if (wordCell.cellHaveChar)
        {
            // The character is consumed first, so entering this cell again only plays the click
            // sound.
            wordCell.cellHaveChar = false;

            //Se a comida da celula e boa
            if (wordCell.canBeEat)
            {
                
                sManager.Play(goodFXClip);

                //Adiciona aos chars que foram comidos
                charWasEat++;

                //Se já a quantidade necessaria
                if (charWasEat == charToEat)
                {                    
                    canClick = false;
                    // PutQuestion resets the board and sets loadLevel, which the end of this same
                    // coroutine clears again; canBeEat stays true here, so the bad branch below is
                    // skipped.
                    PutQuestion();
                }
            }  

            //Se a comida da celula e ruim
            if (wordCell.canBeEat==false)
            {

                if (!loadLevel)
                {
                    sManager.Play(badFXClip);

                    //Volta a celula para o estado normal
                    wordCell.canBeEat=true;

                    Debug.Log("Bad");
                
                    // TakeLife ends the game with die(0) when no lives remain and blocks presses
                    // again, overriding the canClick set above.
                    TakeLife();

                    //Animação da bolinha depois de apanhar mal
                    ball.setCurrentChildIndex(2);
                }

              
            }
        }
        else
        {
            sManager.Play(clickFXClip);
        }

        loadLevel = false;


        // The ball returns to child 0 at the end of every check, including right after child 2 is
        // set for a bad character.
        ball.setCurrentChildIndex(0);//volta para a animação normal
    }


    private void TakeLife()
    {
        if (lifeHUD.decreaseLifes()<=0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
            return;
        }
    }   

    private void PutQuestion()
    {
        asked++;

        if (asked>toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }        
        else
        {
            if (asked > 1)
            {
                loadLevel = true;
            }
        }

        ResetBoard();        

        questionIndex = questionRandom.getRandom(false);
        question.setCurrentChildIndex(questionIndex);

        pacmanWord.PutWords(questionIndex);

        charWasEat = 0;
        charToEat = pacmanWord.charToEat;

        PutBallAtStartPosition();

        canClick = true;
    }

    private void PutBallAtStartPosition()
    {
        // The integer Random.Range excludes its upper bound, so with 5 rows the row is 0 to 4; the
        // column is always 0.
        int row = Random.Range(0, board.rows);
        currentCell = board.grid[row].elements[0];

        ball.transform.position = currentCell.transform.position;
        currentCell.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
    }

    private void ResetBoard()
    {
        for (int row = 0; row < board.rows; row++)
        {
            for (int col = 0; col < board.cols; col++)
            {
                ObjectSequence wordCell = board.grid[row].elements[col].GetComponent<ObjectSequence>();
                wordCell.setCurrentChildIndex(0);


                PacmanWordCell pacmancell= wordCell.GetComponent<PacmanWordCell>();
                pacmancell.canBeEat = true;
                pacmancell.cellHaveChar = false;



                // Also hides the first child under each cell's current child before PutWords fills
                // the board.
                wordCell.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        ball.transform.localScale = Vector3.one;
        ball.transform.localRotation = Quaternion.identity;
    }
}
