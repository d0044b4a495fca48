/*
 * Level root that passes its grid's events upward and recomputes cell occupancy every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.GameUtil;
public class CoinDraggerLevel : MonoBehaviour
{
    public CoinDraggerGrid grid;
    public event UnityAction LoadNextLevel;
    public event UnityAction StopDrag;
    void Start()
    {
        grid.LoadNextLevel += Grid_LoadNextLevel;
        grid.StopDragAction += Grid_StopDragAction;
    }

    private void Grid_StopDragAction()
    {
        if (StopDrag!=null)
        {
            StopDrag();
        }
    }

    private void Grid_LoadNextLevel()
    {
        if (LoadNextLevel!=null)
        {
            LoadNextLevel();
        }
    }


    private void Update()
    {
        // All flags are cleared in a separate pass first, so a cell marked by one shape is not
        // reset while a later cell is visited.
        foreach(CoinDraggerCell cell in grid)
        {
            cell.isOccupied = false;
        }

        foreach (CoinDraggerCell cell in grid)
        {
            if (cell.currentShape!=null)
            {
                cell.isOccupied = true;
                // A VERTICAL3 anchored at (2,1) marks (2,1), (3,1) and (4,1); offsets whose lookup
                // returns null are skipped.
                foreach (GridPoint addOn in cell.currentShape.occupiedCells)
                {
                    if (grid.getChild(cell.gridPosition+addOn)!=null)
                    {
                        grid.getChild(cell.gridPosition + addOn).isOccupied = true;
                    }
                }
            }
            
        }
    }
}
