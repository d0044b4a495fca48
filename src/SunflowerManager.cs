/*
 * Runs a quiz of toAsk rounds: each round picks a target entry of silabe, raises a set of
 * sunflowers showing items, and the player must click every sunflower whose item belongs to that
 * entry. A correct click fades that sunflower out. Once all correct ones are found, the set fades
 * out and a fade-screen transition runs; when the screen turns invisible again, doFadeScreen calls
 * PutQuestion for the next round. A wrong click dims the sunflower and costs a life, and the game
 * ends when lives run out. A sunflower reacts only to its first click in a round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using FadeS = EduUtils.Visual.FadeScreen;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Common;
using Sound = EduUtils.Sound;

public class SunflowerManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public LifeHUD lifeHUD;
    public ObjectSequence lizuca;
    public ObjectSequence silabe;
    public Transform sunflowerPrefab;

    public Transform[] sunflowerPositions;

    [ReadOnly]
    public int goodSunflowerClick;
    [ReadOnly]
    public int goodWords;
    [ReadOnly]
    public int asked;

    public int toAsk;

    /// <summary>
    /// Roots of the current round's sunflowers; each root's first child carries the click handler
    /// and the two-level ObjectSequence.
    /// </summary>
    List<Transform> sunflowersOnScreen = new List<Transform>();

    /// <summary>
    /// Children clicked this round; a click on a target already in this list or the bad list is
    /// ignored.
    /// </summary>
    List<GameObject> goodSunflowerClickList = new List<GameObject>();

    List<GameObject> badSunflowerClickList = new List<GameObject>();
    FadeS.FadeScreen fadeScreen;
    GameObject sunflowerParent;
    Randomizer randomWords;

    /// <summary>
    /// silabe index of this round's target; a sunflower is correct when its outer ObjectSequence
    /// shows this index.
    /// </summary>
    int goodIndex;
    bool canClick;
    /// <summary>
    /// The single wrong silabe index chosen each round, shared by every wrong sunflower.
    /// </summary>
    private int badIndex;
    Sound.SoundManager sManager;
    Sound.SoundClip goodFXCLip, badFXClip;

    // Use this for initialization
    void Start()
    {
        Sound.SoundManager.reset();
        sManager = Sound.SoundManager.getInstance();
        goodFXCLip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sunflowerParent = new GameObject("sunflowerParent");
        fadeScreen = FadeS.FadeScreen.CreateFadeScreen(FadeS.FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;
        randomWords = new Randomizer(silabe.children, false);
        PutQuestion();
    }

    void doSunflowerClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (goodSunflowerClickList.Contains(target) || badSunflowerClickList.Contains(target))
                return;
            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == goodIndex)
            {
                sManager.Play(goodFXCLip);
                Debug.Log("good");
                goodSunflowerClickList.Add(target);
                StartCoroutine(LizucaState(1));
                ChangeColorSunflower(target, 0);
                goodSunflowerClick++;
                // goodWords counts the correct sunflowers placed this round, so finding the last
                // one ends the round.
                if (goodSunflowerClick == goodWords)
                {
                    canClick = false;
                    StartCoroutine(EndLevelGood());
                }
            }
            else
            {
                sManager.Play(badFXClip);
                ChangeColorSunflower(target, 0.5f);
                StartCoroutine(LizucaState(2));
                badSunflowerClickList.Add(target);
                Debug.Log("bad");
                TakeLife();
            }
        }
    }

    void TakeLife()
    {
        // decreaseLifes returns the remaining count; reaching zero ends the game with die(0).
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    IEnumerator EndLevelGood()
    {
        for (int a = 0; a < sunflowersOnScreen.Count; a++)
        {
            ChangeColorSunflower(sunflowersOnScreen[a].gameObject, 0);
        }
        yield return new WaitForSeconds(1.0f);
        fadeScreen.FadeInOut(0.70f, 0.5f);

    }
    void ChangeColorSunflower(GameObject target, float alfa)
    {
        // For a clicked child the parent is the sunflower root. For a root passed by EndLevelGood
        // the parent is sunflowerParent, so each such call fades every sunflower.
        SpriteRenderer[] childRenderers = target.transform.parent.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rend in childRenderers)
        {
            rend.DOFade(alfa, 0.5f).SetEase(Ease.Linear);
        }


    }

    IEnumerator LizucaState(int index)
    {
        lizuca.setCurrentChildIndex(index);
        yield return new WaitForSeconds(1.7f);
        lizuca.setCurrentChildIndex(0);
    }

    void doFadeScreen(FadeS.FadeScreen target, FadeS.FadeState state)
    {
        if (state == FadeS.FadeState.INVISIBLE)
        {
            PutQuestion();

        }
    }

    void PutQuestion()
    {
        // asked counts rounds started. Example: with toAsk 3, the fourth call ends the game with
        // die(1).
        asked++;
        if (asked > toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;

        }
        for (int a = 0; a < sunflowersOnScreen.Count; a++)
        {
            Destroy(sunflowersOnScreen[a].gameObject);
        }
        sunflowersOnScreen.Clear();
        goodSunflowerClick = 0;
        goodWords = 0;
        goodSunflowerClickList.Clear();
        badSunflowerClickList.Clear();
        goodIndex = randomWords.getRandom(false);
        silabe.setCurrentChildIndex(goodIndex);
        // The set starts 12 units below and rises to y 0, without delay in the first round and
        // after 0.7 s in later ones. Clicks open only when the rise completes.
        sunflowerParent.transform.position = new Vector3(0, -12, 0);
        CreateSunflower();
        PutWordOnSunflower(sunflowersOnScreen, goodIndex);
        sunflowerParent.transform.DOMoveY(0, 1.5f).SetEase(Ease.Linear).SetDelay(asked == 1 ? 0 : 0.7f).OnComplete(() =>
        {
            canClick = true;


        });

    }

    void CreateSunflower()
    {

        for (int a = 0; a < sunflowerPositions.Length; a++)
        {
            Transform sunflower = Instantiate(sunflowerPrefab, sunflowerPositions[a].position, Quaternion.identity);
            sunflower.SetParent(sunflowerParent.transform);
            sunflower.GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSunflowerClick;
            sunflowersOnScreen.Add(sunflower);
        }

    }


    /// <summary>
    /// The bad randomizer is built first because it picks badIndex, which the loop uses. Sunflower
    /// 0 serves only as a template for the item lists. The loop then sets each sunflower's outer
    /// sequence to the target or wrong index and its inner one to a random item of that entry. At
    /// most four sunflowers are supported, the length of the order array.
    /// </summary>
    public void PutWordOnSunflower(List<Transform> sunflowersOnScreen, int goodIndex)
    {
        Randomizer bads = CreateBadRandomizes(sunflowersOnScreen[0], goodIndex);
        Randomizer goods = CreateGoodRandomizes(sunflowersOnScreen[0], goodIndex);
        int[] randomWordOrder = RandomWordsOrder();
        for (int a = 0; a < sunflowersOnScreen.Count; a++)
        {
            ObjectSequence obj = sunflowersOnScreen[a].GetChild(0).GetComponent<ObjectSequence>();
            obj.setCurrentChildIndex(randomWordOrder[a] == 1 ? goodIndex : badIndex);
            obj.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(randomWordOrder[a] == 1 ? goods.getRandom(false) : bads.getRandom(false));
            if (randomWordOrder[a] == 1)

                goodWords++;
        }

    }

    Randomizer CreateGoodRandomizes(Transform sunflower, int goodIndex)
    {
        ObjectSequence obj = sunflower.GetChild(0).GetComponent<ObjectSequence>();
        obj.setCurrentChildIndex(goodIndex);
        return new Randomizer(obj.GetCurrentSavedComponent<ObjectSequence>().children, false);
    }
    Randomizer CreateBadRandomizes(Transform sunflower, int goodIndex)
    {

        Randomizer sil = new Randomizer(silabe.children, false);
        // Blocking the target index keeps the wrong entry different from the target.
        sil.randomRule.addBlock(goodIndex);
        badIndex = sil.getRandom(false);

        ObjectSequence obj = sunflower.GetChild(0).GetComponent<ObjectSequence>();
        obj.setCurrentChildIndex(badIndex);
        return new Randomizer(obj.GetCurrentSavedComponent<ObjectSequence>().children, false);
    }

    /// <summary>
    /// One slot is always correct, one is always wrong and two are correct with even odds, then the
    /// order is shuffled, so a round has one to three correct sunflowers. Example: 1, 0, 1, 0
    /// before shuffling gives two.
    /// </summary>
    int[] RandomWordsOrder()
    {
        int[] order = new int[] { 1, Random.Range(0, 2), Random.Range(0, 2), 0 };
        ArrayUtils.randomize(ref order);
        return order;
    }

}
