/*
 * Runs a bomb's fuse and blast. The countdown starts only once the bomb's body has gravity, which
 * the crane gives it when dropping it. Each frame Bomb_timer counts down and its rounded-up value
 * is shown on BombNumber. When the fuse ends, every "trash" object inside bombRadius is destroyed,
 * any "Player" is hidden and OnKillEvent is raised. The bomb is then reset to its start position
 * and parent, and the crane's caught flag is cleared so it may fetch it again.
 */
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class BombDestroyCounter : MonoBehaviour
{
    public ParticleSystemCleaner explodeFx;
    public CraneTransformActivity Crane;
    public ObjectSequence BombNumber;
    public float Bomb_timer;
    /// <summary>
    /// Holds the configured fuse length captured in Start; Bomb_timer is the value that counts down
    /// and is restored from this after each blast.
    /// </summary>
    public float currentTime;
    public float bombRadius;
    public Rigidbody2D rb;

    private bool timerStarted = false;

    private Vector3 startPos;

    private Transform bombParent;

    public event UnityAction OnKillEvent;

    // Start is called before the first frame update

    private void Start()
    {
        currentTime = Bomb_timer;
        startPos = transform.position;
        bombParent = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
        // Gravity works as the armed flag: it stays zero until the crane releases the bomb and is
        // set back to zero on explosion, which halts the countdown.
        if (rb.gravityScale > 0)
        {
            if (!timerStarted)
            {
                BombNumber.gameObject.SetActive(true);
                timerStarted = true;
                InitTimer();
            }

            // The timer is only restored to currentTime when it reaches zero, so it keeps counting
            // each frame that gravity stays on.
            Bomb_timer -= Time.deltaTime;
            if (Bomb_timer <= 0)
            {
                Bomb_timer = currentTime;
                timerStarted = false;
                BombNumber.gameObject.SetActive(false);
                DoBombExplosion();
            }

            // Spin is capped at 5 either way so the bomb does not roll away too fast.
            if (rb.angularVelocity >= 5)
            {
                rb.angularVelocity = 5;
            }
            else if (rb.angularVelocity <= -5)
            {
                rb.angularVelocity = -5;
            }
        }

        if (BombNumber != null)
        {
            // Rounds up, so a 3-second fuse shows 3 at 2.6 s left and 2 from exactly 2.0; while
            // idle it shows the restored full count.
            UpdateNumber(Mathf.CeilToInt(Bomb_timer));
        }
    }

    private void InitTimer()
    {
        BombNumber.setCurrentChildIndex((int) Bomb_timer);
    }

    private void UpdateNumber(int index)
    {
        BombNumber.setCurrentChildIndex(index);
    }


    private void DoBombExplosion()
    {
        var cols = Physics2D.OverlapCircleAll(transform.position, bombRadius);

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].gameObject.tag == "trash")
            {
                Destroy(cols[i].gameObject);
            }

            if (cols[i].gameObject.tag == "Player")
            {
                Debug.Log("You Die!");
                cols[i].gameObject.SetActive(false);
                if (OnKillEvent != null)
                {
                    OnKillEvent();
                }
            }
        }

        Instantiate(explodeFx, transform.position, Quaternion.identity);

        // Zero gravity stops the countdown in Update, and trigger mode keeps the resting bomb from
        // colliding until the crane picks it up again.
        rb.gravityScale = 0;
        GetComponent<Collider2D>().isTrigger = true;
        rb.angularVelocity = 0;
        rb.velocity = Vector2.zero;
        transform.position = startPos;
        transform.SetParent(bombParent);
        // Lets the crane's Update start another descent if its activation is still on.
        Crane.caught = false;
    }
}
