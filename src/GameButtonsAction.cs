/*
 * Runs one action button with a cooldown: a click raises ButtonClickEvent and Click, marks the
 * button with an OverFrame copy and half fades it, then fills the child ScalingBar from 0 to 100
 * over decreaseBarDuration before the button accepts clicks again.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;


public class GameButtonsAction : MonoBehaviour
{

    public enum ClickType { BARKING, SHORN, JUMP };

    public event UnityEngine.Events.UnityAction<ClickType> ButtonClickEvent;
    public event UnityEngine.Events.UnityAction Click;

    ScalingBar buttonBarr;

    public Transform OverFrame;
    /// <summary>
    /// Public so the level can destroy it when tweens are killed at level end.
    /// </summary>
    [HideInInspector]
    public Transform frame;
    Transform clickTarget;

    public ClickType eType;

    public float decreaseBarDuration;

    /// <summary>
    /// Cleared on click and restored only by TweenDone, or set false by the level at its end.
    /// </summary>
    [HideInInspector]
    public bool canClick = true;

    void Start()
    {
        buttonBarr = GetComponentInChildren<ScalingBar>();

        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonActionClickEvent;
    }

    void ButtonActionClickEvent( GameObject target, MouseEventType type )
    {
        if ( type == MouseEventType.CLICK && canClick )
        {
            canClick = false;
            if (ButtonClickEvent != null)
            {
                ButtonClickEvent(eType);
            }

            if (Click != null)
            {
              Click();
            }

            clickTarget = target.transform;

            // Spawned at the clicked object's position, not parented to it.
            frame = Instantiate( OverFrame, target.transform.position, Quaternion.identity);

            clickTarget.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.2f);

            DoButtonAction( eType );
        }
    }

    void DoButtonAction( ClickType type)
    {
        switch (type)
        {
            case ClickType.BARKING:
                break;
            case ClickType.SHORN:
                break;
            case ClickType.JUMP:
                break;
        }

        DoButtonBarSCale((int)type);
    }

    void DoButtonBarSCale( int buttonIndex )
    {
        // The bar restarts from empty on every click.
        buttonBarr.precentage = 0;
        DOTween.To(getBarPrecentage, setBarPrecentage, 100, decreaseBarDuration).SetEase(Ease.Linear).OnComplete(TweenDone);
    }

    /// <summary>
    /// Undoes the click: restores full opacity, unlocks and removes the frame.
    /// </summary>
    void TweenDone()
    {
        clickTarget.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
        canClick = true;
        if (frame != null) {
            Destroy(frame.gameObject);
        }
    }

    #region Tween Getter/Setters

    float getBarPrecentage()
    {
        return buttonBarr.precentage;
    }
    void setBarPrecentage(float v)
    {
        buttonBarr.precentage = v;
    }

    #endregion
}
