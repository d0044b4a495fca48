/*
 * Moves one frog in reply to each dog move: it may be caught, pause after a bark, stay hidden in a
 * bush, or hop to a free neighbouring cell. It reparents to the chosen cell, tweens a jump onto
 * it, and JumpDone then checks for a bush.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using EduUtils.Visual;
using EduUtils.GameUtil;

using DG.Tweening;
public class FrogGridController : ObjectSequence
{
    public PatrocleGridController Patrocle;
    public MainGrid Grid;

    [ReadOnly]
    public GridPoint cellPoint;
    public int x_pos, y_pos;

    /// <summary>
    /// Counts turns skipped since a bark; reset when the frog moves.
    /// </summary>
    int step = 0;

    CellType cell;

    /// <summary>
    /// Set by JumpDone on landing in a bush; a hidden frog stays put until the dog enters its cell.
    /// </summary>
    bool isHidden = false;

    void Start()
    {
        cellPoint = new GridPoint( x_pos, y_pos );
        transform.SetParent( Grid[cellPoint.x][cellPoint.y].transform );
        transform.localPosition = Vector3.zero;

    }

    public void FrogStartAction( GridPoint patroclePoint )
    {
        // After a bark the frog skips turns until step reaches 2, so it sits out two calls; a dog
        // on its cell bypasses this.
        if (Patrocle.barking && step < 2  && patroclePoint != cellPoint )
        {
            step++;
            return;
        }

        // The dog reaching a visible frog catches it; deactivation is what LevelGridManager counts
        // as done.
        if (patroclePoint == cellPoint && !isHidden && gameObject.activeSelf)
        {
           Debug.Log("Good!");
           gameObject.SetActive(false);
           return;
        }
        else if (patroclePoint == cellPoint && isHidden)
        {
            // A hidden frog whose bush the dog entered reveals itself and flees below.
            isHidden = false;
        }


        if ( !gameObject.activeSelf || isHidden)
        {
            return;
        }

        Patrocle.barking = false;
        step = 0;
        transform.localScale = Vector3.one;

        GridPoint[] neighBorArray = Grid.getNeighbors( cellPoint, true );

        List<float> distanceArray = new List<float>();

        List<GridPoint> validCell = new List<GridPoint>();



        for ( int i = 0; i < neighBorArray.Length; i++ )
        {
            // A neighbour is free unless it is a stone or already holds a frog as a descendant.
            CellType cellToCheck = Grid[neighBorArray[i].x][neighBorArray[i].y].GetComponent<CellType>();

            if ( cellToCheck.cellType != CellType.Type.STONE && cellToCheck.GetComponentInChildren<FrogGridController>() == null )
            {
                validCell.Add( neighBorArray[i] );
            }
        }

        for ( int i = 0; i < validCell.Count; i++ )
        {
            // Straight-line distance in grid units: dog at (3,6) and neighbour (4,0) gives
            // sqrt(1+36) ≈ 6.08, above 6, so that move is random.
            float distance = Vector3.Distance( new Vector3( patroclePoint.x, patroclePoint.y ), new Vector3( validCell[i].x, validCell[i].y ) );
            distanceArray.Add( distance );
        }

        // With no free neighbour the frog stays where it is.
        if ( validCell.Count == 0 )
            return;

        GridPoint goToCell = new GridPoint( 0, 0 );

        // The frog moves at random if the dog is far off, else to the free neighbour farthest from
        // the dog, the first one on a tie.
        if ( distanceArray.Max() > 6 )
        {
            goToCell = GetRandomNeighbor( validCell );
        }
        else
        {
            for ( int i = 0; i < distanceArray.Count; i++ )
            {
                if ( distanceArray[i] == distanceArray.Max() )
                {
                    goToCell = new GridPoint( validCell[i].x, validCell[i].y );
                    break;
                }
            }
        }

        transform.SetParent( Grid[goToCell.x][goToCell.y].transform );

        // The delta picks the facing child: y zero gives 0 when x is below 1, else 1; y at least 1
        // gives 2, otherwise 3.
        GridPoint delta = cellPoint - goToCell;

        if ( delta.y == 0 )
            setCurrentChildIndex( delta.x < 1 ? 0 : 1 );
        else
        {
            setCurrentChildIndex( delta.y >= 1 ? 2 : 3 );
        }

        cellPoint = goToCell;

        cell = Grid[cellPoint.x][cellPoint.y].GetComponent<CellType>();

        transform.DOLocalJump(Vector3.zero, 1, 1, 0.5f).SetEase(Ease.Linear).OnComplete(JumpDone);

    }



    GridPoint GetRandomNeighbor( List<GridPoint> neighBorArray )
    {
        int index = UnityEngine.Random.Range( 0, neighBorArray.Count );
        return neighBorArray[index];
    }

    void JumpDone()
    {
        if ( cell.cellType == CellType.Type.BUSH )
        {
            isHidden = true;
            cell.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex( 1 );
            transform.localScale = Vector3.zero;
        }
    }
}
