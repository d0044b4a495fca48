/*
 * Lets the player drag a grid block along its one axis with the mouse and snaps it onto grid cells
 * when released. SetStartPoint reads the start cell from the parent's name and marks the cells the
 * block spans as occupied. FreezeAxis then picks the two neighbour offsets to test, using the span
 * that step computed. Between Activate and Deactivate, Update follows the mouse, highlights every
 * grid cell under the dragged collider and records which neighbours are free. Deactivate snaps the
 * block onto the covered cells; a COIN block resting on an exit cell raises LevelDoneAction, is
 * tweened away and then raises LoadNextLevelAction.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

    public class DraggerForm : Normalizer
    {
        public UnblockGrid Grid;
        public bool canDrag = false;

        /// <summary>
        /// Distance from the block to the cursor at mouse-down, so the block keeps its grab point
        /// instead of jumping its centre to the cursor.
        /// </summary>
        Vector3 offset;
        Rigidbody2D rb;
        /// <summary>
        /// Two grid offsets, relative to the first covered cell: the cell just before the block and
        /// the cell just past its far end.
        /// </summary>
        GridPoint[] ToCheckPositions;
        /// <summary>
        /// Set by Activate and cleared only when UpdatePositions finds covered cells; Update scans
        /// the grid only while it is set.
        /// </summary>
        Transform myTarget;
        BoxCollider2D myCollider;
        /// <summary>
        /// Rebuilt every frame while a target is set, in grid iteration order; UpdatePositions
        /// snaps using its first and second entries.
        /// </summary>
        public List<GridCell> overlapCells;
        public Transform formTarget;
        /// <summary>
        /// Entry i is true when the cell at ToCheckPositions[i] exists and is not occupied.
        /// </summary>
        bool[] canGo = new bool[] { true, true };

        public event UnityAction LevelDoneAction;
        public event UnityAction LoadNextLevelAction;

        void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            // SetStartPoint must run before FreezeAxis, because it sets cellNumberToCheck, which
            // FreezeAxis reads.
            SetStartPoint();
            FreezeAxis();
        }

        // Update is called once per frame
        void Update()
        {
            
            Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            mousePos.z = 0;
            // Flattens the cursor onto the block's axis: a horizontal block keeps its own y so
            // only x follows the mouse, and any other block keeps its own x.
            if (horizontal)
                mousePos.y = transform.position.y;
            else 
                mousePos.x = transform.position.x;


            if (Input.GetMouseButtonDown(0))
            {
                offset = transform.position - mousePos;
            }
            if (Input.GetMouseButton(0) && canDrag)
            {
                rb.MovePosition(mousePos + offset);
            }

            if(myTarget!=null)
            {
                overlapCells = new List<GridCell>();
               for(int i=0; i<Grid.Length; i++)
                {
                    for (int j = 0; j < Grid[i].elements.Length; j++)
                    {
                        // A cell counts as covered when its centre lies inside the dragged
                        // collider; covered cells turn gray and all others are cleared.
                        if (myCollider.OverlapPoint(Grid[i][j].transform.position))
                        {
                            Grid[i][j].GetComponent<SpriteRenderer>().color = Color.gray;
                            overlapCells.Add(Grid[i][j]);
                        }
                        else
                        {
                            Grid[i][j].GetComponent<SpriteRenderer>().color = Color.clear;
                        }
                    }
                }

                GridPoint pos = Grid.getPositionOfDirectChild(overlapCells[0]);
           
                // A fresh array starts all false, so a neighbour outside the grid (getChild
                // returns null) leaves that direction blocked.
                canGo = new bool[2];
                for (int i=0; i<ToCheckPositions.Length; i++)
                {
                    if(Grid.getChild(pos + ToCheckPositions[i])!=null)
                        canGo[i] = !Grid.getChild(pos + ToCheckPositions[i]).ocuppied;
                }

            }

        }

        void FreezeAxis()
        {
            // cellNumberToCheck 1 means a two-cell block and a far offset of 2, otherwise 3. For a
            // horizontal two-cell block whose first cell is (r, c), the tested cells are (r, c-1)
            // and (r, c+2); vertical blocks shift the first component instead.
            if (horizontal)
            {
                if (cellNumberToCheck == 1)
                {
                    ToCheckPositions = new GridPoint[] { new GridPoint(0, -1), new GridPoint(0, 2) };
                }
                else
                {
                    ToCheckPositions = new GridPoint[] { new GridPoint(0, -1), new GridPoint(0, 3) };
                }
            } 
            else
            {
                if (cellNumberToCheck == 1)
                {
                    ToCheckPositions = new GridPoint[] { new GridPoint(-1, 0), new GridPoint(2, 0) };
                }
                else
                {
                    ToCheckPositions = new GridPoint[] { new GridPoint(-1, 0), new GridPoint(3, 0) };
                }
            }
        }



        void UpdatePositions()
        {
            GridCell exitCell = null;

            if (overlapCells.Count != 0)
            {
                if (horizontal)
                {

                    // The block type is read from the GridCell on the parent, the cell the block
                    // started in.
                    GridCell mGrideCell = transform.parent.GetComponent<GridCell>();
                    if (mGrideCell.cellType == GridCell.CellType.HORIZONTAL_2)
                    {
                        // A two-cell block is centred 0.9 units right of its first covered cell; a
                        // first cell at x 1.0 puts the block at x 1.9.
                        transform.position = new Vector3(overlapCells[0].transform.position.x + 0.9f, overlapCells[0].transform.position.y);
                    }
                    if (mGrideCell.cellType == GridCell.CellType.HORIZONTAL_3)
                    {
                        // A three-cell block is centred on its second covered cell, the middle
                        // one.
                        transform.position = overlapCells[1].transform.position;
                    }
                }
                if (vertical)
                {
                    GridCell mGrideCell = transform.parent.GetComponent<GridCell>();
                    // COIN snaps like a two-cell vertical block, 0.9 units below its first covered
                    // cell.
                    if (mGrideCell.cellType == GridCell.CellType.VERTICAL_2 || mGrideCell.cellType == GridCell.CellType.COIN)
                    {
                        transform.position = new Vector3(overlapCells[0].transform.position.x, overlapCells[0].transform.position.y - 0.9f);
                    }
                    if (mGrideCell.cellType == GridCell.CellType.VERTICAL_3)
                    {
                        transform.position = overlapCells[1].transform.position;
                    }
                }

                // In this method only the COIN block ends the level, and only when one of the
                // cells it now covers is flagged exitCell.
                if (transform.parent.GetComponent<GridCell>().cellType == GridCell.CellType.COIN)
                {
                    foreach(GridCell g in overlapCells)
                    {
                        if (g.exitCell)
                        {
                            exitCell = g;
                            break;
                        }
                    }

                    if(exitCell!=null)
                    {
                        Debug.Log("Level end!");
                        if (LevelDoneAction != null)
                            LevelDoneAction();
                        // Slides the target's parent to local y 12 over one second; the next level
                        // is requested only when the tween completes.
                        myTarget.transform.parent.DOLocalMoveY(12, 1).SetEase(Ease.Linear).OnComplete(LoadNextLevel);
                    }
                }
                // Clearing the target stops Update's grid scan; it stays set when no cell was
                // covered.
                myTarget = null;
            }
        }

        void LoadNextLevel()
        {
            if (LoadNextLevelAction != null)
                LoadNextLevelAction();
        }

        /// <summary>
        /// Marks the start cell and the cells the block spans, going right or up, as occupied.
        /// EMPTY cells hold no block and are skipped.
        /// </summary>
        void BlocksTheOccupiedCells()
        {
            if (Grid[cell.x][cell.y].cellType == GridCell.CellType.EMPTY)
                return;

            // Number of cells the block covers beyond its start cell.
            cellNumberToCheck = TakesTheNumberOfOccupiedCells();
            Grid[cell.x][cell.y].ocuppied = true;

            for (int i=0; i<cellNumberToCheck; i++)
            {

                  // cell steps forward on each pass, so it ends on the last spanned cell, not the
                  // start; a HORIZONTAL_3 block starting at (2, 1) marks (2, 1) and then two
                  // further cells to the right.
                  cell = horizontal ? Grid.getPositionToRight(Grid[cell.x][cell.y]) : Grid.getPositionAbove(Grid[cell.x][cell.y]);
                  Grid[cell.x][cell.y].ocuppied = true;
            }

        }

        /// <summary>
        /// Maps the start cell's type to the cells covered past the start: 1 for two-cell blocks
        /// and COIN, 2 for three-cell blocks, 0 for any other type.
        /// </summary>
        int TakesTheNumberOfOccupiedCells()
        {
            int cellToCheck = 0;
            switch (Grid[cell.x][cell.y].cellType)
            {
                case GridCell.CellType.HORIZONTAL_2:
                case GridCell.CellType.VERTICAL_2:
                case GridCell.CellType.COIN:
                    cellToCheck = 1;
                    break;
                case GridCell.CellType.HORIZONTAL_3:
                case GridCell.CellType.VERTICAL_3:
                    cellToCheck = 2;
                    break;
                default:
                    cellToCheck = 0;
                    break;
            }

            return cellToCheck;
        }
        void SetStartPoint()
        {
            // The parent name is split on underscores and parts 1 and 2 become x and y, so a
            // parent named "cell_3_4" gives (3, 4); Convert.ToInt32 throws on a non-numeric part.
            var cellInfo = transform.parent.name.Split('_');
            int x = System.Convert.ToInt32(cellInfo[1]);
            int y = System.Convert.ToInt32(cellInfo[2]);

            cell = new GridPoint(x, y);

            BlocksTheOccupiedCells();

        }

        public override void Activate(Transform target)
        {
            myTarget = target;
            // The collider tested against cell centres belongs to the target, not to this object.
            myCollider = myTarget.GetComponent<BoxCollider2D>();
            canDrag = true;
        }

        public override void Deactivate()
        {
            // Snapping runs while myTarget is still set, because UpdatePositions tweens myTarget's
            // parent for the level exit.
            UpdatePositions();
            canDrag = false;
        }
}
