/*
 * Connects one level's dog, frogs and buttons: it forwards click and button events up to the game,
 * lets every frog act after each dog action, and raises LevelDoneEvent once all frogs are
 * deactivated.
 */
using UnityEngine;
using DG.Tweening;

using EduUtils.GameUtil;

public class LevelGridManager : MonoBehaviour
{

    public PatrocleGridController Patrocle;
    public FrogGridController[] Frogs;
    public GameButtonsAction[] Buttons;



    public event UnityEngine.Events.UnityAction LevelDoneEvent;
    public event UnityEngine.Events.UnityAction CellClickEvent;
    public event UnityEngine.Events.UnityAction <int>ButtonClickEventDone;

    void Start()
    {
        Patrocle.LevelDone += DoneLevel;
        Patrocle.MoveDone += Patrocle_MoveDone;
        Patrocle.Click += Patrocle_Click;
        Patrocle.ActionButton += Patrocle_ActionButton;

        foreach ( var selection in Buttons )
        {
            selection.Click += Button_Click;
        }

    }

    private void Patrocle_ActionButton(int clickType)
    {
        if (ButtonClickEventDone != null)
        {
            ButtonClickEventDone(clickType);
        }
    }

    void Button_Click()
    {
        if (CellClickEvent != null)
        {
            CellClickEvent();
        }
    }

    void Patrocle_Click()
    {
        if (CellClickEvent != null)
        {
            CellClickEvent();
        }
    }

    void Patrocle_MoveDone( GridPoint patroclePoint )
    {

        // Frogs act in array order, which matters because a frog avoids cells already holding a
        // frog.
        for ( int i = 0; i < Frogs.Length; i++ )
        {
            Frogs[i].FrogStartAction( patroclePoint );
        }
    }

    void DoneLevel()
    {
        // Runs after every dog action; MoveDone fires first, so frogs caught this turn already
        // count.
        if ( !isLevelEnd() )
            return;

        Patrocle.canClick = false;
        // Killing all tweens also stops button bars, so TweenDone never runs; hence buttons are
        // locked and frames destroyed here.
        DOTween.KillAll();
        foreach (var but in Buttons)
        {
                but.canClick = false;
            if (but.frame!=null)
            {
                Destroy(but.frame.gameObject);
            }
        }

        Debug.Log("Good...level done!");

        if ( LevelDoneEvent != null )
        {
            LevelDoneEvent();
        }
    }

    bool isLevelEnd()

    {
        for ( int i = 0; i < Frogs.Length; i++ )
        {
            // An active frog means one is still uncaught.
            if ( Frogs[i].gameObject.activeSelf )
            {
                return false;
            }
        }

        return true;
    }
}
