/*
 * Controls the player character from on-screen arrow buttons and from the A, D and arrow keys.
 * Each move call faces the character left or right by flipping scale.x, disables the collider,
 * shows child, and runs a short bend-down clip before the swim clip. Releasing a key or button
 * restores the collider and returns to idle. TakeLife, unless isImune is set, raises OnHitEvent
 * and blocks movement for one second while a sad clip plays.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Characters;

public class UnderwaterPatrocle : MonoBehaviour
{
    public ArrowKeyMover ArrowMainMover;

    public Animator playerAnim;
    public GameObject child;

    IEnumerator animCoroutine;
    /// <summary>
    /// True once the bend-down clip has finished, until a stand-up sequence finishes or a button is
    /// released.
    /// </summary>
    public bool moving;
    public bool isImune;

    BoxCollider2D coll;
    Rigidbody2D rb;

    public bool isSwim;

    public event UnityEngine.Events.UnityAction OnHitEvent;

    void Start()
    {
        PlayAnim("patrocle_idle_moving");
        // Gives animCoroutine an initial sequence so that Direction has a coroutine to stop on its
        // first call.
        animCoroutine = DoAnimSequence(false);
        coll = GetComponent<BoxCollider2D>();

        ArrowMainMover.leftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += MoveLeftEvent;
        ArrowMainMover.rightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += MoveRightEvent;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    void MoveLeftEvent(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.UP || type == MouseEventType.EXIT)
        {
            // Releasing a button blocks that direction until Update sees isSwim false and unlocks
            // both directions.
            ArrowMainMover.canMoveLeft = false;
            child.gameObject.SetActive(false);
            coll.enabled = true;
            isSwim = false;
            PlayAnim("patrocle_idle_moving");
            moving = false;
        }else
        if(type == MouseEventType.DOWN || type == MouseEventType.PRESSED)
        {
            isSwim = true;
            if (ArrowMainMover.canMoveLeft)
            {
                Direction(true);
            }
        }
    }

    void MoveRightEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP || type == MouseEventType.EXIT)
        {
            ArrowMainMover.canMoveRight = false;
            child.gameObject.SetActive(false);
            coll.enabled = true;
            isSwim = false;
            PlayAnim("patrocle_idle_moving");
            moving = false;
        }
        else
            if (type == MouseEventType.DOWN || type == MouseEventType.PRESSED)
        {
            isSwim = true;
            if (ArrowMainMover.canMoveRight)
            {
                Direction(false);
            }
        }
    }

    private void Update()
    {
        if (ArrowMainMover.canMove)
        {
            #region keyboard stuff

            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                Direction(true);
            }

            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                Direction(false);
            }

            if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) ||
                Input.GetKeyUp(KeyCode.RightArrow))
            {
                child.gameObject.SetActive(false);
                coll.enabled = true;
                // The sequence is stored so the next Direction call can stop this stand-up.
                StartCoroutine(animCoroutine = DoAnimSequence(false));
            }

            #endregion

            if (Input.GetMouseButtonUp(0))
            {
                // Any mouse release ends button swimming, including one made away from the arrows.
                isSwim = false;
            }

            if (!isSwim)
            {
                ArrowMainMover.canMoveLeft = true;
                ArrowMainMover.canMoveRight = true;
            }
        }
    }

    void Direction(bool left)
    {
        // Stops any pending stand-up sequence so it cannot set moving to false and play idle while
        // swimming.
        StopCoroutine(animCoroutine);
        Vector3 scale = transform.localScale;
        coll.enabled = false;
        child.gameObject.SetActive(true);
        scale.x = left ? -1 : 1;
        transform.localScale = scale;
        // The first call plays the bend-down clip and sets moving after 0.2 s; later calls play
        // the swim clip.
        if (!moving)
        {
            StartCoroutine(DoAnimSequence(true));
        }
        if (moving)
        {
            PlayAnim("patrocle_innoata");
        }
    }

    IEnumerator DoAnimSequence(bool swim)
    {
        PlayAnim(swim ? "patrocle_se_apleaca" : "patrocle_se_ridica");
        yield return new WaitForSeconds(0.2f);
        if (!swim)
        {
            PlayAnim("patrocle_idle_moving");
            moving = false;
        }
        else
        {
            moving = true;
        }
    }

    void PlayAnim(string anim)
    {
        playerAnim.Play(anim);
    }

    public void TakeLife()
    {
        if (isImune)
            return;

        // Raised before movement is blocked; ShellMainAction's handler deactivates this object
        // when lives reach zero.
        if(OnHitEvent != null)
        {
            OnHitEvent.Invoke();
        }
        ArrowMainMover.canMove = false;
        Debug.Log("Take life!");
        PlayAnim("patrocle_sad");
        // Movement comes back after one second through ResetSadAnim.
        Invoke("ResetSadAnim", 1);
    }

    void ResetSadAnim()
    {
        PlayAnim("patrocle_idle_moving");
        ArrowMainMover.canMove = true;
    }
}
