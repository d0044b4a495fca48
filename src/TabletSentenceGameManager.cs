/*
 * Runs a sentence quiz of toAsk rounds. Each round, PutQuestion destroys the previous papers,
 * spawns one paper per spawn position, and shows a randomly drawn sentence. It sets every paper to
 * that sentence's child with a randomly drawn answer variant, then the papers slide in and clicks
 * are accepted. A correct paper starts a sequence that clears the screen and calls PutQuestion
 * again. A wrong paper costs a life and is ignored for the rest of the round; die(1) ends the game
 * after the last round and die(0) when lives run out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class TabletSentenceGameManager : MainGameScript
{
    public AudioClip goodFX, badFX;

    public LifeHUD lifeHUD;
    public ObjectSequence sentences;
    public ObjectSequence paperPrefab;

    public Transform[] paperSpawnPositions;
    public ObjectSequence mouth;

    public float paperInSceneX, sentencesMaxY, sentencesMiddleY, sentencesMinY;

    [Range(1, 8)] public int toAsk;
    [ReadOnly] public int asked;

    private List<ObjectSequence> papersOnScreen = new List<ObjectSequence>();
    private List<Randomizer> randomizerAnswersList = new List<Randomizer>();
    private List<GameObject> paperBadClickList;
    private Randomizer randomSentence;

    /// <summary>
    /// This stays false while papers move or a correct answer animates, so clicks in those moments
    /// do nothing.
    /// </summary>
    private bool canClick;
    private int questionIndex;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        CreateRandomizers(sentences, paperPrefab);
        PutQuestion();
    }


    void doPaperClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP)
        {
            if (canClick)
            {
                
                if (paperBadClickList.Contains(target))
                    return;
                
                // An even answer index on the paper's inner sequence marks a correct answer:
                // indices 0, 2 and 4 are right, while 1 and 3 are wrong.
                if (target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex %
                    2 == 0)
                {
                    // Cleared at once so a second click cannot start another end-of-round
                    // sequence.
                    canClick = false;
                    sManager.Play(goodFXClip);
                    Debug.Log("good");
                    StartCoroutine(EndLevelGood(target));
                }
                else
                {
                    sManager.Play(badFXClip);
                    Debug.Log("Bad");
                    paperBadClickList.Add(target);
                    StartCoroutine(BadClick());
                    TakeLife();
                }
            }
        }
    }

    private void TakeLife()
    {
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    private IEnumerator BadClick()
    {
        mouth.setCurrentChildIndex(2);

        yield return new WaitForSeconds(1.5f);

        // The face resets only if clicking is still allowed, so it does not override the happy
        // face of a correct answer or the end of the game.
        if (canClick)
            mouth.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Takes about 3.6 s. The other papers slide to the first spawn position's x, the chosen one
    /// drops to y 0 and then leaves, and the sentence drops to sentencesMinY. It then jumps back to
    /// sentencesMaxY before the next question tweens it to the middle.
    /// </summary>
    private IEnumerator EndLevelGood(GameObject paper)
    {
        mouth.setCurrentChildIndex(1);
        for (int i = 0; i < papersOnScreen.Count; i++)
        {
            if (paper != papersOnScreen[i].gameObject)
                papersOnScreen[i].transform.DOMoveX(paperSpawnPositions[0].position.x, 0.8f)
                    .SetEase(Ease.Linear);
        }

        yield return new WaitForSeconds(0.8f);

        paper.transform.DOMoveY(0, 0.4f)
            .SetEase(Ease.Linear);

        yield return new WaitForSeconds(1.2f);

        paper.transform.DOMoveX(paperSpawnPositions[0].position.x, 0.8f)
            .SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.8f);

        sentences.transform.DOMoveY(sentencesMinY, 0.8f)
            .SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.8f);
        mouth.setCurrentChildIndex(0);
        Vector3 newPos = new Vector3(sentences.transform.position.x, sentencesMaxY);
        sentences.transform.position = newPos;

        PutQuestion();
    }

    private void PutQuestion()
    {
        // Counted before the check, so with toAsk 3 the first three calls show rounds and the
        // fourth, after the third correct answer, ends the game.
        asked++;

        if (asked > toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        for (int i = 0; i < papersOnScreen.Count; i++)
        {
            Destroy(papersOnScreen[i].gameObject);
        }

        // A fresh list is made each round, since the old entries referred to destroyed papers.
        paperBadClickList = new List<GameObject>();

        CreatePapers();

        SelectSentece(sentences);
        SelectPapersAnswers(papersOnScreen);

        sentences.transform.DOMoveY(sentencesMiddleY, 0.8f)
            .SetEase(Ease.Linear);

        StartCoroutine(WaitToCanClick());
    }

    private void CreatePapers()
    {
        papersOnScreen.Clear();

        for (int i = 0; i < paperSpawnPositions.Length; i++)
        {
            ObjectSequence paper = Instantiate(paperPrefab, paperSpawnPositions[i].position,
                Quaternion.identity);
            paper.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doPaperClick;

            papersOnScreen.Add(paper);
        }
    }

    private IEnumerator WaitToCanClick()
    {
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < papersOnScreen.Count; i++)
        {
            papersOnScreen[i].transform.DOMoveX(paperInSceneX, 0.8f)
                .SetEase(Ease.Linear);
        }

        yield return new WaitForSeconds(0.8f);
        canClick = true;
    }

    private void CreateRandomizers(ObjectSequence sentences, ObjectSequence paperPrefab)
    {
        randomSentence = new Randomizer(sentences.children);

        for (int i = 0; i < paperPrefab.children.Length; i++)
        {
            // Creates one answer randomizer per paperPrefab child. SelectPapersAnswers picks the
            // entry by sentence index, so paperPrefab needs at least as many children as sentences
            // has.
            Randomizer r = new Randomizer(paperPrefab.children[i].GetComponent<ObjectSequence>().children);
            randomizerAnswersList.Add(r);
        }
    }

    private void SelectSentece(ObjectSequence sentences)
    {
        questionIndex = randomSentence.getRandom();

        sentences.setCurrentChildIndex(questionIndex);
    }

    private void SelectPapersAnswers(List<ObjectSequence> papersOnScreen)
    {
        for (int i = 0; i < papersOnScreen.Count; i++)
        {
            papersOnScreen[i].setCurrentChildIndex(questionIndex);
            // Each paper takes its own draw from the current sentence's answer randomizer.
            papersOnScreen[i].CurrentChild.GetComponent<ObjectSequence>()
                .setCurrentChildIndex(randomizerAnswersList[questionIndex].getRandom());
        }
    }
}
