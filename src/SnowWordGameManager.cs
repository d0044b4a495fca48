/*
 * Runs a matching game in which the player pairs snow items with sentences. Each round,
 * PutQuestion spawns snows and chooses a pair of neighbouring question groups that the sentences
 * and snows share. LoadLevel then flies the snows in before clicks are accepted. Clicking a snow
 * and a sentence sets tempSnow and tempSentence, and CheckCombination compares them: a match plays
 * GoodClick, a miss takes a life. Three matches end a round. After toAsk rounds the game ends with
 * die(1), and running out of lives ends it with die(0).
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowWordGameManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public LifeHUD lifeHUD;

    public ObjectSequence sentencePrefab;
    public Transform snowPrefab;

    public Transform[] snowsPositionsScene;
    public Transform[] snowsPositionsSpawn;
    /// <summary>
    /// The snows of the current round. Each one's list index selects its resting spot in
    /// snowsPositionsScene.
    /// </summary>
    List<Transform> snowsOnScreen = new List<Transform>();

    public ObjectSequence[] sentences;

    public GameObject smoke;

    [ReadOnly]
    public GameObject tempSnow;

    [ReadOnly]
    public GameObject tempSentence;


    [ReadOnly]
    public int goodAnswers;

    /// <summary>
    /// PutQuestion increments asked before comparing. With toAsk = 3, rounds 1 to 3 are played and
    /// the fourth call, with asked = 4, ends the game.
    /// </summary>
    public int toAsk;

    [ReadOnly]
    public int asked;

    /// <summary>
    /// Sentences already matched this round. Clicks on them are refused.
    /// </summary>
    List<GameObject> goodSentenceClick = new List<GameObject>();

    /// <summary>
    /// One Randomizer per question group, in the order of sentencePrefab's children, that picks
    /// which variant a sentence shows.
    /// </summary>
    List<Randomizer> questionsRandomziersList = new List<Randomizer>();
    Randomizer randomQuestionIndex;

    /// <summary>
    /// False until the snows finish flying in, while a match animates, and after the last life is
    /// lost.
    /// </summary>
    bool canClick;

    /// <summary>
    /// The round's group pair: an even index and its odd neighbour, such as 4 and 5, or 7 and 6.
    /// </summary>
    int index1;
    int index2;

    EduUtils.Sound.SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;
    void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        CreateRandomizer();
        for (int i = 0; i < sentences.Length; i++)
        {
            sentences[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSentenceClick;
        }

        PutQuestion();
    }

    /// <summary>
    /// Before reselecting, HoverTarget(0.25, false) hides the previous snow's second child.
    /// Clicking the selected snow again deselects it. Otherwise the new snow is selected, its
    /// second child is activated, and the pair is checked.
    /// </summary>
    void doSnowClick(GameObject target, MouseEventType type)
    {

        if (type != MouseEventType.DOWN || !canClick)
        {
            return;
        }

        HoverTarget(0.25f, false);

        // The click sound plays only when no sentence is selected yet. The pick that completes a
        // pair gets the good or bad sound from CheckCombination instead.
        if (tempSentence == null)
        {
            sManager.Play(clickFXClip);
        }

        if (tempSnow == target)
        {
            tempSnow = null;
            return;
        }

        tempSnow = target;
        HoverTarget(0.25f, true);

        CheckCombination();
    }

    /// <summary>
    /// First restores the unselected sentences to full opacity. Reclicking the selected sentence
    /// deselects it, and a sentence already in goodSentenceClick is refused. Otherwise the others
    /// dim to 0.25 and the pair is checked.
    /// </summary>
    void doSentenceClick(GameObject target, MouseEventType type)
    {

        if (type != MouseEventType.DOWN || !canClick)
        {
            return;
        }

        HoverTarget(1, true);


        if (tempSnow == null)
        {
            sManager.Play(clickFXClip);
        }

        if (tempSentence == target)
        {
            tempSentence = null;
            return;
        }

        tempSentence = target;
        if (goodSentenceClick.Contains(tempSentence))
        {
            tempSentence = null;
            return;
        }

        HoverTarget(0.25f, true);
        CheckCombination();
    }

    /// <summary>
    /// Fades every unselected sentence to alfa and toggles the selected snow's second child. Each
    /// half is skipped when nothing is selected on that side.
    /// </summary>
    void HoverTarget(float alfa, bool isActive)
    {
        if (tempSentence != null)
        {
            ChangeSentecesColor(alfa);
        }

        if (tempSnow != null)
        {
            tempSnow.transform.GetChild(1).gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// A pair matches when the snow's first child and the sentence show the same child index, that
    /// is, the same question group. A miss clears both selections right away. A hit keeps them,
    /// because GoodClick animates them and clears them at its end.
    /// </summary>
    void CheckCombination()
    {
        if (tempSnow == null || tempSentence == null) return;

        HoverTarget(1, false);




        ObjectSequence snowValue = tempSnow.transform.GetChild(0).GetComponent<ObjectSequence>();
        ObjectSequence sentenceValue = tempSentence.GetComponent<ObjectSequence>();

        if (snowValue.CurrentChildIndex == sentenceValue.CurrentChildIndex)
        {

            goodSentenceClick.Add(tempSentence);
            canClick = false;
            goodAnswers += 1;
            StartCoroutine(GoodClick());
            sManager.Play(goodFXClip);
            Debug.Log("Good");
        }
        else
        {
            tempSnow = null;
            tempSentence = null;
            sManager.Play(badFXClip);
            Debug.Log("Bad");
            TakeLife();
        }
    }
    void TakeLife()
    {
        // decreaseLifes returns the lives left. At zero or below, clicks stop and the game ends.
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    /// <summary>
    /// Timeline of a match: the snow jumps to the blank and fades out from 0.6 s. The blank's
    /// content fades in at 0.8 s. At 1.6 s the snow reappears at its scene spot and fades in over
    /// 0.6 s, and the selection is cleared at 2.2 s.
    /// </summary>
    IEnumerator GoodClick()
    {
        MoveSnowToEmptySpot();

        yield return new WaitForSeconds(0.6f);
        ChangeSnowColor(tempSnow, 0, 1);


        yield return new WaitForSeconds(0.2f);
        FillEmptySpot(tempSentence, 1, true);


        yield return new WaitForSeconds(0.8f);

        MoveSnowStartPosition();
        yield return new WaitForSeconds(0.6f);

        tempSnow = null;
        tempSentence = null;

        // Matched sentences refuse clicks, so reaching three means three distinct sentences were
        // filled. The snows fade, the sentence contents slide to x = 17, and a new question
        // follows.
        if (goodAnswers == 3)
        {
            smoke.SetActive(true);
            yield return new WaitForSeconds(0.2f);

            MoveCurrentSentecesOut();

            for (int i = 0; i < snowsOnScreen.Count; i++)
            {
                ChangeSnowColor(snowsOnScreen[i].gameObject, 0, 0.8f);
            }

            yield return new WaitForSeconds(0.8f);
            smoke.SetActive(false);
            PutQuestion();
            yield break;
        }

        // Only a non-final match reopens clicks here. After the final one, LoadLevel's tweens
        // reopen them.
        canClick = true;
    }

    /// <summary>
    /// Walks from the sentence to its current group, then to that group's current variant, then to
    /// the variant's first child. That child's ObjectSequence is where the snow lands.
    /// </summary>
    ObjectSequence GetSentenceEmptySpot(GameObject sentence)
    {
        return sentence.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>();
    }

    /// <summary>
    /// Two chained 0.8 s jumps. The first goes to a point on y = 0, shifted by the mean absolute x
    /// of snow and target, with jump power -4. The second, delayed 0.8 s, lands on the target with
    /// power 2.5. For example, a snow at x = -3 and a target at x = 5 give jumpMid 4 and a first
    /// landing at x = 1.
    /// </summary>
    void MoveSnowToEmptySpot()
    {
        ObjectSequence emptySpot = GetSentenceEmptySpot(tempSentence);

        float sInit = Mathf.Abs(tempSnow.transform.position.x);
        float distanceNew = Mathf.Abs(emptySpot.transform.position.x);

        float jumpMid = (sInit + distanceNew) / 2;


        Vector3 distanceToJumpUp = new Vector3(tempSnow.transform.position.x + jumpMid, 0, 0);
        tempSnow.transform.DOJump(distanceToJumpUp, -4, 1, 0.8f).SetEase(Ease.Linear);
        tempSnow.transform.DOJump(emptySpot.transform.position, 2.5f, 1, 0.8f).SetEase(Ease.Linear).SetDelay(0.8f);
    }

    void ChangeSnowColor(GameObject snow, float aplha, float duration)
    {
        SpriteRenderer[] rend = snow.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer item in rend)
        {
            item.DOFade(aplha, duration);
        }
    }

    /// <summary>
    /// With changeColor the target's current child always fades to alfa. Otherwise a fully
    /// transparent white renderer is left as is, so dimming or brightening a sentence keeps such a
    /// spot hidden.
    /// </summary>
    void FillEmptySpot(GameObject sentcence, float alfa, bool changeColor)
    {
        SpriteRenderer rend = GetSentenceEmptySpot(sentcence).CurrentChild.GetComponent<SpriteRenderer>();

        if (changeColor)
        {
            rend.DOFade(alfa, 0.8f);
            return;
        }

        if (rend.color == new Color(1, 1, 1, 0))
        {
            return;
        }


        rend.DOFade(alfa, 0.8f);
    }

    /// <summary>
    /// Returns the snow to the scene spot at its list index and fades it back in over 0.6 s.
    /// </summary>
    void MoveSnowStartPosition()
    {
        Transform snow = tempSnow.transform;
        int index = snowsOnScreen.IndexOf(snow);
        snow.position = snowsPositionsScene[index].position;
        ChangeSnowColor(tempSnow, 1f, 0.6f);
    }

    void MoveCurrentSentecesOut()
    {
        for (int i = 0; i < sentences.Length; i++)
        {
            var currentChild = sentences[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform;
            currentChild.DOMoveX(17, .8f).SetEase(Ease.Linear);
        }
    }

    void PutQuestion()
    {
        asked++;
        if (asked > toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        // Destroys the previous round's snows. On the first call the list is empty.
        for (int i = 0; i < snowsOnScreen.Count; i++)
        {
            Destroy(snowsOnScreen[i].gameObject);
        }

        snowsOnScreen.Clear();
        goodSentenceClick.Clear();


        goodAnswers = 0;

        // The order matters: SetSentencesQuestions sets index1 and index2, and SelectSnowsIndexes
        // reads them for the snows.
        CreateSnows();
        SetSentencesQuestions(sentences);
        SelectSnowsIndexes(snowsOnScreen);

        StartCoroutine(LoadLevel());
    }

    void CreateSnows()
    {
        for (int i = 0; i < snowsPositionsSpawn.Length; i++)
        {
            Transform newSnow = Instantiate(snowPrefab, snowsPositionsSpawn[i].position, Quaternion.identity);
            newSnow.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSnowClick;
            snowsOnScreen.Add(newSnow);
        }
    }

    /// <summary>
    /// Every snow's tween completion sets canClick. The tweens share the 0.8 s duration, so clicks
    /// open when the snows land.
    /// </summary>
    IEnumerator LoadLevel()
    {
        ChangeSentecesColor(1);
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < snowsOnScreen.Count; i++)
        {
            snowsOnScreen[i].DOMove(snowsPositionsScene[i].position, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                canClick = true;
            });
        }
    }

    /// <summary>
    /// Only sentences other than tempSentence change. When none is selected, all of them do.
    /// </summary>
    void ChangeSentecesColor(float alfa)
    {
        for (int i = 0; i < sentences.Length; i++)
        {
            if (tempSentence != sentences[i].gameObject)
            {
                SpriteRenderer currentItem = sentences[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                currentItem.DOFade(alfa, 0.8f);
                FillEmptySpot(sentences[i].gameObject, alfa, false);
            }
        }
    }

    /// <summary>
    /// One Randomizer picks the question group among sentencePrefab's children, and one more per
    /// group picks a variant within that group.
    /// </summary>
    void CreateRandomizer()
    {
        randomQuestionIndex = new Randomizer(sentencePrefab.children, false);

        for (int i = 0; i < sentencePrefab.children.Length; i++)
        {
            Randomizer temp = new Randomizer(sentencePrefab.children[i].GetComponent<ObjectSequence>().children, false);
            questionsRandomziersList.Add(temp);
        }
    }

    /// <summary>
    /// Each sentence shows the group at its slot in the shuffled array and a random variant of that
    /// group. The array has three entries, which bounds how many sentences it can serve.
    /// </summary>
    void SetSentencesQuestions(ObjectSequence[] sentences)
    {
        int[] questionSwtichIndexes = SelectQuestinosIndeses();

        for (int i = 0; i < sentences.Length; i++)
        {
            sentences[i].setCurrentChildIndex(questionSwtichIndexes[i]);
            sentences[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(questionsRandomziersList[questionSwtichIndexes[i]].getRandom(false));
        }
    }

    /// <summary>
    /// The drawn group is paired with its neighbour: 4 with 5, 7 with 6. The third entry repeats
    /// one of the pair at random, so both groups appear, one of them twice, in shuffled order.
    /// </summary>
    int[] SelectQuestinosIndeses()
    {
        index1 = randomQuestionIndex.getRandom(false);
        if (index1 % 2 == 0)
        {
            index2 = index1 + 1;
        }
        else
        {
            index2 = index1 - 1;
        }

        randomQuestionIndex.randomRule.addBlock(index2);

        float rand = UnityEngine.Random.Range(0f, 1f);


        int[] randomIndexes = {
            index1,
            index2,
            rand > 0.5f ? index1 : index2,
        };

        ArrayUtils.randomize(ref randomIndexes);

        return randomIndexes;
    }

    /// <summary>
    /// Alternates the two groups across the snows from a random start. rand 0.7 gives index1, then
    /// 0.2 gives index2, then 0.7 gives index1 again.
    /// </summary>
    void SelectSnowsIndexes(List<Transform> snows)
    {
        float rand = UnityEngine.Random.Range(0f, 1f);

        for (int i = 0; i < snows.Count; i++)
        {
            snows[i].GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(rand > 0.5f ? index1 : index2);

            if (rand > 0.5f)
            {
                rand -= 0.5f;
            }
            else
            {
                rand += 0.5f;
            }
        }
    }
}
