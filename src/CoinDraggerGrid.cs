/*
 * Grid of CoinDraggerCell reached through a static Instance that shapes use to look up cells and
 * report results. Next and StopDrag raise events that CoinDraggerLevel passes on to the game;
 * StopDrag also freezes every shape on the board. Update re-claims Instance when it is null. This
 * covers a destroyed grid's OnDestroy clearing it after a newer grid's Awake set it.
 */
using UnityEngine;
using EduUtils.GameUtil;
using UnityEngine.Events;
public class CoinDraggerGrid : GridRepGenereic<CoinDraggerCell,CoinDragerArray>
{
    public static CoinDraggerGrid Instance;
    public event UnityAction LoadNextLevel;
    public event UnityAction StopDragAction;
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void Next()
    {
        Debug.Log("END LEVEL GOOD!");
        if (LoadNextLevel!=null)
            LoadNextLevel();
    }

    public void StopDrag()
    {
        if (StopDragAction!=null)
        {
            StopDragAction();
        }
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                if (grid[i][j].transform.childCount!=0)
                {
                    // Any child under a cell is assumed to carry a CoinDraggerShape.
                    grid[i][j].GetComponentInChildren<CoinDraggerShape>().canDrag = false;
                }
            }
        }
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            if (Instance==null)
            {
                Instance = this;
            }
        }
    }

}
