/*
 * Door that opens when activated. Once activation ends, it counts its screen number down one step
 * every decreaseNumberRate seconds and closes when the number reaches zero. Activating again
 * restores the starting number and pauses the countdown.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class DoorController : TargetActivable
{
    public Transform Door;
    public ObjectSequence ScreenNumber;
    public int DoorNumberChildIndex;
    public float decreaseNumberRate;

    private int startNumberIndex;

    public bool _isOpen;
    public bool WillBeTriggerWhenOpen = true;
    private float lastTickTime;
    private bool activate;

    private void Start()
    {
        // The Inspector value of DoorNumberChildIndex is kept as the number each countdown
        // restarts from.
        startNumberIndex = DoorNumberChildIndex;
    }

    public override void Activate()
    {
        if (!_isOpen)
        {
            OpenDor();
        }

        activate = true;
        DoorNumberChildIndex = startNumberIndex;
        ScreenNumber.setCurrentChildIndex(DoorNumberChildIndex);
    }

    private void OpenDor()
    {
        if (WillBeTriggerWhenOpen)
        {
            Door.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        // _isOpen turns true only after the rise ends, so Update does not tick while the door is
        // opening.
        Door.DOLocalMoveY(2, 0.5f).SetEase(Ease.Linear).OnComplete(() => { _isOpen = true; });
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isOpen)
            return;

        // Example: start index 3, rate 1, released at time 10: shows 2 at 11, 1 at 12, 0 at 13,
        // then closes.
        if (!activate && lastTickTime + decreaseNumberRate <= Time.time)
        {
            lastTickTime = Time.time;
            DoorNumberChildIndex--;
            DoorNumberChildIndex = DoorNumberChildIndex >= 0 ? DoorNumberChildIndex : 0;
                ScreenNumber.setCurrentChildIndex(DoorNumberChildIndex);
            if (ScreenNumber.CurrentChildIndex <= 0)
            {
                // Cleared before the closing tween so Update stops ticking while the door moves
                // down.
                _isOpen = false;
                CloseDor();
                DoorNumberChildIndex = startNumberIndex;
            }
        }
    }

    
    private void CloseDor()
    {
        Door.DOLocalMoveY(-2.407f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (WillBeTriggerWhenOpen)
            {
                Door.GetComponent<BoxCollider2D>().isTrigger = false;
            }

            _isOpen = false;
        });
    }

    public override void Deactivate()
    {
        // Restarting the tick clock here gives a full interval before the first decrement after
        // release.
        lastTickTime = Time.time;
        activate = false;
    }
}
