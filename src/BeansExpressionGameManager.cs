/*
 * Runs a matching game in rounds: the bone shows one word and each bean shows a candidate, and the
 * player presses the bean whose word matches. Start registers sounds, a fade screen and a press
 * handler on every bean, then calls PutQuestion. A right press plays stars, knocks the other beans
 * away and fades the screen, and the fade reaching VISIBLE calls PutQuestion again through
 * doFadeScreen. A wrong press costs a life and knocks that bean away while patrocle dips off
 * screen and back, and canClick gates input throughout.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Common;
using DG.Tweening;
using System.Collections;
using EduUtils.Visual.FadeScreen;
using UnityEngine.SceneManagement;
using EduUtils.Sound;
using EduUtils.Events;

public class BeansExpressionGameManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public Animator patrocle;
    public float patrocleInScreen;
    public float patrocleOutScreen;
    public ObjectSequence boneWords;
    public ObjectSequence[] beansWords;
    public ParticleSystem starFX;

    /// <summary>
    /// Number of rounds to play; PutQuestion ends the game with die(1) once asked passes it, so
    /// toAsk 3 gives three rounds and the fourth call ends the game.
    /// </summary>
    public int toAsk;
    [ReadOnly]
    public int asked;

    FadeScreen fadeScreen;

    /// <summary>
    /// Beans pressed wrongly this round; PutQuestion replaces the list each round, so a bean can be
    /// pressed wrongly only once per round.
    /// </summary>
    List<GameObject> badBeansClickList;

    bool canClick;
    Randomizer wordsRandomizer;
    int goodIndex;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager=SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        wordsRandomizer = new Randomizer(boneWords.children, false);

        for (int i = 0; i < beansWords.Length; i++)
        {
            beansWords[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doBeanClick;
        }

        PutQuestion();
    }
   
    void doBeanClick(GameObject target, MouseEventType type)
    {
       if (type==MouseEventType.PRESSED)
        {
           
            if (canClick == false)
            {
                return;
            }

            //Verify is is an badbean
            if (badBeansClickList.Contains(target))
            {
                return;
            }

            ObjectSequence beanWord = target.GetComponent<ObjectSequence>();

            // Input is blocked before the outcome is known, so a second press during the tweens is
            // ignored; on the game-over path it is not turned back on.
            canClick = false;

            // A match is by child index: the bean is right when its ObjectSequence shows the same
            // child as the bone.
            if (boneWords.CurrentChildIndex == beanWord.CurrentChildIndex)
            {
                Debug.Log("Good");
                
                sManager.Play(goodFXClip);

                StartCoroutine(EndLevelGood(target));                
            }
            else
            {
                badBeansClickList.Add(target);

                // decreaseLifes returns the lives left; at zero or below the game ends with
                // die(0), and the bean keeps its collider and look.
                if (lifeHUD.decreaseLifes()<=0)
                {
                    Debug.Log("End Game Bad");
                    die(0);
                    return;
                }

                target.GetComponent<PolygonCollider2D>().enabled = false;


                Debug.Log("Bad");
                sManager.Play(badFXClip);

                BadBeansClick(target);
            }
        }
    }

    private void BadBeansClick(GameObject beanWord)
    {
        ObjectSequence wordSO = beanWord.GetComponent<ObjectSequence>();

        BeanBadAnim(wordSO);
        // patrocle's Animator stays off for the whole 0.5 s trip down and 0.5 s trip back up, and
        // input reopens only when the upward tween completes.
        patrocle.enabled = false;
        patrocle.transform.DOMoveY(patrocleOutScreen, 0.5f).SetEase(Ease.Linear).OnComplete(()=>MovePatrocleUp());
    }

    void MovePatrocleUp()
    {
        patrocle.transform.DOMoveY(patrocleInScreen, 0.5f).SetEase(Ease.Linear).OnComplete(
            () => {
                        patrocle.enabled = true; //the animator
                        canClick = true;
            });
    }

    IEnumerator EndLevelGood(GameObject beanWord)
    {
        Instantiate(starFX, beanWord.transform.position, Quaternion.identity);

        MoveBadBeans(beanWord);

                // The 1.3 s wait lets the half-second bean tweens and the stars play before the
                // fade, whose VISIBLE event starts the next round.
                yield return new WaitForSeconds(1.3f);
                fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    void MoveBadBeans(GameObject beanWord)
    {
        ObjectSequence wordSO = beanWord.GetComponent<ObjectSequence>();

        //Go through all the bad beans and animate them...
        for (int i = 0; i < beansWords.Length; i++)
        {
            if (beansWords[i] != wordSO)
            {
                BeanBadAnim(beansWords[i]);
            }
        }
    }

    void BeanBadAnim(ObjectSequence bean)
    {
        // Rotates the bean's parent to 25 degrees on z and fades it to fully transparent over half
        // a second.
        Vector3 target = new Vector3(0, 0, 25);
        bean.transform.parent.DORotate(target,.5f).SetEase(Ease.Linear);
        ChangeBeanColor(bean, 0, .5f);
    }

    void ChangeBeanColor(ObjectSequence beanWord,float alfa, float duration)
    {
        // The parent sprite and the current child's sprite are faded together so the bean and its
        // word change as one; a duration of 0 sets the alpha at once, as ResetBeans does.
        beanWord.transform.parent.GetComponent<SpriteRenderer>().DOFade(alfa, duration).SetEase(Ease.Linear);
        beanWord.CurrentChild.GetComponent<SpriteRenderer>().DOFade(alfa, duration).SetEase(Ease.Linear);
    }

    void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state==FadeState.VISIBLE)
        {
            PutQuestion();
        }                    
    }
    #region PUT_QUESTION
    void PutQuestion()
    {
        asked++;

        if (asked>toAsk)
        {
            Debug.Log("End Game good");
            die(1);
            return;
        }

        ResetBeans();

        badBeansClickList = new List<GameObject>();
        PutWordOnBone(boneWords);
        PutWordsOnBeans(beansWords);


        StartCoroutine(WaitToCanClick());       
    }
    

    void ResetBeans()
    {
        for (int i = 0; i < beansWords.Length; i++)
        {
            beansWords[i].GetComponent<PolygonCollider2D>().enabled = true;
            beansWords[i].transform.parent.rotation = Quaternion.identity;
            ChangeBeanColor(beansWords[i], 1,0);
        }
    }

    IEnumerator WaitToCanClick()
    {
        yield return new WaitForSeconds(.5f);
        canClick = true;
    }

    public void PutWordOnBone(ObjectSequence boneWords)
    {
        goodIndex = wordsRandomizer.getRandom(false);
        boneWords.setCurrentChildIndex(goodIndex);
    }

    public void PutWordsOnBeans(ObjectSequence[] beansWords)
    {
        // Example: goodIndex 4 and two draws of 1 and 7 give {4,1,7}, which ArrayUtils.randomize
        // may shuffle to {7,4,1}, so bean 1 holds the right word; the array has three slots, one
        // per bean.
        int[] rands = new int[3];

        rands[0] = goodIndex;
        rands[1] = wordsRandomizer.getRandom(false);
        rands[2] = wordsRandomizer.getRandom(false);

        ArrayUtils.randomize(ref rands);

        for (int i = 0; i < beansWords.Length; i++)
        {
            beansWords[i].setCurrentChildIndex(rands[i]);
        }
    }
    #endregion
}
