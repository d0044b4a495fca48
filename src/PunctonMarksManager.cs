/*
 * Runs a punctuation-mark quiz. PutQuestion picks a random sheet under paper, reads its MarksOrder
 * and slides the paper in. Clicking a big circle is checked against the next expected mark, and
 * the MovePatrocle coroutine then plays the boat and diver sequence. A correct click copies the
 * mark onto the paper and advances currentMark. A wrong click costs a life and blocks that circle
 * until the next correct click. canClick stays false from a click until the boat is back in place,
 * and isLevelLoad keeps it false while a finished sheet is swapped. The game ends with die(1)
 * after toAsk questions or die(0) when lives run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Utils;
using DG.Tweening;
using EduUtils.Interface;

public class PunctonMarksManager : MainGameScript {

    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public ObjectSequence[] bigCircles;
    public ObjectSequence paper;
    public ObjectSequence patrocle;

    public Transform boat;
    public Transform paperPosition;


    public ParticleSystem spoof;

    public float paperMaxY;

    public float boatExitXSecene;
    public float boatEnterXSecene;
    public float boatWaitXScene;

    public int toAsk;
    [ReadOnly]
    public int asked = 0;

    private MarksOrder marksOrder;
    private Randomizer randomQuestion;

    /// <summary>
    /// Circles already clicked wrongly for the current mark; they are ignored until a correct click
    /// clears the list.
    /// </summary>
    List<GameObject> badMarkClick = new List<GameObject>();

    [ReadOnly]
    public int currentMark = 0;

    public bool canClick;
    private bool isLevelLoad;

    TimeCalculator boatMoveTime = new TimeCalculator(3,.25f);

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    Color transparent = new Color(1, 1, 1, 0);

    Color normal = new Color(1, 1, 1, 1);

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        randomQuestion = new Randomizer(paper.children, false);

        for (int i = 0; i < bigCircles.Length; i++)
            bigCircles[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(doBigCircleClick);

        PutQuestion();
    }

    void doBigCircleClick(GameObject target, MouseEventType type) {
        if (type == MouseEventType.DOWN) {
            if (!canClick) return;

            if (badMarkClick.Contains(target)) return;

            bool goodMark = false;

            canClick = false;
            ObjectSequence ticket = target.GetComponent<ObjectSequence>();

            // The circle is correct when the index of its shown child equals the expected mark at
            // currentMark.
            if (marksOrder.marksOrder[currentMark] == ticket.CurrentChildIndex) {
                goodMark = true;
                badMarkClick.Clear();
                StopSwitchSmallCircleSprite();
            }
            else {
                goodMark = false;
                badMarkClick.Add(target);
            }

            // canClick was set false above, and only the end of this coroutine or PutQuestion sets
            // it back.
            StartCoroutine(MovePatrocle(target, goodMark));
        }
    }

    void MoveMarkToPaper(GameObject target) {
        // A copy flies to the paper and fades out while the original is made transparent, then
        // restored after a 0.75 s delay.
        GameObject copy = Instantiate(target, target.transform.position, Quaternion.identity);

        SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
        sr.color = transparent;
        SpriteRenderer sr2 = target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
        sr2.color = transparent;

        // The slot on the paper for the current mark; its first child shows the placed mark.
        Transform point = paper.GetCurrentSavedComponent<Transform>().GetChild(currentMark).GetChild(0);

        copy.transform.DOMove(point.position, 0.5f).SetEase(Ease.Linear);
        copy.GetComponent<SpriteRenderer>().DOColor(transparent, 0.5f).SetEase(Ease.Linear);
        copy.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOColor(transparent, 0.5f).SetEase(Ease.Linear);

        // SetMarkActive and the slot lookup above both use currentMark, so they must run before it
        // is incremented.
        SetMarkActive();
        GameObject.Destroy(copy, 0.75f);

        sr.DOColor(normal, 0.5f).SetEase(Ease.Linear).SetDelay(.75f);
        sr2.DOColor(normal, 0.5f).SetEase(Ease.Linear).SetDelay(.75f);
        currentMark += 1;
    }

    void TakeLife() {
        int life = lifeHUD.decreaseLifes();

        if (life <= 0) {
            // Stopping by name only affects coroutines started by name, which is how the blink
            // loop is always started.
            StopCoroutine("SwitchCurrentSmallCircleSprite");
            Debug.Log("End Game Bad");
            die(0);
            return;
        }
    }

    IEnumerator MovePatrocle(GameObject target, bool good) {
        float time = boatMoveTime.calcTime(boat.position, target.transform.position);
        boat.DOMoveX(target.transform.position.x, time).SetEase(Ease.Linear);
        yield return new WaitForSeconds(time);

        patrocle.setCurrentChildIndex(1);
        // The diver drops to 3.5 units below the clicked circle, taking the same 0.25 s as the
        // wait that follows.
        patrocle.transform.DOMoveY(target.transform.position.y - 3.5f, .25f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(.25f);

        if (!good) {
            patrocle.setCurrentChildIndex(2);
            Vector3 v = new Vector3(patrocle.transform.position.x,target.transform.position.y);
            Instantiate(spoof, v, Quaternion.identity);
            sManager.Play(badFXClip);
            TakeLife();
            Debug.Log("bad");

        }
        else {
            Debug.Log("good");
            sManager.Play(goodFXClip);
            MoveMarkToPaper(target);
        }
        patrocle.transform.DOMoveY(boat.position.y, .25f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(.25f);
        if (!good)
            patrocle.setCurrentChildIndex(3);
        else
            patrocle.setCurrentChildIndex(0);

        yield return new WaitForSeconds(.75f);
        Vector3 pos = new Vector3(boatExitXSecene, boat.position.y);
        time = boatMoveTime.calcTime(boat.position, pos);

        // The exit ride always lasts at least one second, even when the boat is already near the
        // exit point.
        if (time < 1) time = 1;

        // CheckLevel runs when the boat reaches the exit, before it re-enters from
        // boatEnterXSecene.
        boat.DOMoveX(boatExitXSecene, time).SetEase(Ease.Linear).OnComplete(CheckLevel);
        yield return new WaitForSeconds(time);

        boat.position = new Vector3(boatEnterXSecene, boat.position.y);
        patrocle.setCurrentChildIndex(0);

        boat.DOMoveX(boatWaitXScene, .5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(.5f);
        // If CheckLevel started loading the next sheet, clicks stay off until the PutQuestion
        // callback turns them on.
        if (isLevelLoad)
            canClick = false;
        else
            canClick = true;
    }

    void CheckLevel() {
        // currentMark equals the list count only after the last mark has been placed, which
        // finishes the sheet.
        if (currentMark == marksOrder.marksOrder.Count) {
            isLevelLoad = true;
            paper.transform.DOMoveY(paperMaxY, 1f).SetEase(Ease.Linear).OnComplete(() => { PutQuestion(); });

        }
        else {
            StopCoroutine("SwitchCurrentSmallCircleSprite");
            // Stopping first keeps a single blink loop running for the new current mark.
            StartCoroutine("SwitchCurrentSmallCircleSprite");
        }
    }

    void SetMarkActive() {
        Component c = paper.GetCurrentSavedComponent<Transform>().GetChild(currentMark).GetChild(0);
        c.gameObject.SetActive(true);
        // Shows the expected mark sprite in the slot and fades it in from transparent.
        c.GetComponent<ObjectSequence>().setCurrentChildIndex(marksOrder.marksOrder[currentMark]);

        SpriteRenderer sr2 = c.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
        sr2.color = transparent;
        sr2.DOColor(normal, .5f).SetEase(Ease.Linear);

    }

    void PutQuestion() {
        asked += 1;
        // asked is incremented first, so with toAsk 3 sheets are shown on calls 1 to 3 and the
        // fourth call ends the game.
        if (asked > toAsk) {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        paper.setCurrentChildIndex(randomQuestion.getRandom(false));
        marksOrder = paper.CurrentChild.GetComponent<MarksOrder>();
        currentMark = 0;
        paper.transform.DOMoveY(paperPosition.position.y, 1f).SetEase(Ease.Linear).OnComplete(() => {
            StopCoroutine("SwitchCurrentSmallCircleSprite");
            StartCoroutine("SwitchCurrentSmallCircleSprite");
            isLevelLoad = false;
            canClick = true;
        });
    }

    /// <summary>
    /// Blinks the current small circle by setting its child index to 1, then 0, every half second,
    /// and restarts itself by name so that it can be stopped by name.
    /// </summary>
    IEnumerator SwitchCurrentSmallCircleSprite() {
        yield return new WaitForSeconds(.5f);
        CurrentSmallCircleSprite(1);
        yield return new WaitForSeconds(.5f);
        CurrentSmallCircleSprite(0);
        StartCoroutine("SwitchCurrentSmallCircleSprite");
    }

    void CurrentSmallCircleSprite(int index) {
        // After the last mark, currentMark equals the count and has no slot, so nothing is
        // changed.
        if (currentMark < marksOrder.marksOrder.Count) {
            paper.GetCurrentSavedComponent<Transform>().GetChild(currentMark).GetComponent<ObjectSequence>().setCurrentChildIndex(index);
        }
    }

    void StopSwitchSmallCircleSprite() {
        StopCoroutine("SwitchCurrentSmallCircleSprite");
        // Leaves the small circle on child index 1 once the correct mark is found.
        CurrentSmallCircleSprite(1);

    }
}
