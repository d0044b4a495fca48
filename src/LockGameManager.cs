/*
 * Runs a key-and-lock word game. Each question puts a random word on the padlock and two words on
 * the keys, one of which matches. When the right key is picked, it wiggles while the other drops,
 * then slides into the hole, and the lock shifts by lockUnlockPositionY before a fade. When the
 * fade screen reports VISIBLE, PutQuestion restores the lock and keys and sets up the next word,
 * until toAsk questions end the game with die(1). A wrong key costs a life, and losing the last
 * life calls die(0).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class LockGameManager : MainGameScript
{

    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public ObjectSequence lockGroupWord;
    public ObjectSequence[] keysGroupWord;

    public Transform lacat;
    public Transform lockHole;

    public Transform[] keys;
    public Transform[] keysPositions;

    public float lockUnlockPositionY;

    public int toAsk;
    [ReadOnly]
    public int asked = 0;

    private FadeScreen fadeScreen;

    /// <summary>
    /// Last wrong key clicked. Clicking it again is ignored, so repeating the same mistake costs no
    /// extra life.
    /// </summary>
    private GameObject badKeyClick;

    private Randomizer randomLockGroupWord;
    /// <summary>
    /// One randomizer per word group, aligned by index with lockGroupWord.children.
    /// </summary>
    private List<Randomizer> randomLockWords = new List<Randomizer>();

    /// <summary>
    /// Group index chosen for the current question, which PutWordsOnKeys pairs with its neighbour.
    /// </summary>
    private int questionIndex;

    private bool canClick;

    //SOUND
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start() {
        SoundManager.reset();
        //SFX
        sManager  = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        //aggiungo la schermata che viene fatta ogni fine level
        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        CreateRandomizers();

        //piccole chiavi eventi
        for (int i = 0; i < keys.Length; i++) {
            keys[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doKeyClick;
        }

        PutQuestion();
    }

    private void doKeyClick(UnityEngine.GameObject target, MouseEventType type) {
        if (type == MouseEventType.UP && canClick) {

            if (badKeyClick == target) {
                return;
            }

            ObjectSequence key = target.transform.GetChild(0).GetComponent<ObjectSequence>();
            // Child 2 of the padlock holds the word sequence, and correctness is a plain index
            // comparison with the key's sequence.
            ObjectSequence lock_ = lacat.GetChild(2).GetComponent<ObjectSequence>();

            if (key.CurrentChildIndex == lock_.CurrentChildIndex) {
                canClick = false;
                sManager.Play(goodFXClip);
                Debug.Log("Good");
                StartCoroutine(EndLevelGood(target));
            } else {
                sManager.Play(badFXClip);
                badKeyClick = target;

                Debug.Log("Bad");
                TakeLife();
            }

        }
    }

    private void TakeLife() {
        if ( lifeHUD.decreaseLifes() <= 0 ) {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    private IEnumerator EndLevelGood(GameObject key) {

        RotateGoodKey(key);
        FallOutBadKey(key);

        // Timeline: from 0 to 1.5 s the key wiggles, and the other key falls during the first 0.5
        // s. At 1 s the key slides into the hole, at 1.5 s the lock moves for 0.5 s, and at 2.5 s
        // the fade starts.
        yield return new WaitForSeconds(1f);

        MoveKeyToLockHole(key);

        yield return new WaitForSeconds(0.5f);

        MoveLock(lockUnlockPositionY, 0.5f);

        yield return new WaitForSeconds(1f);

        fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    private void RotateGoodKey(GameObject key) {
        // Rotates the key's parent to -15 degrees on z, then to +15 after 0.5 s, then back to zero
        // after 1 s.
        Transform tranform = key.transform.parent;
        Vector3 value = new Vector3(0, 0, -15);
        tranform.DORotate(value, 0.5f).SetEase(Ease.Linear);

        tranform.DORotate(value * -1, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f);

        tranform.DORotate(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetDelay(1f);
    }

    private void FallOutBadKey(GameObject key) {
        int badKeyIndex;

        //prendo la key sbagliata
        if ( Array.IndexOf(keys, key.transform) % 2 != 0 ) {
            badKeyIndex = 0;
        } else {
            badKeyIndex = 1;
        }

        //la faccio cadere
        keys[badKeyIndex].DOMoveY(-10f, 0.5f).SetEase(Ease.Linear);
    }

    private void MoveKeyToLockHole(GameObject key) {
        key.transform.DOMove(lockHole.position, 0.5f).SetEase(Ease.Linear);
        // The key shrinks to half size and fades out while moving, so it seems to enter the hole.
        key.transform.DOScale(Vector3.one * 0.5f, 0.5f).SetEase(Ease.Linear);

        SpriteRenderer[] children = key.GetComponentsInChildren<SpriteRenderer>();
        foreach ( SpriteRenderer r in children ) {
            r.DOFade(0f, 0.5f).SetEase(Ease.Linear);
        }
    }

    private void MoveLock(float dis, float duration) {
        // Only the back (child 1) and the current word graphic move. Both shift down by dis, so a
        // negative dis moves them back up.
        Transform gfxLock = lacat.GetChild(2).GetComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>().CurrentChild.transform;
        Transform back = lacat.GetChild(1);

        float posBack = back.position.y - dis;
        back.DOMoveY( posBack, duration).SetEase(Ease.Linear);
        
        float posGfx = gfxLock.position.y - dis;
        gfxLock.DOMoveY(posGfx, duration).SetEase(Ease.Linear);
    }

    //quando finisce il fade della scena, va avanti con il gioco
    void doFadeScreen(FadeScreen target, FadeState state) {
        if (state == FadeState.VISIBLE) {
            PutQuestion();
        }
    }

    private void PutQuestion() {
        asked++;

        if ( asked > toAsk ) {
            Debug.Log("End Game Good");
            die(1);

        } else {

            //le chiavi devono essere riposizionate inizialmente
            if (asked != 1) {
                // Undoes the previous unlock instantly: if lockUnlockPositionY is 2, the unlock
                // moved the lock down 2 and this moves it up 2 with zero duration. It is skipped
                // on the first question, where nothing has moved yet.
                MoveLock(-lockUnlockPositionY, 0);
            }

            ResetKey();

            badKeyClick = null;

            PutWordOnLock();
            PutWordsOnKeys();

            StartCoroutine(WaitToCanClick());
        }
    }

    private IEnumerator WaitToCanClick() {
        // The first question enables input at once, while later ones wait 0.5 s after the reset.
        if ( asked != 1 ) {
            yield return new WaitForSeconds(0.5f);
        }
        canClick = true;
    }

    private void ResetKey() {
        for ( int i = 0; i < keys.Length; i++ ) {
            // Keys return to the positions matching their index, with scale and sprite colours
            // restored after the hole animation and the fall.
            keys[i].position = keysPositions[i].position;
            keys[i].localScale = Vector3.one;

            SpriteRenderer[] children = keys[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer r in children) {
                r.color = Color.white;
            }

        }
    }



    private void CreateRandomizers() {
        // The group randomizer picks the question group, and each inner randomizer picks a word
        // within its group.
        randomLockGroupWord = new Randomizer(lockGroupWord.children, true);
        for (int i = 0; i < lockGroupWord.children.Length; i++) {
            Randomizer randLockWord = new Randomizer(lockGroupWord.children[i].GetComponent<ObjectSequence>().children, false);
            randomLockWords.Add(randLockWord);
        }
    }

    private void PutWordOnLock() {
        questionIndex = randomLockGroupWord.getRandom();
        lockGroupWord.setCurrentChildIndex(questionIndex);
        lockGroupWord.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(randomLockWords[questionIndex].getRandom());
    }

    private void PutWordsOnKeys() {
        // Words come in even/odd pairs, so question 4 pairs with 5 and 5 with 4. The pair is
        // shuffled so that the right word lands on a random key.
        int otherWordIndex = questionIndex % 2 == 0 ? questionIndex + 1 : questionIndex - 1;
        int[] wordIndexes = new int[] { questionIndex, otherWordIndex };
        ArrayUtils.randomize(ref wordIndexes);

        for ( int i = 0; i < keysGroupWord.Length; i++ ) {
            keysGroupWord[i].setCurrentChildIndex(wordIndexes[i]); 
        }
    }



}
