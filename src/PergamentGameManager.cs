/*
 * Runs a quiz over rounds. Each round spawns one parchment per position, and all of them show the
 * same randomly chosen word set, each with a variant drawn from that set; variant index 0 counts
 * as correct. A correct click closes its margins, fades the others and starts a screen fade, and
 * the fade's VISIBLE state begins the next round. A wrong click tints that parchment, costs a life
 * and is ignored if it is repeated. Once asked goes past toAsk, the game ends with die(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using DG.Tweening;

public class PergamentGameManager : EduUtils.Interface.MainGameScript
{
	public AudioClip goodFX, badFX;

	public LifeHUD lifeHUD;

	public PergamentPrefabScript pergamentPrefab;

	public ObjectSequence wordSet;

	public Transform[] pergamentPositions;

	public float pergamentMaxRightMargin;
	public float pergamentMaxLeftMargin;

	public float pergamentMinRightMargin;
	public float pergamentMinLeftMargin;

	public float toAsk;

	[ReadOnly]
	public float asked;  

	List<PergamentPrefabScript> pergamenteOnScreen = new List<PergamentPrefabScript>();

	/// <summary>
	/// Recreated each round, holding the word-group objects already clicked wrongly.
	/// </summary>
	List<GameObject> pergamentBadClick;

	Randomizer randomWordSet;

	FadeScreen fadeScreen;

	bool canClick;

	//SOUND
	SoundManager sManager;
	SoundClip goodFXClip, badFXClip;

    void Start()
	{
        SoundManager.reset();

        sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
        
		fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;

		randomWordSet = new Randomizer (wordSet.children, false);

		PutQuestion ();
	}

	void doPergamentClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick) 
		{
			// A repeated wrong click is ignored here, so the same mistake can't cost a second
			// life.
			if (pergamentBadClick.Contains (target))
				return;

			// The clicked object is the word group. Its current saved child is the variant
			// sequence, and that sequence's index marks right or wrong.
			ObjectSequence wodObsequence = target.GetComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>();
			// The parchment root is the parent of the word group.
			PergamentPrefabScript pergament = target.transform.parent.gameObject.GetComponent<PergamentPrefabScript>();

			if (wodObsequence.CurrentChildIndex == 0) 
			{
				sManager.Play (goodFXClip);

				// Clicks stay off through the fade until MovePergamentsMargin turns them back on
				// in the next round.
				canClick = false;
				Debug.Log ("Good");

				// The min margins close the chosen parchment, while the max margins opened it.
				MoveMargin(pergament, pergamentMinRightMargin, pergamentMinLeftMargin);

				StartCoroutine(EndLevelGood (pergament));
			}
            else
            {
                sManager.Play (badFXClip);

                pergamentBadClick.Add(target);
                ChangePergamentColor(pergament, false);

                Debug.Log("Bad");

                TakeLife();
            }
		}
	}

	void TakeLife()
	{
		if (lifeHUD.decreaseLifes () <= 0) 
		{
            canClick = false;

			Debug.Log ("End Game Bad");

            die(0);
          
			return;
		}
	}

    IEnumerator EndLevelGood(PergamentPrefabScript goodPergament)
    {
		for(int i=0;i<pergamenteOnScreen.Count;i++)
		{
			if(goodPergament != pergamenteOnScreen[i])
			{
				ChangePergamentColor(pergamenteOnScreen[i], true);
			}
		}

		// Gives the fade-outs and margin tweens time to finish before the screen fades.
		yield return new WaitForSeconds (1f);

		fadeScreen.FadeInOut (0.7f, 0.5f);
    }

	void ChangePergamentColor(PergamentPrefabScript pergament, bool fadeOut)
	{
     

		SpriteRenderer[] pergamentElements = pergament.GetComponentsInChildren<SpriteRenderer>();

		if (fadeOut)
			foreach (SpriteRenderer sprr in pergamentElements) {
				sprr.DOFade (0, 0.5f).SetEase (Ease.Linear);
			}
		else
		{
			Color NewCol;
			// Wrong parchments get a fixed tint instead of fading out.
			ColorUtility.TryParseHtmlString("#C5AB97", out NewCol );
			foreach (SpriteRenderer sprr in pergamentElements) {
				sprr.color = NewCol;
			}
		}
	}

	void doFadeScreen(FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
			PutQuestion ();
	}

    void PutQuestion()
    {
		// Incremented before the check. With toAsk = 3, rounds 1 to 3 play and the fourth call
		// ends the game.
		asked++;

		if (asked > toAsk) {
        
			Debug.Log ("END GAME GOOD");

			die (1);

			return;
		}
		
		for (int i = 0; i < pergamenteOnScreen.Count; i++)
			Destroy(pergamenteOnScreen[i].gameObject);

        pergamenteOnScreen.Clear();

		pergamentBadClick = new List<GameObject>();

        CreatePergamente();
        PutWordOnPergament();

		StartCoroutine(MovePergamentsMargin());
    }

	void CreatePergamente()
	{
		for (int i = 0; i < pergamentPositions.Length; i++) {
			PergamentPrefabScript pergament = Instantiate(pergamentPrefab, pergamentPositions[i].position, Quaternion.identity);
			pergament.wordGroup.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doPergamentClick;
			pergamenteOnScreen.Add(pergament);
		}
	}

	void PutWordOnPergament()
	{
		int wordSetRandom = randomWordSet.getRandom(false);

		// The set is selected on the first parchment so its variant list can be read. The loop
		// below then selects the same set index on every parchment.
		ObjectSequence word = pergamenteOnScreen[0].wordGroup;
		word.setCurrentChildIndex (wordSetRandom);
		
		Randomizer wordPosibilities = new Randomizer(word.GetCurrentSavedComponent<ObjectSequence>().children, false);

		for (int i = 0; i < pergamenteOnScreen.Count; i++) 
		{
			ObjectSequence pergamentWord = pergamenteOnScreen[i].wordGroup;
			pergamentWord.setCurrentChildIndex (wordSetRandom);
			// All parchments draw their variant from the one wordPosibilities Randomizer.
			pergamentWord.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(wordPosibilities.getRandom(false));
		}
	}

    IEnumerator MovePergamentsMargin()
    {
        // Only rounds after the first wait here, while the fade reveals the new parchments.
        if (asked != 1)
            yield return new WaitForSeconds(0.75f);

        for (int i = 0; i < pergamenteOnScreen.Count; i++)
			MoveMargin(pergamenteOnScreen[i], pergamentMaxRightMargin, pergamentMaxLeftMargin);
		
		yield return new WaitForSeconds(0.5f);

		// Clicks are enabled only after the 0.5-second margin tweens have finished.
		canClick = true;
    }

	void MoveMargin(PergamentPrefabScript pergament, float positionRight, float positionLeft)
	{
		pergament.pergamentRightMargin.DOLocalMoveX(positionRight, 0.5f).SetEase(Ease.Linear);
		pergament.pergamentLeftMargin.DOLocalMoveX(positionLeft, 0.5f).SetEase(Ease.Linear);
	}
}
