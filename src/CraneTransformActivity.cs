/*
 * Crane that descends when activated, grabs the first collider entering its trigger, lifts it,
 * carries it to the left marker, drops it and returns right. Dropping sets the carried body's
 * gravity to 1, which arms the bomb fuse. caught blocks further descents until a bomb explosion
 * clears it, and done limits it to one grab per trip. Kill events from every bomb in Bombs are
 * forwarded as OnPlayerKillEvent(true).
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

public class CraneTransformActivity : TargetActivable
{
    public BombDestroyCounter[] Bombs;
    public Transform left;
    public Transform right;
    public Transform[] CraneHands;
    public Transform point;

    public float moveDuration;

    [ReadOnly] public bool caught;

    private Collider2D bomb;

    private bool activate;
    private bool done;

    public event UnityAction<bool> OnPlayerKillEvent;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(right.position.x, transform.position.y);
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += BombEnterEvent;
        foreach (var bomb in Bombs)
        {
            bomb.OnKillEvent += PlayerKill;
        }
    }

    private void PlayerKill()
    {
        if (OnPlayerKillEvent != null)
            OnPlayerKillEvent(true);
    }

    // Update is called once per frame
    void Update()
    {
        // While activate stays on and caught is clear, this restarts the descent and sets caught;
        // after a bomb explodes and clears caught, the crane goes down again.
        if (!caught && activate)
        {
            Activate();
            caught = true;
        }
    }

    private void BombEnterEvent(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (done)
            return;
        done = true;
        // Stops the descent where contact happened, so the climb in MoveBack starts from that
        // height.
        transform.DOKill();
        bomb = other;

        for (int i = 0; i < CraneHands.Length; i++)
        {
            // The first hand turns to 0 and every other hand to 180 degrees around Y, closing them
            // on the load.
            CraneHands[i].DOLocalRotate(new Vector3(0, i == 0 ? 0 : 180, 0), 0.1f).SetEase(Ease.Linear);
        }

        bomb.transform.SetParent(point);
        bomb.transform.localPosition = Vector3.zero;
        Invoke("MoveBack", 0.2f);
    }

    public override void Activate()
    {
        if (caught)
            return;
        activate = true;
        transform.DOLocalMoveY(-5, 1.5f).SetEase(Ease.Linear);
    }

    private void MoveBack()
    {
        transform.DOLocalMoveY(3.323603f, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            transform.DOMoveX(left.position.x, moveDuration).SetEase(Ease.Linear).OnComplete(DoCaughtAction);
        });
    }

    private void DoCaughtAction()
    {
        done = false;
        for (int i = 0; i < CraneHands.Length; i++)
        {
            CraneHands[i].DOLocalRotate(new Vector3(0, i == 0 ? 0 : 180, -30), 0.1f).SetEase(Ease.Linear);
            // The carried body is released while the second hand is handled, so CraneHands needs
            // at least two entries for the drop to happen.
            if (i == 1)
            {
                bomb.transform.SetParent(null);
                bomb.isTrigger = false;
                bomb.GetComponent<Rigidbody2D>().gravityScale = 1;
            }
        }

        transform.DOMoveX(right.position.x, moveDuration).SetDelay(0.1f).SetEase(Ease.Linear);
    }

    public override void Deactivate()
    {
        // Only clears the flag; a descent already under way keeps moving.
        activate = false;
    }
}
