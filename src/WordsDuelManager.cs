/*
 * Runs a word duel in which the player pairs one of four word flags with one of two characters.
 * patrocle takes the synonym of the shield word and croitoras the antonym. A wrong pair costs a
 * life and the character's pose resets. Once both characters are right, a fade screen runs and
 * PutQuestion starts the next round. canClick blocks input while tweens and coroutines are
 * running, and selections live in tempFlagWord and tempCharacter until both are set.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using EduUtils.Sound;

public class WordsDuelManager : MainGameScript
{
    #region Inspector
    
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public LifeHUD lifeHUD;
    public ObjectSequence patrocle;
    public ObjectSequence croitoras;
	public Transform shield;
	public ObjectSequence sheildWords;
	public ObjectSequence[] flagsWords;
	public SpriteRenderer[] flags;
	public Transform[] flagPositionsIn;
	public Transform[] flagPositionsOut;
	public Transform[] shieldPositionInOut;
	/// <summary>
	/// Number of rounds; PutQuestion ends the game on the call after this many.
	/// </summary>
	public int toAsk;
    
    [ReadOnly] public int asked;
	[ReadOnly] public ObjectSequence tempCharacter;
	[ReadOnly] public ObjectSequence tempFlagWord;
	[ReadOnly] public bool sinonimGood;
	[ReadOnly] public bool antonimGood;
    #endregion

    #region Public vars

    #endregion

    #region Private vars

	Randomizer shieldWordsRandom;

	FadeScreen fadeScreen;
	
	int badIndex;
	/// <summary>
	/// Index of the shield word for the current round. A flag is correct only if it shows this
	/// index.
	/// </summary>
	int goodIndex;

	/// <summary>
	/// False until the flags finish sliding in, and again from a complete pair until its animation
	/// ends.
	/// </summary>
	bool canClick;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip clickFXClip;

	/// <summary>
	/// Characters already answered this round; they can't be selected again.
	/// </summary>
	List<ObjectSequence> characterGood = new List<ObjectSequence>();

    #endregion 

    #region Unity methods

    void Start()
    {
        // The sound manager is reset before the instance is fetched and the three clips are
        // registered.
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;

		shieldWordsRandom = new Randomizer(sheildWords.children);

		for(int i = 0 ; i < flagsWords.Length ; i++)
		{
			flagsWords[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doFlagClick;
		}

		patrocle.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doCharacterClick;
		croitoras.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doCharacterClick;

		// asked goes from 0 to 1 here, so the first round is round 1.
		PutQuestion();

    }

	void doFlagClick(ObjectSequence target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			HoverTempTarget(false);
			// The click sound plays only on the first selection of a pair; the second one gets the
			// good or bad sound from CheckAnswer.
			if(tempCharacter == null) sManager.Play(clickFXClip);
			// Clicking the selected flag again deselects it, and its outline was already cleared
			// above.
			if(tempFlagWord == target)
			{
				tempFlagWord = null;
				return;
			}
			tempFlagWord = target;
			HoverTempTarget(true);
			CheckAnswer();
		}
	}

	void doCharacterClick(ObjectSequence target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			HoverTempTarget(false);
			if(tempFlagWord == null) sManager.Play(clickFXClip);

			if(tempCharacter == target) 
			{
				tempCharacter = null;
				return;
			}
			tempCharacter = target;
			if(characterGood.Contains(tempCharacter)) 
			{
				tempCharacter = null;
				return;
			}
			HoverTempTarget(true);
			CheckAnswer();
		}
	}

	void HoverTempTarget(bool enabled)
	{
		// The flag outline sits on the word's parent flag sprite, and a character's outline on its
		// current pose.
		if(tempFlagWord != null) tempFlagWord.transform.parent.gameObject.GetComponent<_2dxFX_Outline>().enabled = enabled;
		if(tempCharacter != null) tempCharacter.CurrentChild.GetComponent<_2dxFX_Outline>().enabled = enabled;
	}

	void CheckAnswer()
	{
		if(tempCharacter != null && tempFlagWord != null)
		{
			HoverTempTarget(false);
			canClick = false;
			int charIndex = ((tempCharacter == patrocle)?0:1);
			// The flag's inner sequence index must equal charIndex and its outer index must equal
			// goodIndex. PutWordOnFlag gives the synonym flag inner 0 and the antonym flag inner
			// 1, which match patrocle (0) and croitoras (1).
			if(tempFlagWord.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex == charIndex && tempFlagWord.CurrentChildIndex == goodIndex)
			{
				sManager.Play(goodFXClip);
				characterGood.Add(tempCharacter);
				if(charIndex == 0)
				{
					sinonimGood = true;
				}
				else
				{
					antonimGood = true;
				}
				CharacterGoodAnim(tempCharacter, charIndex);
			}
			else
			{
				sManager.Play(badFXClip);
				TakeLife();
				StartCoroutine(CharacterBad(tempCharacter));
			}
		}
	}

	void TakeLife()
	{
		// decreaseLifes returns the lives left, and at zero or below the game ends with die(0).
		if(lifeHUD.decreaseLifes() <= 0)
		{
			Debug.Log("End Game Bad");
			die(0);
		}
	}

	IEnumerator CharacterBad(ObjectSequence character)
	{
		// Pose 2 shows for one second, then pose 0 returns, the selection clears and input opens
		// again.
		character.setCurrentChildIndex(2);
		yield return new WaitForSeconds(1f);
		character.setCurrentChildIndex(0);
		ResetTempCharacter();
		canClick = true;
	}

	void ResetTempCharacter()
	{
		tempFlagWord = null;
		tempCharacter = null;
	}

	void CharacterGoodAnim(ObjectSequence character, int index)
	{
		character.setCurrentChildIndex(1);
		// The first child of the success pose is a word sequence. It is set to the same word and
		// form as the flag, then hidden until MoveFlagToSword shows it.
		Transform wordSword = character.CurrentChild.transform.GetChild(0);
		wordSword.GetComponent<ObjectSequence>().setCurrentChildIndex(goodIndex);
		wordSword.GetComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(index);
		wordSword.gameObject.SetActive(false);

		MoveFlagToSword(wordSword);
	}

	void MoveFlagToSword(Transform wordSword)
	{
		Transform tempFlag = tempFlagWord.transform.parent;
		tempFlag.DOMove(wordSword.position, 1f).SetEase(Ease.Linear);
		wordSword.gameObject.SetActive(true);
		tempFlagWord.gameObject.SetActive(false);
		// The completion reads tempFlagWord at that moment. This works because input stays blocked
		// until CheckLevel clears it, and the word is reactivated for the next round.
		tempFlag.GetComponent<SpriteRenderer>().DOFade(0.0f, 1f).SetEase(Ease.Linear).OnComplete(() =>
		{
			tempFlag.gameObject.SetActive(false);
			tempFlagWord.gameObject.SetActive(true);
			StartCoroutine(CheckLevel());
		});
	}

	IEnumerator CheckLevel()
	{
		ResetTempCharacter();
		// When only one character is right, input reopens. Otherwise it stays blocked through the
		// fade until MoveFlagsIn.
		if(sinonimGood && antonimGood)
		{
			yield return new WaitForSeconds(1f);
			fadeScreen.FadeInOut(0.7f, 0.5f);
			
		}
		else
		{
			canClick = true;
		}
	}

	void doFadeScreen(FadeScreen target, FadeState state)
	{
		if(state == FadeState.INVISIBLE)
		{
			// Fires when the fade reaches INVISIBLE, so the next round is set up while the screen
			// is hidden.
			PutQuestion();
		}
	}

	void PutQuestion()
	{
		asked++;
		// With toAsk 3, calls 1–3 pose rounds and the fourth ends the game with die(1).
		if(asked > toAsk)
		{
			Debug.Log("End Game Good");
			die(1);
		}
		else
		{
			MoveFlagOut();
			
			for(int i = 0 ; i < characterGood.Count ; i++) characterGood[i].setCurrentChildIndex(0);
			characterGood.Clear();

			goodIndex = shieldWordsRandom.getRandom();
			sheildWords.setCurrentChildIndex(goodIndex);

			PutWordOnFlag(flagsWords, goodIndex);

			sinonimGood = false;
			antonimGood = false;

			MoveFlagsIn();
		}
	}

	void MoveFlagOut()
	{
		// Snaps everything to the out positions and undoes the previous round's fade and
		// deactivation. flagPositionsOut must have an entry for each flag.
		shield.position = shieldPositionInOut[1].position;
		for(int i = 0 ; i < flags.Length ; i++)
		{
			flags[i].transform.position = flagPositionsOut[i].position;
			flags[i].color = Color.white;
			flags[i].gameObject.SetActive(true);
		}
	}

	void PutWordOnFlag(ObjectSequence[] flagWords, int goodIndex)
	{
		// This also sets badIndex, one wrong shield word that every bad flag shares.
		Randomizer randomBadDuo = CreateBadRandomizes(flagWords[0], goodIndex);
		int synonymPick = Random.Range(0,2);
		int antonymPick = Random.Range(0,2);
		
		// Each pair of flags gets exactly one good word: antonymPick decides which of flags 0 and 1,
		// synonymPick which of flags 2 and 3. Flags 0 and 1 show the antonym form, flags 2 and 3
		// the synonym form.
		int[] goodArray = new int[]
		{
			antonymPick, antonymPick == 1 ? 0 : 1,
			synonymPick, synonymPick == 1 ? 0 : 1
		};
        // Example: antonymPick 0 and synonymPick 1 give {0,1,1,0}. Flag 1 then shows goodIndex
        // with inner 1 and flag 2 shows goodIndex with inner 0, while flags 0 and 3 show badIndex
        // with a random inner index. flagWords can hold at most four entries.
        for (int i = 0; i < flagWords.Length; i++)
        {
			flagWords[i].setCurrentChildIndex((goodArray[i] == 1) ? goodIndex : badIndex);
			flagWords[i].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(goodArray[i] == 1 ? (i < 2 ? 1 : 0) : randomBadDuo.getRandom());
		}
	}

	void MoveFlagsIn()
	{
		// Index 0 of shieldPositionInOut is the on-screen position and index 1 the off-screen one.
		shield.DOMoveY(shieldPositionInOut[0].position.y, 1f).SetEase(Ease.Linear).SetDelay(0.5f);
		for(int i = 0 ; i < flags.Length ; i++)
		{
			flags[i].transform.DOMoveX(flagPositionsIn[i].position.x, 1f).SetEase(Ease.Linear).SetDelay(1.5f).OnComplete(() =>
			{
				// All flags share the same timing, so input opens about 2.5 s after the round
				// starts.
				canClick = true;
			});
		}
	}

	/// <summary>
	/// Retorna randonmizer para as bandeiras, depois define qual o index do bad do flag
	/// </summary>
	/// <param name="flag"></param>
	/// <param name="goodIndex"></param>
	/// <returns></returns>
	Randomizer CreateBadRandomizes(ObjectSequence flag, int goodIndex)
    {
		// Blocking goodIndex keeps badIndex from matching the correct word.
		Randomizer r = new Randomizer(sheildWords.children);
		r.randomRule.addBlock(goodIndex);
		badIndex = r.getRandom();
		// The flag is switched to badIndex first so its saved inner sequence supplies the child
		// count for the returned randomizer. The loop in PutWordOnFlag then overwrites this index.
		flag.setCurrentChildIndex(badIndex);

		return new Randomizer(flag.GetCurrentSavedComponent<ObjectSequence>().children);
    }

    #endregion Unity methods
}
