/*
 * Moves the player's dog on the grid. Action buttons set a mode: bark pauses clicks for one
 * second, mow lets the next move enter a bush and clear it, jump lets the next click target any
 * cell within two steps. A valid cell click reparents the dog, tweens it there, turns it to face
 * the move and plays an animation; ActionDone then resets the modes and raises MoveDone and
 * LevelDone, which drive the frogs and the level check.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;


public class PatrocleGridController : ObjectSequence
{
    public MainGrid Grid;

    /// <summary>
    /// Tracks the dog's cell; must match the cell it is parented to in Start.
    /// </summary>
    GridPoint startPoint;

    Animator patrocleAnim;

    public GameButtonsAction[] ActionButtons;

    public bool canClick = true;

    public event UnityEngine.Events.UnityAction<GridPoint> MoveDone;
    public event UnityEngine.Events.UnityAction LevelDone;
    public event UnityEngine.Events.UnityAction Click;
    public event UnityEngine.Events.UnityAction<int> ActionButton;

    [ReadOnly]
    public bool barking = false;
    [ReadOnly]
    public bool lawnm = false;
    [ReadOnly]
    public bool jumping = false;

    void Start()
    {
        // The start cell is fixed at (3,6) for every level.
        startPoint = new GridPoint( 3, 6 );

        transform.SetParent( Grid[3][6].transform );

        foreach ( var cel in Grid )
        {
         cel.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedCell;
        }

        if ( Application.isPlaying )
        {
            transform.localPosition = Vector3.zero;
        }

        foreach ( var selection in ActionButtons )
        {
            selection.ButtonClickEvent += ButtonClickDone;
        }
    }

    private void ButtonClickDone(GameButtonsAction.ClickType type)
    {
        patrocleAnim = CurrentChild.GetComponent<Animator>();
        switch (type)
        {
            case GameButtonsAction.ClickType.BARKING:
                // Child index 1 is skipped for the bark animation.
                if (CurrentChildIndex != 1)
                {
                   DoAnim("latra");
                }
                if (ActionButton != null)
                {
                    ActionButton( (int)type );
                }
                barking = true;
                canClick = false;
                // The bark counts as a turn: after one second ActionDone raises MoveDone without
                // moving.
                StartCoroutine(EndAnim());
                break;
            case GameButtonsAction.ClickType.SHORN:
                lawnm = true;
                break;
            case GameButtonsAction.ClickType.JUMP:
                jumping = true;
                ShowValidCells();
                break;
        }
    }

    IEnumerator EndAnim()
    {
        yield return new WaitForSeconds(1);
        ActionDone(null);
    }

    void ClickedCell( GameObject target, MouseEventType type )
    {
        if ( type == MouseEventType.CLICK && canClick )
        {
            CellType targetCell = target.GetComponent<CellType>();
            GridPoint targetCellPoint = Grid.getPositionOfDirectChild( targetCell );
            GridPoint[] neighBorArray = Grid.getNeighbors( startPoint, true );

            // Any click on a cell other than the dog's raises Click, even one rejected below.
            if(targetCellPoint!= startPoint)
            {
               if (Click!=null)
               {
                  Click();
               }
            }
            if ( System.Array.IndexOf( neighBorArray, targetCellPoint ) != -1 || jumping )
            {
                // && binds tighter, so stone always blocks and bush blocks unless mowing.
                if ( targetCell.cellType == CellType.Type.STONE || targetCell.cellType == CellType.Type.BUSH && !lawnm )
                {
                    return;
                }
                // Also applies to neighbours; for a jump it is the only distance limit.
                if (!IsWithinJumpRange( startPoint, targetCellPoint ))
                {
                    return;
                }

                HideValidCells();
                canClick = false;

                // Reparenting first lets the tween end at local zero on the new cell.
                transform.parent = target.transform;

                if ( lawnm )
                {
                    if (ActionButton != null)
                    {
                        ActionButton((int)GameButtonsAction.ClickType.SHORN);
                    }

                    transform.DOLocalMove( Vector3.zero, 1).SetEase(Ease.Linear).OnComplete( () => { ActionDone( targetCell ); } );
                }
                else
                {
                   if (ActionButton != null)
                   {
                     // Every plain step, not only jump mode, reports JUMP for its sound.
                     ActionButton((int)GameButtonsAction.ClickType.JUMP);
                   }
                    transform.DOLocalJump(Vector3.zero, 1, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() => { ActionDone(targetCell); });
                }

                GridPoint delta = startPoint - targetCellPoint;

                if ( delta.y == 0 )
                    setCurrentChildIndex( delta.x < 1 ? 0 : 1 );
                else
                {
                    setCurrentChildIndex( delta.y >= 1 ? 2 : 3 );
                }

                // Updated before the tween ends; canClick stays false until ActionDone.
                startPoint = targetCellPoint;

                // Re-fetched because the facing child just changed.
                patrocleAnim = CurrentChild.GetComponent<Animator>();

                DoAnim( lawnm ? "tuns" : "jump" );


            }
        }
    }

    void ShowValidCells()
    {
        GridPoint start = startPoint;
        for ( int i = 0; i < Grid.Length; i++ )
        {
            for ( int j = 0; j < Grid[i].elements.Length; j++ )
            {

                GridPoint end = new GridPoint( i, j );

                // Dims every cell within range, including the dog's own cell and stones.
                if ( IsWithinJumpRange( start, end ) )
                {
                    Grid[i][j].GetComponent<SpriteRenderer>().DOFade( 0.5f, 0.1f );
                }
            }
        }
    }

    void HideValidCells()
    {

        for ( int i = 0; i < Grid.Length; i++ )
        {
            for ( int j = 0; j < Grid[i].elements.Length; j++ )
            {
                // Restores full opacity on all cells, whichever were dimmed.
                Grid[i][j].GetComponent<SpriteRenderer>().DOFade( 1, 0.1f );
            }
        }
    }

    bool IsWithinJumpRange( GridPoint start, GridPoint end )
    {
        int maxRadius = 2;
        GridPoint delta = start - end;
        // Both delta components must lie in -2..2: a delta of (-2,2) passes, (-3,0) fails.
        return delta.x <= maxRadius && delta.x >= -maxRadius && delta.y <= maxRadius && delta.y >= -maxRadius;
    }

    void ActionDone( CellType cell)
    {
        if ( lawnm && cell != null )
        {
            // Setting the type lets CellType.Update switch the cell's visual to empty.
            cell.cellType = CellType.Type.EMPTY;
        }

        DoAnim( "idle" );
        canClick = true;
        lawnm = false;
        jumping = false;
        // MoveDone runs before LevelDone so frogs act before the level checks for remaining ones.
        if (MoveDone!=null)
        {
           MoveDone(startPoint);
        }

        if (LevelDone!=null)
        {
            LevelDone();
        }
    }

    void DoAnim( string animName )
    {
        patrocleAnim.Play( animName );
    }
}
