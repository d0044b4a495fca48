/*
 * Runs a word quiz of toAsk rounds. Each round places a fresh wood at every woodPositions entry,
 * shows a correct and a wrong word from words on them, and waits for one click. A click counts as
 * correct when the clicked wood shows an even word index. A correct click plays a patrocle
 * animation, advances the ladder and starts the next round two seconds later; a wrong click ends
 * with die(0). Once all rounds are done, PutQuestion calls die(1).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class PatrocleContestGameManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public Animator patrocle;
    public Animator woodPrefab;
    public ObjectSequence words;
    public Transform[] woodPositions;
    public Transform[] points;
    public Sprite goodPoint;
    public int toAsk;
    private List<GameObject> woodOnScreen = new List<GameObject>();
    [ReadOnly] public int asked;
    [ReadOnly] public int ladder;
    private Randomizer wordsRandom;
    /// <summary>
    /// Set true when a wood finishes fading in and false on the first click, so only one answer is
    /// taken per round.
    /// </summary>
    private bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXCLip;

    // Start is called before the first frame update
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXCLip = sManager.addSound(badFX, "SFX");

        wordsRandom = new Randomizer(words.children, false);
        PutQuestion();
    }

    private void doWoodClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.DOWN || !canClick) return;
        canClick = false;
        // Only the parity of the shown index decides the result, not which wood was clicked; see
        // PutWordOnWoods for a worked case.
        if (target.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex % 2 == 0)
        {
            sManager.Play(goodFXClip);
            Debug.Log("Good");
            StartCoroutine(EndLevelGood(target));
        }
        else
        {
            sManager.Play(badFXCLip);
            Debug.Log("Bad");
            EndGameBad();
        }
    }

    private void EndGameBad()
    {
        patrocle.Play("patrocle_bad");
        Debug.Log("END GAME BAD");
        die(0);
    }

    /// <summary>
    /// Timeline after a correct click: at 0.8 s the ladder advances and the wood starts animating;
    /// at 2.0 s the next round replaces the woods.
    /// </summary>
    private IEnumerator EndLevelGood(GameObject wood)
    {
        StartCoroutine(MovePatrocle(wood));
        yield return new WaitForSeconds(0.8f);
        PutPawnOnLadder();
        StartCoroutine(MoveWood(wood));
        yield return new WaitForSeconds(1.2f);
        PutQuestion();
    }

    private IEnumerator MovePatrocle(GameObject wood)
    {
        // Fades whichever wood was not clicked; the 0-or-1 choice assumes two woods.
        foreach (SpriteRenderer renderer in woodOnScreen[woodOnScreen.IndexOf(wood) == 0 ? 1 : 0]
            .GetComponentsInChildren<SpriteRenderer>())
        {
            renderer.DOFade(0.5f, 0.5f).SetEase(Ease.Linear);
        }

        string anim = woodOnScreen.IndexOf(wood) == 0 ? "patrocle_lemn_sus" : "patrocle_lemn_jos";
        patrocle.Play(anim);
        yield return new WaitForSeconds(2);
        patrocle.Play("patrocle_idle");
    }

    private IEnumerator MoveWood(GameObject wood)
    {
        Animator woodAnimator = wood.GetComponent<Animator>();
        woodAnimator.enabled = true;

        yield return new WaitForSeconds(0.571f);
        // The animator runs for 0.571 s, ending before the woods are replaced 1.2 s later.
        woodAnimator.enabled = false;
    }

    private void PutPawnOnLadder()
    {
        // ladder must stay below points.Length, so toAsk should not exceed the number of points.
        points[ladder].GetComponent<SpriteRenderer>().sprite = goodPoint;
        if (ladder > 0)
            points[ladder - 1].GetChild(0).gameObject.SetActive(false);
        points[ladder].GetChild(0).gameObject.SetActive(true);
        ladder++;
    }

    private void PutQuestion()
    {
        asked++;
        // asked counts rounds started, so with toAsk 3 the fourth call ends the game instead of
        // building woods.
        if (asked > toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        for (int i = 0; i < woodOnScreen.Count; i++)
        {
            Destroy(woodOnScreen[i]);
        }

        woodOnScreen.Clear();

        CreateWoods();
        PutWordOnWoods();
    }

    private void CreateWoods()
    {
        for (int i = 0; i < woodPositions.Length; i++)
        {
            Animator wood = Instantiate(woodPrefab, woodPositions[i].position, Quaternion.identity);
            wood.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doWoodClick;
            wood.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear)
                .OnComplete(() => { canClick = true; });
            woodOnScreen.Add(wood.gameObject);
        }
    }

    private void PutWordOnWoods()
    {
        int goodIndex = wordsRandom.getRandom(false);
        // Words form pairs (0,1), (2,3) and so on: 4 pairs with 5, and 7 pairs with 6.
        int badIndex = goodIndex % 2 == 0 ? goodIndex + 1 : goodIndex - 1;
        //make sure we do not use it again
        wordsRandom.randomRule.addBlock(badIndex);
        int[] toBeUsed = new[] {goodIndex, badIndex};

        for (int i = 0; i < woodOnScreen.Count; i++)
        {
            // Wood 0 always gets goodIndex and wood 1 gets badIndex. If goodIndex is 3, wood 0
            // shows 3 (odd, judged wrong) and wood 1 shows 2. More than two woods would run past
            // the end of toBeUsed.
            woodOnScreen[i].transform.GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(toBeUsed[i]);
        }
    }
}
