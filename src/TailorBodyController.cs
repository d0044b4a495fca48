/*
 * Drives the player character by reading arrow and WASD keys into a table of pressed keys. Each
 * physics step turns that table into a ground check, jumps, accelerated horizontal motion and the
 * choice of which child of Taylor is shown. Collision and trigger callbacks sort contacts by tag
 * and raise events for the game script, and resetPoint triggers store the spot ResetToGround
 * returns to. The hit flag is shared: the click attack, the DoWaspsCollision coroutine and the
 * game's fade handler set or clear it. While hit is set, FixedUpdate does nothing.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

public class TailorBodyController : MonoBehaviour
{
    public float accelaration = 0.1f;
    public float moveSpeed = 10f;
    public float jumpForce = 400f;
    public bool isImune = true;
    [ReadOnly]
    public bool canMove = true;
    /// <summary>
    /// Holds the state of the three arrow keys, filled by keyboard events and read each physics
    /// step; its entries are added by Init, so FixedUpdate reading it before Init would throw.
    /// </summary>
    private Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();
    public Transform Taylor;
    public Rigidbody2D rBody;
    public FollowerCam cam;
    public Transform feet; //pontul cu sortingLayer Ground
    public Transform head;
    public SpriteRenderer[] sRenderer;

    [ReadOnly]
    public bool grounded = false;
    [ReadOnly]
    public bool moving = false;
    private KeyboardEventSystem kBoard;
    private float moveAxis = 0f;
    private bool doLastBlink = false;
    /// <summary>
    /// Stays at the origin until the first resetPoint trigger is entered.
    /// </summary>
    private Vector3 lastGroundedPosition;
    public bool isFallen = false;
    public bool hit = false;
    public float minBeeHitDistance;
    private bool firstInit = true;
    private float canJumpCD = 0;
    private bool canJump = true;
    private IEnumerator waspsCoroutine;
    private IEnumerator imuneCoroutine;
    public event UnityAction<GameObject> CollectBreads;
    public event UnityAction<Collider2D> EnemyHit;
    public event UnityAction BeeHitAction;
    public event UnityAction TaylorJump;
    public event UnityAction EndLevel;
    public float idleAnimDelay;
    private bool isIdle;
    /// <summary>
    /// Holds the inspector value of idleAnimDelay, taken on the first Init, because idleAnimDelay
    /// itself is counted down and needs a value to refill from.
    /// </summary>
    private float idleAnimFixedDelay;
    public void Init()
    {
        
        // The setup runs once, because a second pass would throw on pressed.Add for existing keys
        // and subscribe the handlers twice. The two ColliderEventSystem components are separate:
        // one feeds collisions, the other triggers.
        if (firstInit)
        {
            kBoard = gameObject.AddComponent<KeyboardEventSystem>();
            kBoard.addKey(KeyCode.LeftArrow);
            kBoard.addKey(KeyCode.RightArrow);
            kBoard.addKey(KeyCode.UpArrow);
            kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
            kBoard.addMap(KeyCode.W, KeyCode.UpArrow);
            kBoard.addMap(KeyCode.D, KeyCode.RightArrow);
            pressed.Add(KeyCode.LeftArrow, false);
            pressed.Add(KeyCode.RightArrow, false);
            pressed.Add(KeyCode.UpArrow, false);
            kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;
            firstInit = false;
            transform.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += TaylorBumpAction;
            transform.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += TaylorTriggerEnter;
            idleAnimFixedDelay = idleAnimDelay;
        }

        // Every call clears the key flags, so a key held across a level reload does not keep
        // moving or jumping the player.
        pressed[KeyCode.LeftArrow] = false;
        pressed[KeyCode.RightArrow] = false;
        pressed[KeyCode.UpArrow] = false;
    }

    public void Reset()
    {
        idleAnimDelay = idleAnimFixedDelay;
    }
    private void TaylorTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "resetPoint")
        {
            lastGroundedPosition = other.transform.position;
        }

        if (other.tag == "piranha" || other.tag == "fly")
        {
            Debug.Log("Take life");
            if (EnemyHit != null)
            {
                EnemyHit(other);
            }
            // Each contact with piranha or fly restarts the blinking immunity window, here 3
            // seconds.
            makeImune(3);
        }

        if (other.tag == "bread")
        {
            if (CollectBreads != null)
            {
                CollectBreads(other.gameObject);
            }
        }

        if (other.tag == "finish")
        {
            if (EndLevel != null)
            {
                EndLevel();
            }
        }
    }

    private void TaylorBumpAction(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts tagged viespi arrive through the collision callback, not the trigger one.
        // Setting hit stops FixedUpdate and the attack input, and the camera stops following on x
        // so the knockback crosses the screen while the view holds still.
        if (other.tag == "viespi")
        {
            hit = true;
            cam.followOnX = false;
            waspsCoroutine = DoWaspsCollision(other.transform);
            if (EnemyHit != null)
            {
                EnemyHit(other);
            }
            StartCoroutine(waspsCoroutine);
        }
    }

    IEnumerator DoWaspsCollision (Transform other)
    {
        Vector3 pos;
        
        // Hides every child of Taylor except the last two, then shows child 1 for the knockback.
        for (int i = 0; i < Taylor.transform.childCount-2; i++)
        {
            Taylor.transform.GetChild(i).gameObject.SetActive(false);
        }
        Taylor.GetChild(1).gameObject.SetActive(true);
        // The body is pinned to a fixed height, flipped to face left and tweened 15 units left
        // over 2.5 seconds. The coroutine waits the same time before undoing the flip and
        // respawning.
        transform.position = new Vector3(transform.position.x, -3.814175f, transform.position.z);
        other.transform.GetChild(0).gameObject.SetActive(true);
        pos = new Vector3(transform.position.x - 15, transform.position.y);
        transform.localScale = new Vector3(-1f, 1f, 1f);
        transform.DOMove(pos, 2.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2.5f);
        other.transform.GetChild(0).gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        ResetToGround();
        yield return new WaitForSeconds(0.5f);
        cam.followOnX = true;
        hit = false;
    }

    /// <summary>
    /// Any key the keyboard system reports gets its flag set on DOWN and cleared on UP; the
    /// dictionary indexer adds an entry for a code not yet present.
    /// </summary>
    private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (keyboardEventType == KeyboardEventType.DOWN)
        {
            pressed[keyCode] = true;
        }

        if (keyboardEventType == KeyboardEventType.UP)
        {
            pressed[keyCode] = false;
        }
    }
    

    /// <summary>
    /// Reseteaza toate efectele de translatie, doamne ajuta.
    /// </summary>
    public void TransformReset()
    {
        // Kills tweens on this transform, such as the knockback move, and stops every coroutine of
        // this component, including the hit, idle and immunity ones.
        transform.DOKill();
        StopAllCoroutines();
    }

    private void Update()
    {
        if (!canMove)
            return;

        //Check Idle Anim
        if (!moving && !hit)
        {
            idleAnimDelay -= Time.deltaTime;
            if (idleAnimDelay <= 0)
            {
                Debug.Log("anim");
                isIdle = true;
                Taylor.transform.GetChild(0).gameObject.SetActive(true);
                Taylor.transform.GetChild(5).gameObject.SetActive(false); //flutter
                idleAnimDelay = idleAnimFixedDelay;
                StartCoroutine(SetIdleStatic());
                /* 
                 edit @bugfix: Intre tranzitia de la idle saltareata la inactivitate statica se
                 facea un conflict. Aceasta corutina fixeaza tranzitia fina.
                 */
            }
        }
        else
        {
            idleAnimDelay = idleAnimFixedDelay;
        }

        if (!canJump)
        {
            canJumpCD += Time.deltaTime;
            if (canJumpCD >= 0.5f)
            {
                canJump = true;
            }
        }
        // A left click counts for one frame, but a held Space fires every frame.
        if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space))
        {
            if ((!hit)&&(grounded))
            {
                Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero-direction raycast from the mouse world point tests what lies under the
                // cursor, so a click on the reload button does not also start an attack.
                RaycastHit2D rayHit = Physics2D.Raycast(mouse, Vector2.zero);
                if (rayHit.collider != null)
                {
                    if ((rayHit.collider.gameObject).name =="reloadBtn")
                    {
                        return;
                    }
                }
                
                idleAnimDelay = idleAnimFixedDelay;
                hit = true;
                if (BeeHitAction != null)
                {
                    BeeHitAction();
                }

                StartCoroutine(HitAnim());
            }

        }
    }

    IEnumerator SetIdleStatic()
    {
        yield return new WaitForSeconds(0.8f);
        isIdle = false;
    }

    IEnumerator HitAnim()
    {
        // Shows child 4 alone among the switchable children. Because FixedUpdate returns early
        // while hit is set, doAnim cannot replace it during the 0.7 seconds.
        for (int i = 0; i < Taylor.transform.childCount - 2; i++)
        {
            Taylor.transform.GetChild(i).gameObject.SetActive(false);
        }
        Taylor.GetChild(4).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        hit = false;
    }

    private void FixedUpdate()
{
        if (hit)
        {
            return;
        }
        // The fall check comes before the canMove gate, so a body at y -8 or below returns to the
        // last reset point even while input is off.
        if (!grounded && transform.position.y <= -8)
        {
            ResetToGround();
        }
        if (!canMove)
            return;
        // The body counts as grounded when any collider other than this object, on layer 8, lies
        // within 0.3 units of the feet point.
        Collider2D[] collider2Ds = Physics2D.OverlapCircleAll(feet.position, 0.3f);
        grounded = false;
        foreach (Collider2D c in collider2Ds)
        {
            if ((c.gameObject != gameObject) && (c.gameObject.layer == 8))
            {
                grounded = true;
                break;
            }
        }

        // Exclusive or: holding both directions or neither counts as not moving.
        moving = pressed[KeyCode.LeftArrow] ^ pressed[KeyCode.RightArrow];
        if (pressed[KeyCode.UpArrow])
        {
            if (grounded)
            {
                if (TaylorJump != null)
                {
                    TaylorJump();
                }
                // Clearing the flag makes one press give one jump. A press made in the air stays
                // set while the key is held and fires on the first grounded step.
                pressed[KeyCode.UpArrow] = false;
                rBody.AddForce(new Vector2(0, jumpForce));
            }
        }

        if (moving)
        {
            // Take accelaration 0.1 and moveSpeed 10. From rest, holding right adds 0.1 per step,
            // reaching 10 units per second after 10 steps. Reversing from full right takes 20
            // steps to reach full left.
            moveAxis += pressed[KeyCode.RightArrow] ? accelaration : accelaration * -1f;
            moveAxis = Mathf.Clamp(moveAxis, -1f, 1f);
            rBody.velocity = new Vector2(moveAxis * moveSpeed, rBody.velocity.y);
        }
        else
        {
            // Only the axis resets; rBody keeps its current horizontal velocity.
            moveAxis = 0;
        }

        doAnim();
    }

    internal void makeImune(float imuneDuration)
    {
        // A new hit restarts the window: the running one and its blinking stop first.
        if (imuneCoroutine != null)
            StopCoroutine(imuneCoroutine);
        CancelInvoke("doBlink");
        imuneCoroutine = doImune(imuneDuration);
        StartCoroutine(imuneCoroutine);
    }

    /// <summary>
    /// Hides the switchable children, shows child 0 and blinks every 0.2 seconds. After the wait it
    /// returns every renderer to full opacity and flags the last blink.
    /// </summary>
    IEnumerator doImune(float imuneDuration = 1)
    {
        isImune = true;
        doLastBlink = false;
        for (int i = 0; i < Taylor.transform.childCount - 2; i++)
        {
            Taylor.transform.GetChild(i).gameObject.SetActive(false);
        }
        Taylor.transform.GetChild(0).gameObject.SetActive(true);
        InvokeRepeating("doBlink", 0, 0.2f);
        yield return new WaitForSeconds(imuneDuration);
        foreach(SpriteRenderer s in sRenderer)
        {
            Debug.Log(s.name);
            s.DOFade(1,0);
        }
        isFallen = false;
        doLastBlink = true;
    }

    /// <summary>
    /// Toggles each alpha so that exactly 0.5 becomes 1 and any other value becomes 0.5. Once
    /// doLastBlink is set, the first toggle landing on 1 clears isImune and stops the repeat, so
    /// immunity ends on a later 0.2 second tick, not at the wait's end.
    /// </summary>
    private void doBlink()
    {
        for (int i = 0; i < sRenderer.Length; i++)
        {
            Color color = sRenderer[i].color;
            color.a = color.a == 0.5f ? 1 : 0.5f;
            sRenderer[i].color = color;
            if (color.a == 1 && doLastBlink)
            {
                isImune = false;
                CancelInvoke("doBlink");
            }
        }
    }

    private void doAnim()
    {
        if (moving)
        {
            Vector3 scalse = transform.localScale;
            // Facing follows the sign of horizontal velocity, with zero counting as right.
            scalse.x = rBody.velocity.x >= 0 ? 1 : -1;
            transform.localScale = scalse;
        }

        // Child 2 shows when running on ground, child 3 whenever airborne, and otherwise child 0
        // or child 5 depending on isIdle. The loops leave the last two children of Taylor alone.
        if (moving && grounded)
        {
            for (int i = 0; i < Taylor.transform.childCount - 2; i++)
            {
                if (i != 2)
                {
                    Taylor.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            Taylor.GetChild(2).gameObject.SetActive(true);
        }

        else if (!grounded)
        {
            for (int i = 0; i < Taylor.transform.childCount - 2; i++)
            {
                if (i != 3)
                {
                    Taylor.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            Taylor.GetChild(3).gameObject.SetActive(true);
        }

        else
        {
            for (int i = 0; i < Taylor.transform.childCount - 2; i++)
            {
                if (i != 0)
                {
                    Taylor.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (!isIdle)
            {
                Taylor.GetChild(0).gameObject.SetActive(false);
                Taylor.GetChild(5).gameObject.SetActive(true);
            }
        }
    }

    public void ResetToGround()
    {
        rBody.position = lastGroundedPosition;
    }
}
