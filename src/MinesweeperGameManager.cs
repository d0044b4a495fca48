/*
 * Drives a timed minesweeper round. Start gives each active grid cell its neighbours and a click
 * listener, lets MinesweeperBoard place bombs and numbers, and counts the safe cells left to
 * uncover. A bar sprite shrinks from its starting width to zero over time seconds, and reaching
 * zero reveals the bombs and loses the game. Each safe click uncovers the cell, flood-fills from
 * empty cells and restarts the bar, so the time limit applies per move. The game is won when
 * cellWasReveal reaches cellToClick and lost on a bomb click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;

public class MinesweeperGameManager : MainGameScript
{
    public AudioClip endGameGoodFX;
    public AudioClip hotFX;
    public AudioClip clickFX;


    public SpriteRenderer barRenderer;
    public GridRep boardGrid;
    public MinesweeperBoard boardManager;
    public int bombNumbers;
    public float time;

    /// <summary>
    /// cellToClick is the number of safe cells, so 40 active cells with 8 bombs give 32;
    /// cellWasReveal counts uncovered safe cells, each one once.
    /// </summary>
    [ReadOnly] public int cellToClick;
    [ReadOnly] public int cellWasReveal;

    bool canClick;
    float barMax;

    SoundManager sManager;
    SoundClip endGameGoodFXClip, hotFXClip, clickFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        endGameGoodFXClip = sManager.addSound(endGameGoodFX, "SFX");
        hotFXClip = sManager.addSound(hotFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");


        // The starting width is kept so ResetBar can restore it before each new countdown.
        barMax = barRenderer.size.x;

        // Neighbour lists must exist for every active cell before PutBombs runs, because PutBombs
        // reads them.
        for (int i = 0; i < boardGrid.rows; i++)
        {
            for (int j = 0; j < boardGrid.cols; j++)
            {
                GameObject cell = boardGrid.grid[i].elements[j];
                if (cell.activeInHierarchy)
                {
                    cell.GetComponent<MinesweeperCell>().SetNeighbors();
                    cell.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => doCellClick(target, type);
                    cellToClick++;
                }
            }
        }
        boardManager.PutBombs(bombNumbers);
        boardManager.PutNumber();
        cellToClick -= bombNumbers;
        canClick = true;

        DOTween.To(() => getBarWidth(), (val) => setBarWidth(val), 0, time).SetId("bar").SetEase(Ease.Linear).OnComplete(() =>
        {
            RevealBomb();
        });
    }

    /// <summary>
    /// Stops the countdown, blocks clicks while this one is handled, and removes the cell's
    /// listener so it cannot be counted twice. Number cells uncovered earlier by a flood have also
    /// lost their listener, so the increment below runs once per cell. A bomb ends the game;
    /// otherwise, unless the game is won, clicks are re-enabled and a fresh full-length countdown
    /// starts.
    /// </summary>
    void doCellClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (DOTween.IsTweening("bar"))
            {
                DOTween.Kill("bar");
            }
            canClick = false;
            Destroy(target.GetComponent<MouseEventSystem>());

            MinesweeperCell cell = target.GetComponent<MinesweeperCell>();
            target.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
            if (cell.isEmpty)
            {
                CellReveal(target);
            }
            if (cell.isNumber)
            {
                cell.isReveal = true;
                cellWasReveal++;
            }
            if (cell.isBomb)
            {
                RevealBomb();
            }
            else
            {
                if (EndGameGood())
                {
                    return;
                }

                sManager.Play(clickFXClip);
                canClick = true;
                ResetBar();

                DOTween.To(() => getBarWidth(), (val) => setBarWidth(val), 0, time).SetId("bar").SetEase(Ease.Linear).OnComplete(() =>
                {
                    RevealBomb();
                });
            }
        }
    }

    bool EndGameGood()
    {
        bool result = false;
        if (cellToClick == cellWasReveal)
        {
            result = true;
            Debug.Log("End Game Good");

            sManager.Play(endGameGoodFXClip);
            die(1);

        }

        return result;
    }

    void ResetBar()
    {
        barRenderer.size = new Vector2(barMax, barRenderer.size.y);
    }
    /// <summary>
    /// Recursive flood fill. The cell is marked revealed before its neighbours are visited, so the
    /// recursion stops at cells already seen. Bomb neighbours are neither empty nor numbers and are
    /// skipped, and each bomb is surrounded by number cells, so the fill stops at numbers without
    /// uncovering bombs.
    /// </summary>
    void CellReveal(GameObject cell)
    {
        MinesweeperCell mc = cell.GetComponent<MinesweeperCell>();
        if (!mc.isReveal)
        {
            cellWasReveal++;
        }
        mc.isReveal = true;
        for (int i = 0; i < mc.neighborsCell.Count; i++)
        {
            MinesweeperCell neigh = mc.neighborsCell[i].GetComponent<MinesweeperCell>();
            if (neigh.isEmpty || neigh.isNumber)
            {
                mc.neighborsCell[i].GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                if (neigh.isNumber && !neigh.isReveal)
                {
                    Destroy(mc.neighborsCell[i].GetComponent<MouseEventSystem>());
                    neigh.isReveal = true;
                    cellWasReveal++;
                }
                if (neigh.isEmpty && !neigh.isReveal)
                {
                    Destroy(mc.neighborsCell[i].GetComponent<MouseEventSystem>());
                    CellReveal(mc.neighborsCell[i]);
                }
            }
        }
    }

    /// <summary>
    /// Handles both a bomb click and a timeout. Each bomb cell's sequence and its current child's
    /// sequence are switched to index 1. The next sequence down is switched by hotAwake after the
    /// sound's length plus one second, the same delay after which WaitToEndGameBad calls die(0).
    /// </summary>
    void RevealBomb()
    {
        canClick = false;
        if (DOTween.IsTweening("bar"))
        {
            DOTween.Kill("bar");
        }

        for (int i = 0; i < boardManager.bombsCell.Count; i++)
        {
            ObjectSequence os = boardManager.bombsCell[i].GetComponent<ObjectSequence>();
            os.setCurrentChildIndex(1);
            ObjectSequence os1 = os.CurrentChild.GetComponent<ObjectSequence>();
            os1.setCurrentChildIndex(1);
            ObjectSequence os2 = os1.CurrentChild.GetComponent<ObjectSequence>();

            StartCoroutine(hotAwake(os2));
        }

        sManager.Play(hotFXClip);
        StartCoroutine(WaitToEndGameBad());
    }

    IEnumerator hotAwake(ObjectSequence hot)
    {
        yield return new WaitForSeconds(hotFXClip.Length);
        yield return new WaitForSeconds(1f);
        hot.setCurrentChildIndex(1);
    }

    IEnumerator WaitToEndGameBad()
    {
        yield return new WaitForSeconds(hotFXClip.Length);
        yield return new WaitForSeconds(1f);

        EndGameBad();
    }

    void EndGameBad()
    {
        Debug.Log("End Game Bad");

        die(0);
    }

    /// <summary>
    /// getBarWidth and setBarWidth act as the getter and setter for the DOTween countdown, which
    /// tweens the sprite's x size while keeping its height.
    /// </summary>
    float getBarWidth()
    {
        return barRenderer.size.x;
    }

    void setBarWidth(float v)
    {
        barRenderer.size = new Vector2(v, barRenderer.size.y);
    }
}
