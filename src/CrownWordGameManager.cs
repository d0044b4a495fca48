/*
 * Runs a matching game in rounds. Two crowns each show one letter of a pair picked by the letters
 * randomizer, and a set of frames slides in, each showing one of those two letters with one of
 * that letter's words chosen at random. The player selects a crown and a frame in either order,
 * and CheckCombination compares their letter indexes. A match animates the crown into the frame; a
 * mismatch costs a life through the LifeHUD. The selection is held in tempCrownGroupWord and
 * tempFrameGroupWord, and canClick gates input. After four matches the fade screen covers the
 * scene, and its VISIBLE event builds the next round through PutQuestion until asked passes toAsk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;
using EduUtils.Common;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;

public class CrownWordGameManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public LifeHUD lifeHUD;
    /// <summary>
    /// CreateRandomizers reads words.children[i] for every letter i, so words.children must line up
    /// index by index with letters.children.
    /// </summary>
    public ObjectSequence letters, words;        // 0 is left, 1 is right
    public Transform framePrefab;
    public Transform[] frameCreatePositions;     //Ordem: baixo-esquerda, baixo-direita, cima-esquerda, cima-direita
    public Transform[] frameInScenePositions;    //Ordem: baixo-esquerda, baixo-direita, cima-esquerda, cima-direita

    public Transform[] crowns;                   // 0 is left, 1 is right
    public Transform[] crownsPositions;          // 0 is left, 1 is right
    /// <summary>
    /// Holds the clicked child 0 of a crown or a frame, or null when nothing is selected; child 1
    /// of its parent is the highlight that HoverTarget toggles.
    /// </summary>
    [ReadOnly] public GameObject tempCrownGroupWord;
    [ReadOnly] public GameObject tempFrameGroupWord;

    /// <summary>
    /// PutQuestion increments asked before comparing it with toAsk, so with toAsk 3 the fourth call
    /// ends the game with die(1).
    /// </summary>
    public int toAsk;
    [ReadOnly] public int asked;
    /// <summary>
    /// Counts the matches in the current round. DoAnimation compares it with 4 and PutQuestion
    /// resets it.
    /// </summary>
    int goodFrameCheck;

    FadeScreen fadeScreen;
    List<Transform> frameOnScreen = new List<Transform>();
    /// <summary>
    /// Frames matched in this round; clicks on them are ignored. DoAnimation adds entries and
    /// nothing removes them, but the frames of earlier rounds are destroyed.
    /// </summary>
    List<GameObject> goodFrameClick = new List<GameObject>();

    Randomizer randomlettersGroup;
    /// <summary>
    /// One randomizer per letter, over that letter's word children, indexed like letters.children.
    /// </summary>
    List<Randomizer> randomizerWord = new List<Randomizer>();
    /// <summary>
    /// The two letter indexes of the current round: indexes[0] goes on crown 0 and indexes[1] on
    /// crown 1.
    /// </summary>
    int[] indexes;
    
    /// <summary>
    /// Is false during a match animation, after the last life is lost, and until the round's frames
    /// finish sliding in.
    /// </summary>
    bool canClick;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, clickFXClip;

    /// <summary>
    /// The fade screen starts invisible and its FadeEvent is hooked before the first PutQuestion,
    /// so doFadeScreen can start later rounds. Crown listeners are attached only once because the
    /// crowns persist, while frames are rebuilt each round.
    /// </summary>
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += new FadeScreen.FadeDeleage(doFadeScreen);

        CreateRandomizers();

        for (int i = 0; i < crowns.Length; i++)
        {
            crowns[i].GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => doCrownClick(target, type);
        }

        PutQuestion();
    }


    #region GameRules

    /// <summary>
    /// First hides the selected crown's highlight. Clicking the same crown again deselects it;
    /// clicking another crown selects it, shows both highlights and tests the pair. The click sound
    /// plays only while no frame is selected, so the click that completes a pair is heard through
    /// the good or bad sound instead.
    /// </summary>
    void doCrownClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick)
        {
            HoverTarget(false, true);

            if (tempFrameGroupWord == null)
            {
                sManager.Play(clickFXClip);
            }

            if (tempCrownGroupWord == target)
            {
                tempCrownGroupWord = null;
            }
            else
            {
                tempCrownGroupWord = target;
                HoverTarget(true, true);
                CheckCombination();
            }
        }
    }

    /// <summary>
    /// Works like doCrownClick but for frames, except that a frame already in goodFrameClick
    /// returns early and leaves tempFrameGroupWord unchanged.
    /// </summary>
    void doFrameClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            HoverTarget(true, false);

            if (tempCrownGroupWord == null)
            {
                sManager.Play(clickFXClip);
            }

            if (tempFrameGroupWord == target)
            {
                tempFrameGroupWord = null;
            }
            else if (goodFrameClick.Contains(target))
            {
                return;
            }
            else
            {
                tempFrameGroupWord = target;
                HoverTarget(true, true);
                CheckCombination();
            }
        }
    }

    /// <summary>
    /// Each flag sets the child 1 highlight of the selected crown or frame parent, and any side
    /// with no selection is skipped.
    /// </summary>
    void HoverTarget(bool crownIsActive, bool frameIsActive)
    {
        if(tempCrownGroupWord != null)
        {
            tempCrownGroupWord.transform.parent.GetChild(1).gameObject.SetActive(crownIsActive);
        }

        if(tempFrameGroupWord != null)
        {
            tempFrameGroupWord.transform.parent.GetChild(1).gameObject.SetActive(frameIsActive);
        }
    }

    /// <summary>
    /// Acts only once both a crown and a frame are selected. Both targets carry ObjectSequence
    /// components whose current index is a letter index set by PutWordsOnCrowns and PutWordOnFrame,
    /// so equal indexes mean the same letter. On a match the selection is kept for DoAnimation,
    /// which clears it; on a mismatch it is cleared here.
    /// </summary>
    void CheckCombination()
    {
        if (tempCrownGroupWord != null && tempFrameGroupWord != null)
        {
            HoverTarget(false, false);

            ObjectSequence crown = tempCrownGroupWord.GetComponent<ObjectSequence>();
            ObjectSequence frame = tempFrameGroupWord.GetComponent<ObjectSequence>();

            if (crown.CurrentChildIndex == frame.CurrentChildIndex)
            {
                sManager.Play(goodFXClip);
                canClick = false;
                Debug.Log("Good");
                goodFrameCheck++;
                StartCoroutine(DoAnimation());
            }
            else
            {
                sManager.Play(badFXClip);
                Debug.Log("Bad");
                tempCrownGroupWord = null;
                tempFrameGroupWord = null;
                TakeLife();
            }
        }
    }

    /// <summary>
    /// decreaseLifes returns the number of lives left; zero or below ends the game with die(0).
    /// </summary>
    void TakeLife()
    {
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;

            Debug.Log("End Game Bad");

            die(0);
        }
    }

    /// <summary>
    /// Timed match sequence: the crown flies to the frame in a 0.5 s tween and then fades out, the
    /// frame fades to 0.75 alpha at 1 s, the crown snaps home and fades back in at 1.3 s, and the
    /// frame is recorded at 1.8 s. The selection fields must stay set until the end because each
    /// step reads them.
    /// </summary>
    IEnumerator DoAnimation()
    {
        MoveCrownToFrameEmptySpot();

        yield return new WaitForSeconds(1);

        ChangeFrameColor();

        yield return new WaitForSeconds(0.3f);

        ResetTempCrown();

        yield return new WaitForSeconds(0.5f);

        goodFrameClick.Add(tempFrameGroupWord);

        tempCrownGroupWord = null;
        tempFrameGroupWord = null;

        // A round ends after four matches. canClick stays false here, and the fade's VISIBLE event
        // calls PutQuestion, whose new frames re-enable clicks when they arrive.
        if (goodFrameCheck == 4)
        {
            fadeScreen.FadeInOut(0.7f, 0.5f);
        }
        else
        {
            canClick = true;
        }
    }

    /// <summary>
    /// The frame target holds a letter sequence, whose current child holds a word sequence, and
    /// child 0 of the current word is the empty spot. The crown's selected child is reset to its
    /// parent's origin, and the whole crown is tweened to the spot with z set to 0. On arrival the
    /// crown fades out and the spot object is shown in its place.
    /// </summary>
    void MoveCrownToFrameEmptySpot()
    {
        Transform tempCrownGroup = tempCrownGroupWord.transform.parent;

        tempCrownGroupWord.transform.localPosition = Vector3.zero;

        GameObject tempFrame = tempFrameGroupWord.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild;
        Transform tempFrameEmptySpot = tempFrame.transform.GetChild(0);

        Vector3 tempVector = new Vector3(tempFrameEmptySpot.position.x, tempFrameEmptySpot.position.y);



        tempCrownGroup.DOMove(tempVector, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            ChangeCrownColor(0);
            tempFrameEmptySpot.gameObject.SetActive(true);
        });
    }

    void ChangeFrameColor()
    {
        foreach (SpriteRenderer render in tempFrameGroupWord.GetComponentsInChildren<SpriteRenderer>())
        {
            render.DOFade(0.75f, 0.5f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Finds the crown's index in crowns to get its home in crownsPositions, then snaps it back
    /// without a tween.
    /// </summary>
    void ResetTempCrown()
    {
        Transform tempCrown = tempCrownGroupWord.transform.parent;

        int index = System.Array.IndexOf(crowns, tempCrown);

        tempCrown.position = crownsPositions[index].position;

        //change colors of crown to visible
        ChangeCrownColor(1);
    }

    void ChangeCrownColor(float alfa)
    {
        foreach (SpriteRenderer render in tempCrownGroupWord.transform.parent.GetComponentsInChildren<SpriteRenderer>())
        {
            render.DOFade(alfa, 0.5f).SetEase(Ease.Linear);
        }
    }

    #endregion


    #region Visual_Creations

    /// <summary>
    /// Builds the next round while the fade screen fully covers the scene.
    /// </summary>
    void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
        }
    }

    /// <summary>
    /// Destroys the previous round's frames before creating new ones, so each round starts with one
    /// fresh frame per frameCreatePositions entry, each with its own click listener.
    /// </summary>
    void PutQuestion()
    {
        asked++;

        if (asked > toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        for (int i = 0; i < frameOnScreen.Count; i++)
        {
            Destroy(frameOnScreen[i].gameObject);
        }
        frameOnScreen.Clear();

        goodFrameCheck = 0;

        CreateFrames();

        PutWordsOnCrowns(crowns);
        PutWordOnFrame(frameOnScreen);
        
        for (int i = 0; i < frameOnScreen.Count; i++)
        {
            // Each frame slides vertically into its in-scene slot. The first round starts at once,
            // and later rounds wait 0.5 s for the fade. Clicking is enabled when the slide
            // completes.
            frameOnScreen[i].DOMoveY(frameInScenePositions[i].position.y, 0.5f).SetEase(Ease.Linear).SetDelay(asked == 1? 0 : 0.5f).OnComplete(() =>
            {
                canClick = true;
            });
        }
    }

    void CreateFrames()
    {
        for (int i = 0; i < frameCreatePositions.Length; i++)
        {
            Transform tempFrame = Instantiate(framePrefab, frameCreatePositions[i].position, Quaternion.identity);

            tempFrame.GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => doFrameClick(target, type);

            frameOnScreen.Add(tempFrame);
        }
    }

    void CreateRandomizers()
    {
        randomlettersGroup = new Randomizer(letters.children);

        for (int i = 0; i < letters.children.Length; i++)
        {
            ObjectSequence os = words.children[i].GetComponent<ObjectSequence>();
            Randomizer r = new Randomizer(os.children);
            randomizerWord.Add(r);
        }
    }

    /// <summary>
    /// Picks a letter index and pairs it with its neighbour in the list: even indexes go up by one
    /// and odd ones go down, so 4 pairs with 5 and 5 pairs with 4. The partner is passed to the
    /// letters randomizer's rule through addBlock. The two indexes are written onto the crowns in
    /// order, so crowns can have at most two entries.
    /// </summary>
    void PutWordsOnCrowns(Transform[] crowns)
    {
        int goodIndex = randomlettersGroup.getRandom();

        int badIndex = (goodIndex % 2) == 0? goodIndex + 1 : goodIndex - 1;
        randomlettersGroup.randomRule.addBlock(badIndex);

        indexes = new int[2] { goodIndex, badIndex };

        for (int i = 0; i < crowns.Length; i++)
        {
            Transform tempGroup = crowns[i].GetChild(0);
            tempGroup.GetComponent<ObjectSequence>().setCurrentChildIndex(indexes[i]);
        }
    }

    /// <summary>
    /// Gives each frame a letter from RandomOrder and then one of that letter's words, drawn from
    /// that letter's own randomizer, so each frame matches exactly one crown.
    /// </summary>
    void PutWordOnFrame(List<Transform> frameOnScreen)
    {
        List<int> tempRandomList = RandomOrder(frameOnScreen);

        for (int i = 0; i < frameOnScreen.Count; i++)
        {
            Transform letterTransform = frameOnScreen[i].GetChild(0);

            ObjectSequence letterGroup = letterTransform.GetComponent<ObjectSequence>();
            letterGroup.setCurrentChildIndex(tempRandomList[i]);

            GameObject letterWord = letterGroup.CurrentChild;
            letterWord.GetComponent<ObjectSequence>().setCurrentChildIndex(randomizerWord[tempRandomList[i]].getRandom());
        }
    }

    /// <summary>
    /// The first two slots get both round letters, so each crown has at least one frame; any
    /// further slots get one of the two at random, and then the list is shuffled. With four frames
    /// and letters 4 and 5, the list could be 4, 5, 5, 4 before shuffling.
    /// </summary>
    List<int> RandomOrder(List<Transform> frameOnScreen)
    {
        List<int> order = new List<int>();

        for (int i = 0; i < frameOnScreen.Count; i++)
        {
            if (i < indexes.Length)
            {
                order.Add(indexes[i]);
            }
            else
            {
                int j = Random.Range(0, indexes.Length);
                order.Add(indexes[j]);
            }
        }

        ArrayUtils.randomizeList(ref order);

        return order;
    }

    #endregion
}
