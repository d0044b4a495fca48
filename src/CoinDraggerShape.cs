/*
 * Draggable piece that slides along one GridPoint axis in whole-cell steps. Start fills
 * occupiedCells with offsets from the anchor cell: vertical shapes and the coin extend along x,
 * horizontal ones along y. Mouse down records the pointer position. While dragging, each frame
 * turns the pointer offset into a cell count, clamps it with calculateCanMove and moves the shape
 * to its new anchor cell in CoinDraggerGrid.Instance. A coin landing on an exit cell freezes all
 * shapes, slides upward and then calls the grid's Next.
 */
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.GameUtil;
[ExecuteInEditMode]
public class CoinDraggerShape : MonoBehaviour
{
    public enum ShapeType
    {
        NONE,
        VERTICAL2,
        VERTICAL3,
        HORIZONTAL2,
        HORIZONTAL3,
        COIN
    }

    [ReadOnly]
    public GridPoint[] occupiedCells;

    public ShapeType shapeType;

    private Vector3 originalMousePosition=Vector3.positiveInfinity;
    [ReadOnly]
    public bool canDrag=true;
    private bool isDragging=false;
    public GridPoint gridPosition;
    void Start()
    {
        if (shapeType==ShapeType.NONE)
        {
            // Start also runs in the editor, so NONE fails there too.
            throw new System.Exception("Invalid shape type");
        }
        switch(shapeType)
        {
            case ShapeType.VERTICAL2: occupiedCells = new GridPoint[] { new GridPoint(0, 0), new GridPoint(1, 0) };break;
            case ShapeType.VERTICAL3: occupiedCells = new GridPoint[] { new GridPoint(0, 0), new GridPoint(1, 0),new GridPoint(2, 0) }; break;
            case ShapeType.HORIZONTAL2: occupiedCells = new GridPoint[] { new GridPoint(0, 0), new GridPoint(0, 1) }; break;
            case ShapeType.HORIZONTAL3: occupiedCells = new GridPoint[] { new GridPoint(0, 0), new GridPoint(0, 1), new GridPoint(0, 2) }; break;
            case ShapeType.COIN: occupiedCells = new GridPoint[] { new GridPoint(0, 0), new GridPoint(1, 0)}; break;
        }
        // Mouse input is hooked up only in play mode, because this component also runs in the
        // editor.
        if (Application.isPlaying)
            gameObject.AddComponent<MouseEventSystem>().MouseEvent += doMouse;
    }

