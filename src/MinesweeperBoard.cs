/*
 * Places bombs on the cells of a GridRep board in small clusters, then marks each non-bomb
 * neighbour of a bomb with its bomb count. PutBombs keeps picking a center with GetCell, which
 * prefers active cells whose neighbours do not overlap earlier centers. SetBombs then puts bombs
 * on that center and on some shuffled neighbours until the requested total is reached. PutNumber
 * must run after PutBombs because it walks bombsCell. Both depend on each MinesweeperCell's
 * neighborsCell list already being filled.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;

public class MinesweeperBoard : MonoBehaviour
{
    public GridRep board;
    [ReadOnly] public List<GameObject> bombsCell = new List<GameObject>();

    List<GameObject> cellCenter = new List<GameObject>();
    int currentBombNumber;
    /// <summary>
    /// contain is a shared flag written by CompareNeighbors and cleared in GetCell; loop counts
    /// overlapping picks across GetCell calls.
    /// </summary>
    bool contain;
    int loop;

    int bombNumbers;

    /// <summary>
    /// Loops until enough bombs exist; an iteration that places no bomb simply repeats.
    /// </summary>
    public void PutBombs(int bombs)
    {
        bombNumbers = bombs;

        while (currentBombNumber < bombNumbers)
        {
            GameObject tempCell = GetCell();
            cellCenter.Add(tempCell);

            SetBombs(tempCell);
        }
    }

    public void PutNumber()
    {
        for (int i = 0; i < bombsCell.Count; i++)
        {
            CellAroundBomb(bombsCell[i]);
        }
    }

    /// <summary>
    /// An inactive cell is retried recursively. CompareNeighbors only ever sets contain to true, so
    /// after the loop contain is true if any earlier center shares a neighbour with the pick. An
    /// overlapping pick is retried, but once loop passes 5 an existing center is reused instead,
    /// which bounds the retries.
    /// </summary>
    GameObject GetCell()
    {
        GridPoint gp = board.getRandomPoint();
        GameObject cell = board.getChild(gp);

        if (!cell.activeInHierarchy)
        {
            cell = GetCell();
        }
        else
        {
            for (int j = 0; j < cellCenter.Count; j++)
            {
                contain = CompareNeighbors(cell, cellCenter[j]);
            }
            if (contain)
            {
                contain = false;
                if(loop > 5)
                {
                    loop = 0;
                    int j = Random.Range(0, cellCenter.Count);
                    cell = cellCenter[j];
                }
                else
                {
                    loop++;
                    cell = GetCell();
                }
            }
        }

        return cell;
    }

    /// <summary>
    /// Shuffling makes the first r neighbours a random choice. r is drawn from 0 to c - 2, with c
    /// at most 4, so a cell with six neighbours gives 0, 1 or 2, and r is then cut to the number of
    /// bombs still needed. A center that is not yet a bomb uses one of the r slots; a reused center
    /// that already holds a bomb leaves all r for its neighbours.
    /// </summary>
    void SetBombs(GameObject cell)
    {
        MinesweeperCell mineCell = cell.GetComponent<MinesweeperCell>();
        ArrayUtils.randomizeList(ref mineCell.neighborsCell);
        int c = mineCell.neighborsCell.Count >4 ? 4 : mineCell.neighborsCell.Count;
        int r = Random.Range(0, c-1);

        if(currentBombNumber + r > bombNumbers)
        {
            r = bombNumbers - currentBombNumber;
        }

        int placed = 0;
        if (!mineCell.isBomb)
        {
            placed++;
            putBomb(cell);
            bombsCell.Add(cell);
            r--;
        }
        for (int i = 0; i < r; i++)
        {
            GameObject tempCell = mineCell.neighborsCell[i];
            MinesweeperCell mc = tempCell.GetComponent<MinesweeperCell>();
            if (!mc.isBomb && CanAddMine(tempCell))
            {
                placed++;
                putBomb(tempCell);
                bombsCell.Add(tempCell);
            }
        }
        currentBombNumber += placed;
    }

    bool CompareNeighbors(GameObject cell1, GameObject cell2)
    {
        MinesweeperCell mc1 = cell1.GetComponent<MinesweeperCell>();
        MinesweeperCell mc2 = cell2.GetComponent<MinesweeperCell>();
        for (int i = 0; i < mc1.neighborsCell.Count; i++)
        {
            GameObject temp = mc1.neighborsCell[i];
            if (mc2.neighborsCell.Contains(temp))
            {
                contain = true;
            }
        }

        return contain;
    }

    /// <summary>
    /// Rejects the cell if any neighbour would then touch more bombs than its limit. count starts
    /// at 1 for this cell and adds the bombs already around that neighbour. The limit is 4 for a
    /// neighbour with more than four neighbours, and otherwise one less than its neighbour count. A
    /// neighbour with three neighbours and one bomb beside it gives count 2 against a limit of 2,
    /// so the cell still passes; a second bomb there would block it.
    /// </summary>
    bool CanAddMine(GameObject cell)
    {
        
        bool canAdd = true;
        MinesweeperCell neigh = cell.GetComponent<MinesweeperCell>();
        for (int i = 0; i < neigh.neighborsCell.Count; i++)
        {
            int count = 1;
            MinesweeperCell nbNeigh = neigh.neighborsCell[i].GetComponent<MinesweeperCell>();
            for (int j = 0; j < nbNeigh.neighborsCell.Count; j++)
            {
                if (nbNeigh.neighborsCell[j].GetComponent<MinesweeperCell>().isBomb)
                {
                    count++;
                }
            }
            int countSize = nbNeigh.neighborsCell.Count > 4 ? 4 : (nbNeigh.neighborsCell.Count-1);
            if (count > (countSize))
            {
                canAdd = false;
                return canAdd;
            }
        }

        return canAdd;
    }

    /// <summary>
    /// Selects index 1 in the sequence under child 1, the same slot that CellAroundBomb sets to 0
    /// for numbered cells.
    /// </summary>
    void putBomb(GameObject cell)
    {
        MinesweeperCell c = cell.GetComponent<MinesweeperCell>();
        c.isEmpty = false;
        c.isBomb = true;
        cell.GetComponent<ObjectSequence>().children[1].GetComponent<ObjectSequence>().setCurrentChildIndex(1);
    }

    /// <summary>
    /// A cell next to several bombs is visited once per bomb, which does no harm because CellNumber
    /// recounts all of its neighbouring bombs each time.
    /// </summary>
    void CellAroundBomb(GameObject cell)
    {
        MinesweeperCell bomb = cell.GetComponent<MinesweeperCell>();
        for (int i = 0; i < bomb.neighborsCell.Count; i++)
        {
            MinesweeperCell mc = bomb.neighborsCell[i].GetComponent<MinesweeperCell>();
            if (!mc.isBomb)
            {
                mc.isEmpty = false;
                mc.isNumber = true;
                ObjectSequence val = bomb.neighborsCell[i].GetComponent<ObjectSequence>().children[1].GetComponent<ObjectSequence>();
                val.setCurrentChildIndex(0);
                val.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(CellNumber(bomb.neighborsCell[i]));
            }
        }
    }

    int CellNumber(GameObject cell)
    {
        int bombCount = 0;
        MinesweeperCell mc = cell.GetComponent<MinesweeperCell>();
        for (int i = 0; i < mc.neighborsCell.Count; i++)
        {
            if (mc.neighborsCell[i].GetComponent<MinesweeperCell>().isBomb)
            {
                bombCount++;
            }
        }
        return bombCount;
    }
}
