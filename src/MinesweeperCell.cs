/*
 * Holds one grid cell's state flags and builds its neighbour list from the GridRep found on the
 * root of its hierarchy. SetNeighbors must be called before the Hex methods, because they use the
 * board it stores. It appends the cell above, the cell below and the active cells from
 * getNeighbors to neighborsCell.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;

public class MinesweeperCell : MonoBehaviour
{
    [ReadOnly] public List<GameObject> neighborsCell = new List<GameObject>();
    [ReadOnly] public bool isBomb;
    [ReadOnly] public bool isNumber;
    /// <summary>
    /// Cells start empty; MinesweeperBoard clears this flag when it turns a cell into a bomb or a
    /// number.
    /// </summary>
    [ReadOnly] public bool isEmpty = true;
    [ReadOnly] public bool isReveal;

    GridRep board;

    public void SetNeighbors()
    {
        board = transform.root.GetComponent<GridRep>();
        neighborsCell = GetNeighbors();
    }

    /// <summary>
    /// Returns null when the board reports no cell above; HexCellBelow does the same for below.
    /// </summary>
    public GameObject HexCellAbove(GameObject target)
    {
        if (board.hasAbove(target))
        {
            GridPoint gp = board.getPositionOfDirectChild(target);
            GridPoint above = board.getPositionAbove(gp);
            return board.getAbove(above);
        }
        return null;
    }

    public GameObject HexCellBelow(GameObject target)
    {
        if (board.hasBelow(target))
        {
            GridPoint gp = board.getPositionOfDirectChild(target);
            GridPoint below = board.getPositionBelow(gp);
            return board.getBelow(below);
        }
        return null;
    }

    /// <summary>
    /// Unlike above and below, only neighbours that are active in the hierarchy are kept.
    /// </summary>
    public GameObject[] HexCellDiagonals(GameObject target)
    {
        List<GameObject> cells = new List<GameObject>();
        GridPoint gp = board.getPositionOfDirectChild(target);
        GridPoint[] neighbors = board.getNeighbors(gp, true);
        for (int i = 0; i < neighbors.Length; i++)
        {
            GameObject neighborCell = board.getChild(neighbors[i]);
            if (neighborCell.activeInHierarchy)
            {
                cells.Add(neighborCell);
            }
        }
        return cells.ToArray();
    }

    /// <summary>
    /// Appends to the existing list and returns that same list, so SetNeighbors assigns the list
    /// back to itself.
    /// </summary>
    List<GameObject> GetNeighbors()
    {
        GameObject above = HexCellAbove(gameObject);
        GameObject below = HexCellBelow(gameObject);
        GameObject[] diagonal = HexCellDiagonals(gameObject);

        if (above != null)
        {
            
            neighborsCell.Add(above);
        }
        if (below != null)
        {
            neighborsCell.Add(below);
        }
        for (int i = 0; i < diagonal.Length; i++)
        {
            neighborsCell.Add(diagonal[i]);
        }

        return neighborsCell;
    }
}