    private void doMouse(GameObject target, MouseEventType type)
    {
        if (type==MouseEventType.DOWN&&canDrag)
        {
            isDragging = true;
            Vector3 mp = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mp.z = 0;
            originalMousePosition = mp;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            if (!canDrag)
                return;

            // Releasing either button ends the drag and clears the reference point.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                isDragging = false;
                originalMousePosition = Vector3.positiveInfinity;
            }

            if (isDragging)
            {
                Vector3 mp = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
                mp.z = 0;
                float dif = float.NegativeInfinity;
                bool onYAxis = false;
                if (shapeType == ShapeType.HORIZONTAL2 || shapeType == ShapeType.HORIZONTAL3)
                {
                    // Horizontal dif is mp.x minus the start, positive when the pointer moves
                    // right. Vertical dif is the start minus mp.y, positive when it moves down.
                    dif = (originalMousePosition - mp).x;
                    dif *= -1;
                }
                else
                {
                    onYAxis = true;
                    dif = (originalMousePosition - mp).y;
                }


                // Rounds toward zero in steps of 1.8 units. For example, dif 4.0 gives 2.22, which
                // becomes 2 cells, and dif -2.0 gives -1.11, which becomes -1. Any move shorter
                // than 1.8 gives 0.
                int cellNumbers = (dif > 0 ? Mathf.FloorToInt(dif / 1.8f) : Mathf.CeilToInt(dif / 1.8f));
                // Vertical shapes move along GridPoint.x, matching their occupiedCells offsets.
                GridPoint addFactor = onYAxis ? new GridPoint(cellNumbers, 0) : new GridPoint(0, cellNumbers);

                // GridPoint is a class, so setCoordinate inside the call clamps addFactor in place
                // to the cells the shape can reach.
                calculateCanMove(gridPosition, addFactor);

                // After clamping, a zero offset means the shape stays put.
                if (addFactor.x != 0 || addFactor.y != 0)
                {
                    // The old cell is cleared before the anchor moves, then the shape is
                    // reparented and snapped to the new cell's shapePosition.
                    CoinDraggerGrid.Instance.getChild(gridPosition).currentShape = null;
                    gridPosition += addFactor;
                    this.transform.parent = CoinDraggerGrid.Instance.getChild(gridPosition).transform;
                    CoinDraggerGrid.Instance.getChild(gridPosition).currentShape = this;
                    this.transform.localPosition = CoinDraggerCell.shapePosition;
                
                    // Further movement is measured from the current pointer, so each step needs
                    // another full 1.8 units.
                    originalMousePosition = mp;


                    if (shapeType==ShapeType.COIN)
                    if (CoinDraggerGrid.Instance.getChild(gridPosition).isExitCell)
                        {
                            canDrag = false;
                            CoinDraggerGrid.Instance.StopDrag();
                            transform.DOMoveY(12, 1, false).SetEase(Ease.Linear).OnComplete(CoinDraggerGrid.Instance.Next);
                        }
                }
            }
        }

    }

    /// <summary>
    /// Shrinks amount toward zero, one cell per pass, until the moved shape fits. Every offset cell
    /// must stay within 0..5 on the moving axis and land on a cell no other shape covers. amount is
    /// changed in place and also returned. If amount is zero on the axis, the loop ends at once.
    /// Example: a HORIZONTAL3 anchored at y=2 asked to move 3 would reach y 5, 6 and 7, so it drops
    /// to 2 (4, 5, 6) and then to 1 (3, 4, 5).
    /// </summary>
    private GridPoint calculateCanMove(GridPoint start,GridPoint amount)
    {
        bool found = false;
        // The axis is whichever component is non-zero; with both zero the y check sees 0 and stops
        // immediately.
        bool moveOnX = amount.x != 0 ? true : false;
        while (!found)
        {
            found = true;
            if (getCoordinate(moveOnX,amount)!=0)
            {
                bool isOutside = false;
                foreach (GridPoint occCell in occupiedCells)
                {
                    if (!checkGrid(moveOnX, start + occCell, amount))
                    {
                        isOutside = true;
                    }
                }

                if (isOutside)
                {
                    setCoordinate(moveOnX, amount, getCoordinate(moveOnX, amount) < 0 ? getCoordinate(moveOnX, amount) + 1 : getCoordinate(moveOnX, amount) - 1);
                    found = false;
                }
                else
                {
                    bool isOccupyed = false;
                    foreach(GridPoint occCell in occupiedCells)
                    {
                        if (checkOccupied(start+ occCell,amount))
                        {
                            isOccupyed = true;
                        }
                    }

                    // Running into another shape also ends the drag, so the player has to press
                    // again.
                    if (isOccupyed)
                    {
                        setCoordinate(moveOnX, amount, getCoordinate(moveOnX, amount) < 0 ? getCoordinate(moveOnX, amount) + 1 : getCoordinate(moveOnX, amount) - 1);
                        found = false;
                        isDragging = false;
                    }
                }

            }
        }
        return amount;
    }

    private bool checkGrid(bool moveOnX,GridPoint start,GridPoint amount)
    {
        // Only the moving axis is checked, allowing indices 0 to 5, six cells.
        return getCoordinate(moveOnX,start+amount) < 0 ? false : (getCoordinate(moveOnX, start + amount) > 5 ? false : true);
    }



    /// <summary>
    /// A target cell counts as blocked unless the occupancy comes from this shape's own current
    /// cells, so a shape can shift into space it already fills.
    /// </summary>
    private bool checkOccupied(GridPoint start, GridPoint amount)
    {
        GridPoint point = start + amount;
        bool ocupied = CoinDraggerGrid.Instance.getChild(start + amount).isOccupied;
        if (ocupied)
        {
            foreach (GridPoint occCell in occupiedCells)
            {
                if (gridPosition + occCell == point)
                {
                    ocupied = false;
                }
            }
        }
        return ocupied;
    }

    private int getCoordinate(bool onX,GridPoint point)
    {
        return onX ? point.x : point.y;
    }

    private void setCoordinate(bool onX, GridPoint point, int value)
    {
        if (onX)
        {
            point.x = value;
        }
        else
        {
            point.y = value;
        }
    }
}
