/*
 * Drives a character that hides in a bush, jumps out, walks to clicked x positions and collects
 * bones while a bar drains. The five flags isHidden, canClick, canMove, isImune and moving form a
 * shared state. Update, the trigger handler and the tween callbacks all read and set them, and
 * they decide which input and collisions count at any moment. An empty bar, a bone eaten or a
 * firefly hit reach the owning game script through the EndBad, CollectDone and Hit events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using UnityEngine.Events;
using EduUtils.Visual;

public class PatrocleMainController : MonoBehaviour
{
    public Transform BushFrontPosition;
    public Transform BushHidePosition;
    public ScalingBar patrocleBar;
    public Rigidbody2D rBody;
    [ReadOnly]
    public bool isHidden = true;
    [ReadOnly]
    public bool canClick = true;
    public bool isImune = true;
    [ReadOnly]
    public bool canMove;
    [ReadOnly]
    public bool moving;
    public float decreaseBarDuration;
    public float increaseBarPrecentage;
    public float runSpeed;
    public float speed;
    Tweener barTween;
    ObjectSequence Patrocle;
    TimeCalculator tCalc;
    Animator PatrocleAnim;
    TimeCalculator mCalc;
    Vector3 clickPosition = Vector3.zero;

    public event UnityAction CollectDone;
    public event UnityAction EndBad;
    public event UnityAction Hit;

    void Start()
    {
        isHidden = true;
        Patrocle = GetComponent<ObjectSequence>();
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += new ColliderEventSystem.ColliderDelegate(PatrocleTriggerEnter);
        // Two separate calculators: tCalc uses runSpeed for the flight after a firefly hit, and
        // mCalc uses speed for click-to-walk.
        tCalc = new TimeCalculator(runSpeed, 1);
        mCalc = new TimeCalculator(speed, 1);
        // Leaves isImune true, so collisions are ignored until the character has come out of the
        // bush.
        PatrocleReset();
    }
    void DoPatrocleBar()
    {
        // Scales the drain time by the current fill, so the bar keeps the same rate: at 50% a
        // 40 s duration drains in 20 s.
        float duration = (patrocleBar.precentage * decreaseBarDuration) / 100;
        // Kept in barTween so the trigger handlers can stop the drain while eating or fleeing.
        // Reaching 0 ends the round through BarTweenDone.
        barTween = DOTween.To(getBarPrecentage, setBarPrecentage, 0, duration).SetEase(Ease.Linear).OnComplete(BarTweenDone);
    }
    float getBarPrecentage()
    {
        return patrocleBar.precentage;
    }
    void setBarPrecentage(float v)
    {
        patrocleBar.precentage = v;
    }
    void BarTweenDone()
    {
        if (EndBad != null)
            EndBad();
        canClick = false;
        canMove = false;
        // EndBad is raised before deactivation, so listeners still see the object active.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs on Start and again when the firefly flight reaches the screen edge. It restarts the
    /// drain from whatever fill the bar currently has.
    /// </summary>
    void PatrocleReset()
    {
        Patrocle.setCurrentChildIndex(0);
        PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
        PatrocleAnim.Play("front_moving_leg_idle");
        isHidden = true;
        DoPatrocleBar();
        this.transform.position = BushHidePosition.position;
        canClick = true;
    }
    void PatrocleTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Blocks every collision while jumping, hiding, eating or fleeing, so each of those
        // sequences runs only once.
        if (isImune)
            return;
        if (other.tag == "bone")
        {
            canMove = false;
            canClick = false;
            isImune = true;
            transform.DOKill();
            moving = false;
            // Killing the drain pauses the bar while eating. EndEat starts it again with the
            // refilled value.
            barTween.Kill();
            PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
            PatrocleAnim.Play("side_getting_bone");
            Destroy(other.gameObject);
            StartCoroutine(EndEat());
        }
        if (other.tag == "fireFly")
        {
            if (Hit != null)
                Hit();
            isImune = true;
            barTween.Kill();
            canMove = false;
            transform.DOKill();
            moving = false;
            canClick = false;
            PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
            PatrocleAnim.Play("side_running_firefly");
            // Flees to the nearer edge. At x = 5 the target is -16 with scale 1; at x = 12 it is
            // 28 with scale -1, matching the -1-means-rightward rule used in DoSwitchDirection.
            Vector3 egdePos = new Vector3(this.transform.position.x <= 9 ? -16 : 28, this.transform.position.y);
            float t = tCalc.calcTime(this.transform.position, egdePos);
            Vector3 thisScale = transform.localScale;
            thisScale.x = transform.position.x >= 9 ? -1 : 1;
            transform.localScale = thisScale;
            transform.DOMoveX(egdePos.x, t).SetEase(Ease.Linear).OnComplete(PatrocleReset);
        }
    }
    IEnumerator EndEat()
    {
        yield return new WaitForSeconds(1);
        PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
        PatrocleAnim.Play("side_idle");
        canMove = true;
        canClick = true;
        // The drain duration is recomputed from the new fill, for example 30 + 20 = 50 percent
        // gives 50 × decreaseBarDuration / 100.
        setBarPrecentage(patrocleBar.precentage + increaseBarPrecentage);
        DoPatrocleBar();
        // Immunity is lifted before CollectDone, so a bone spawned by a listener can be collected
        // at once.
        isImune = false;
        if (CollectDone != null)
            CollectDone();
    }
    private void Update()
    {
        // Read once a frame, so no click is missed or taken twice. Any click while hidden brings
        // the dog out, not only clicks on the bush.
        if(Input.GetMouseButtonDown(0) && isHidden)
        {
            // ShowPatrocle clears canClick at once, so a bush click in the same frame, routed
            // through the game script, does not start a second jump.
            ShowPatrocle();
        }
        if (canMove == false)
            return;

        // Copies the character's scale onto the bar's parent each frame, so the bar mirrors with
        // the character's facing.
        patrocleBar.transform.parent.transform.localScale = transform.localScale;
        if (isImune)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            clickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            clickPosition.z = 0;
            MoveTo(clickPosition);
            moving = true;
        }
        // Runs every frame, not just on clicks, so the animation falls back to idle when the walk
        // tween finishes.
        DoSwitchDirection(clickPosition);
    }
    void MoveTo(Vector3 pos)
    {
        // Kills the current walk, so a new click replaces it instead of queueing.
        transform.DOKill();
        float t = mCalc.calcTime(this.transform.position, pos);
        // Only x changes; the character keeps its current height.
        transform.DOMove(new Vector3(pos.x, transform.position.y), t).SetEase(Ease.Linear).OnComplete
        (
            () => moving = false
        );
    }
    void DoSwitchDirection(Vector3 pos)
    {
        if(isHidden)
            return;
        PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
        if (moving)
        {
            Vector3 thisScale = transform.localScale;
            // A target to the right, or at the same x, gives -1.
            thisScale.x = pos.x >= transform.position.x ? -1 : 1;
            transform.localScale = thisScale;
            PatrocleAnim.Play("side_walking");
        }
        else
        {
            PatrocleAnim.Play("side_idle");
        }
    }
    public void HidePatrocle()
    {
        // Ignored while a jump, meal or flight is running, since each of those clears canClick.
        if (!canClick)
            return;
        if (!isHidden)
        {
            canClick = false;
            canMove = false;
            isImune = true;
            transform.DOKill();
            
            // Switches the displayed child before playing, so the back-jump animation runs on that
            // child's Animator.
            Patrocle.setCurrentChildIndex(2);

            PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();

            PatrocleAnim.Play("back_jump_in_bush");
            transform.DOJump(BushHidePosition.position, 4.2f, 0, 0.5f).SetEase(Ease.Linear).OnComplete(DoHide);
        }
    }
    void DoHide()
    {
        moving = false;
        // Clears any physics drift, so the character rests exactly at the hide point.
        rBody.velocity = Vector2.zero;
        Patrocle.setCurrentChildIndex(0);
        transform.position = BushHidePosition.position;
        PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
        PatrocleAnim.Play("front_moving_leg_idle");
        isHidden = true;
        canClick = true;
    }
    public void ShowPatrocle()
    {
        if (!canClick)
            return;
        isImune = true;
        canClick = false;
        // Raises the sprite during the jump. DoShow resets the layer on the same child before it
        // switches to child 1.
        Patrocle.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground5";

        PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator>();
        PatrocleAnim.Play("front_jump_out_bush");

        

        transform.DOJump(BushFrontPosition.position, 4.3f, 0, 0.5f).SetEase(Ease.Linear).OnComplete(DoShow);
       

    }
    void DoShow()
    {
        Patrocle.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground1";
        canMove = true;
        canClick = true;
        isImune = false;
        // Child 1 becomes the side-view child that the walking and idle animations then play on.
        Patrocle.setCurrentChildIndex(1);
        transform.position = BushFrontPosition.position;
        isHidden = false;
    }
}
