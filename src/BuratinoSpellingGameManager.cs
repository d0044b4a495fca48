/*
 * Runs a spelling game in rounds. Each question picks a word on a big sign, and the player clicks
 * one of several little signs whose child index must match it. A right click activates the first
 * child of the big sign's current word, fades the other signs, walks the character along a path
 * chosen by the sign index and starts a fade. When the fade screen reports VISIBLE, PutQuestion
 * sets up the next round, until toAsk questions are done. A wrong click dims that sign, costs a
 * life and plays a short animation, and canClick gates all input during transitions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;

using Ease = DG.Tweening.Ease;

using DG.Tweening.Plugins.Options;

public class BuratinoSpellingGameManager : MainGameScript
{

    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public Animator buratino;

    public ObjectSequence bigSign;
    public ObjectSequence[] littleSigns;
    public ObjectSequence decorations;

    public float burationStartPosition;
    public float burationOutOfScenePosition;

    /// <summary>
    /// Number of questions per game. PutQuestion calls die(1) on the call after the last one, so
    /// with toAsk 3 the game ends on the fourth call.
    /// </summary>
    public int toAsk;
    /// <summary>
    /// Counts PutQuestion calls, starting at 1 for the first question, and also picks the
    /// decoration child as asked - 1.
    /// </summary>
    [ReadOnly]
    public int asked;

    private BigSignWordRandom bigSignRandomizer;

    private BurationPathMove burationPath;

    private FadeScreen fadeScreen;

    /// <summary>
    /// Little signs already clicked wrongly in this question. They stay dimmed and are ignored
    /// until PutQuestion replaces the list.
    /// </summary>
    private List<ObjectSequence> littleSignBadClick;

    private bool canClick;

    /// <summary>
    /// True while BadClick is running, so a second wrong click does not start an overlapping
    /// coroutine.
    /// </summary>
    private bool animIsPlaying;

    //SOUND
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        // Resets the shared sound manager before this scene registers its two effect clips.
        SoundManager.reset();
        //SFX
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        // The fade event drives the question loop: doFadeScreen calls PutQuestion whenever the
        // screen becomes VISIBLE.
        fadeScreen.FadeEvent += doFadeScreen;

        burationPath = buratino.GetComponent<BurationPathMove>();

        bigSignRandomizer = bigSign.GetComponent<BigSignWordRandom>();
        bigSignRandomizer.CreateRandomizer();

        // Each little sign gets a mouse component, and all of their events go to
        // doLittleSignClick.
        for (int i = 0; i < littleSigns.Length; i++) {
            SequenceMouseEvent mouse = littleSigns[i].gameObject.AddComponent<SequenceMouseEvent>();
            mouse.MouseEvent += doLittleSignClick;
        }

        // On the first call asked becomes 1, so clicks are enabled at once without walking the
        // character in.
        PutQuestion();
    }

    private void doLittleSignClick(ObjectSequence target, MouseEventType type) {
        if ( type == MouseEventType.UP && canClick ) {

            //click sbagliato
            if ( littleSignBadClick.Contains(target) ) {
                return;
            }

            // A match is decided by child index alone, so any little sign showing the same index
            // as the big sign counts as correct.
            if ( target.CurrentChildIndex == bigSign.CurrentChildIndex ) {
                canClick = false;
                Debug.Log("GOOD");

                sManager.Play(goodFXClip);
                StartCoroutine( EndLevelGood(target) );
            } else {
                // The wrong sign fades to 0.6 alpha over one second and joins the ignore list, so
                // clicking it again costs no further lives.
                ChangeColor(target, 0.6f, 1f);
                littleSignBadClick.Add(target);

                Debug.Log("BAD");

                sManager.Play(badFXClip);
                // decreaseLifes returns the lives left. At zero or below, input stops and die(0)
                // ends the game before the bad animation can start.
                if (lifeHUD.decreaseLifes() <= 0) {
                    canClick = false;
                    Debug.Log("End Game Bad");
                    die(0);
                    return;
                }

                if (!animIsPlaying) {
                    StartCoroutine(BadClick());
                }
                animIsPlaying = true;
            }

        }
    }

    private IEnumerator BadClick() {
        buratino.Play("buratino_bad");
        yield return new WaitForSeconds(1f);
        // A correct click during this second sets canClick false and starts its own animations, so
        // idle is only restored while input is still open.
        if(canClick) {
            buratino.Play("buratino_idle");
        }
        animIsPlaying = false;
    }

    //EndGame vinto
    private IEnumerator EndLevelGood(ObjectSequence littleSign) {
        buratino.Play("buratino_idle");
        CompleteBigSign();
        ChangeLittleSignColor(littleSign);
        yield return new WaitForSeconds(0.5f);
        MoveBurationOnPath(littleSign);
        yield return new WaitForSeconds(0.5f);
        fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    private void CompleteBigSign() {
        GameObject currentWord = bigSign.GetCurrentSavedComponent<ObjectSequence>().CurrentChild;
        currentWord.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void ChangeLittleSignColor(ObjectSequence littleSign) {
        for (int i = 0; i < littleSigns.Length; i++) {
            // Fades to invisible every little sign whose index differs from the chosen one; signs
            // sharing its index stay visible.
            if ( littleSign.CurrentChildIndex != littleSigns[i].CurrentChildIndex ) {
                ChangeColor(littleSigns[i], 0, 1);
            }
        }
    }

    private void ChangeColor(ObjectSequence objectSequence, float alfa, float duration ) {
        SpriteRenderer[] children =  objectSequence.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer r in children) {
            r.DOFade(alfa, duration).SetEase(Ease.Linear);
        }
    }

    private void MoveBurationOnPath(ObjectSequence littleSign) {
        // The waypoints come from the chosen sign's child index, cast to int for SelectPath.
        Vector3[] path = burationPath.SelectPath( (int) littleSign.CurrentChildIndex );

        buratino.transform.DOPath( path , 1.5f).SetEase(Ease.Linear);
        // Only path 0 shrinks the character, to 0.4 scale, tweening from 0.7 s to 1.0 s into the
        // 1.5 s walk. ResetBuratino restores scale 1.
        if (littleSign.CurrentChildIndex == 0) {
            buratino.transform.DOScale(Vector3.one * 0.4f, 0.3f).SetEase( Ease.Linear).SetDelay(0.7f);
        }

        buratino.Play("buratino_walk");
    }

    //quando finisce il fade della scena, va avanti con il gioco
    private void doFadeScreen(FadeScreen target, FadeState state) {
        if ( state == FadeState.VISIBLE ) {
            PutQuestion();
        }
    }

    //posiziona o cambia la domanda
    private void PutQuestion() {
        asked++;

        if (asked > toAsk) {
            Debug.Log("END GAME GOOD");
            die(1);
        } else {

            decorations.setCurrentChildIndex(asked - 1);

            //piccoli cartelli riabilitati
            for (int i = 0; i < littleSigns.Length; i++) {
                ChangeColor(littleSigns[i], 1f, 0f);
            }
            // A fresh list each question makes last round's dimmed signs clickable again, after
            // the loop above restores their alpha to 1 instantly.
            littleSignBadClick = new List<ObjectSequence>();

            bigSignRandomizer.RandomQuestion();

            // Later questions walk the character back in and enable clicks only when it arrives.
            if (asked != 1) {
                StartCoroutine(MoveBuratinoInScene());
            } else {
                canClick = true;
            }
        }
    }

    private IEnumerator MoveBuratinoInScene() {
        yield return new WaitForSeconds(0.5f);
        ResetBuratino();
        // After jumping off-scene, the character walks to burationStartPosition on x over 1 s. The
        // following 1 s wait matches that tween before idle and input resume.
        buratino.transform.DOMoveX(burationStartPosition, 1f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(1f);
        buratino.Play("buratino_idle");
        canClick = true;
    }

    private void ResetBuratino() {
        // Y and z go back to 0 along with scale, undoing both the path position and the path-0
        // shrink.
        Vector3 pos = new Vector3(burationOutOfScenePosition, 0, 0);
        buratino.transform.position = pos;
        buratino.transform.localScale = Vector3.one;
    }






}
