/*
 * Runs a word quiz made of rounds. Each round spawns one cheese per position, shows a random word
 * from a random set, and waits for the player to click the matching cheese. A wrong click dims
 * that cheese, plays the mouse's bad reaction and costs a life. A right click plays a timed
 * sequence in which the mouse eats the cheese, and the fade that follows starts the next round
 * through doFadeScreen. The game ends with die(1) after toAsk rounds, or with die(0) when lives
 * run out.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual.FadeScreen;
using System;
using System.Collections;
using System.Collections.Generic;

public class CheeseWordGameManager : MainGameScript {
	public AudioClip goodFX;
	public AudioClip badFX;
	
	public LifeHUD lifeHUD;
	public Transform cheesePrefab;
	public Transform[] cheesePositions;
	public ObjectSequence wordSets;
	public ObjectSequence mouse;
	public float mousePositionLevelStart;
	public float mousePositionOutOfScreen;
	/// <summary>
	/// The number of rounds to play. asked counts the rounds started so far.
	/// </summary>
	public float toAsk;
	[ReadOnly]
	public float asked;

	List<Transform> cheeseOnScreen = new List<Transform>();
	/// <summary>
	/// Holds the cheeses already clicked wrongly this round, so they cannot cost a second life. It
	/// is replaced each round.
	/// </summary>
	List<GameObject> cheeseBadClick;

	/// <summary>
	/// Holds one randomizer per word set, in the same order as wordSets.children, so it can be
	/// indexed by the chosen set index.
	/// </summary>
	List<Randomizer> wordSetRandomizerList = new List<Randomizer>();
	Randomizer wordSetsRandom;
	
	private FadeScreen fadeScreen;
	private bool canClick;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	
	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		
		fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;
		
		wordSetsRandom = new Randomizer(wordSets.children, true);
		
		CreateRandomizers();
		PutQuestion();
	}
	
	private void doCheeseClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			// A cheese that was already answered wrongly is ignored entirely.
			if(cheeseBadClick.Contains(target))
				return;
			
			ObjectSequence cheeseWord = target.transform.GetChild(0).GetComponent<ObjectSequence>();
			
			// Cheese i was given word frame i in CreateCheese, so the answer is right when its
			// index equals the current set index. For example, set 2 is only matched by the cheese
			// at cheesePositions[2].
			if(wordSets.CurrentChildIndex == cheeseWord.CurrentChildIndex)
			{
				sManager.Play(goodFXClip);
				// Clicks are turned off for the rest of the round so the end-of-round sequence is
				// not interrupted.
				canClick = false;
				Debug.Log("Good");
				StartCoroutine(EndLevelGood(target));
			}
			else
			{
				sManager.Play(badFXClip);
				foreach(SpriteRenderer sPrite in target.GetComponentsInChildren<SpriteRenderer>())
				{
					sPrite.DOFade(0.6f, 1f).SetEase(Ease.Linear);
				}
				cheeseBadClick.Add(target);
				// The coroutine is started by name so that this stop call can cancel a running
				// reaction before it restarts. Otherwise its one-second timer would restart with
				// every wrong click.
				StopCoroutine("BadMouse");
				StartCoroutine("BadMouse");
				Debug.Log("Bad");
				TakeLife();
			}
		}
	}
	
	private void TakeLife()
	{
		if(lifeHUD.decreaseLifes() <= 0)
		{
		  canClick = false;
		  Debug.Log("Emd Game Bad");
		  die(0);
		}
	}
	
	private IEnumerator BadMouse()
	{
		GameObject currentSet = wordSets.GetCurrentSavedComponent<ObjectSequence>().CurrentChild;
		ObjectSequence wordCheese = currentSet.GetComponent<ObjectSequence>();
		mouse.setCurrentChildIndex(1);
		wordCheese.setCurrentChildIndex(1);
		
		yield return new WaitForSeconds(1);
		
		// Frame 0 is restored only while clicks are still allowed. If the right cheese was clicked
		// within that second, the frames set by the end sequence are left alone.
		if(canClick)
		{
			mouse.setCurrentChildIndex(0);
			wordCheese.setCurrentChildIndex(0);
		}
	}
	
	/// <summary>
	/// Runs the round's win sequence with fixed waits: the cheese moves for 0.75s, the fade starts
	/// at 1.5s, the mouse jumps at 2.5s and leaves at 4.5s. Each step's tween finishes before the
	/// next one starts.
	/// </summary>
	private IEnumerator EndLevelGood(GameObject cheese)
	{
		mouse.setCurrentChildIndex(0);
		GameObject word = wordSets.GetCurrentSavedComponent<ObjectSequence>().CurrentChild;
		MoveCheeseToWord(cheese, word);
		yield return new WaitForSeconds(1.5f);
		ChangeWordColor(cheese, word, 0);	
		yield return new WaitForSeconds(1f);
		MoveMouseToCheese(cheese);
		yield return new WaitForSeconds(2);
		MoveMouseOutOfScreen();
	}
	
	void MoveCheeseToWord(GameObject cheese, GameObject word)
	{
		ObjectSequence wordObject = word.GetComponent<ObjectSequence>();
		Transform wordCheese = wordObject.CurrentChild.transform;
		// Detaches the second child so it stays in place while the cheese moves to the word; it is
		// destroyed with the round's cheese.
		Transform plate = cheese.transform.GetChild(1);
		plate.SetParent(null);
		cheeseOnScreen.Add(plate);
		cheese.transform.DOMove(wordCheese.position, 0.75f).SetEase(Ease.Linear).OnComplete(()=>{
			// The word's own cheese frame is hidden once the moving cheese covers its spot.
			wordCheese.gameObject.SetActive(false);
		});
	}
	
	void ChangeWordColor(GameObject cheese, GameObject word, float alfa)
	{
		SpriteRenderer cheeseRenderer = cheese.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
		SpriteRenderer wordRenderer = word.GetComponent<SpriteRenderer>();
		
		cheeseRenderer.DOFade(alfa, 1f).SetEase(Ease.Linear);
		wordRenderer.DOFade(alfa, 1f).SetEase(Ease.Linear);
	}
	
	private void MoveMouseToCheese(GameObject cheese)
	{
		mouse.setCurrentChildIndex(2);
		// The target is one unit left of the cheese at the mouse's own height, so it lands beside
		// the cheese instead of on it.
		Vector3 cheesePosition = new Vector3(cheese.transform.position.x - 1, mouse.transform.position.y);
		mouse.transform.DOJump(cheesePosition, 2.5f, 1, 1).SetEase(Ease.Linear).OnComplete(()=>{
			MouseTakeCheese(cheese);
		});
	}
	
	private void MouseTakeCheese(GameObject cheese)
	{
		mouse.setCurrentChildIndex(3);
		cheese.SetActive(false);
	}
	
	private void MoveMouseOutOfScreen()
	{
		mouse.setCurrentChildIndex(4);
		Vector3 outOfScreenPosition = new Vector3(mousePositionOutOfScreen, mouse.transform.position.y);
		mouse.transform.DOJump(outOfScreenPosition, 2.5f, 1, 1).SetEase(Ease.Linear).OnComplete(()=>{
			// The fade-out that ends this jump is what triggers doFadeScreen and, through it, the
			// next round.
			fadeScreen.FadeInOut(0.7f, 0.5f);
		});
	}
	
	private void doFadeScreen(FadeScreen target, FadeState state)
	{
		if(state == FadeState.INVISIBLE)
		{
			PutQuestion();
		}
	}
	
	private void PutQuestion()
	{
		// The counter goes up before the check, so with toAsk = 5 rounds 1 to 5 are played and the
		// sixth call ends the game.
		asked++;
		if(asked > toAsk)
		{
			Debug.Log("END GAME GOOD");
		  die(1);
 		  return;
		}
		
		// This removes the previous round's cheeses, including the plates detached in
		// MoveCheeseToWord.
		foreach(Transform cheese in cheeseOnScreen)
		{
			Destroy(cheese.gameObject);
		}
		cheeseOnScreen.Clear();
		cheeseBadClick = new List<GameObject>();
		
		CreateCheese();
		RandomWord();
		MoveMouseToStart();
		StartCoroutine(WaitToCanClick());
	}
	
	private IEnumerator WaitToCanClick()
	{
		// Only the first round is clickable at once. Later rounds wait half a second after the
		// fade.
		if(asked != 1)
			yield return new WaitForSeconds(0.5f);
		canClick = true;
	}
	
	private void CreateCheese()
	{
		for(int i = 0; i < cheesePositions.Length; i++)
		{
			Transform cheese = Instantiate(cheesePrefab, cheesePositions[i].position, Quaternion.identity);
			// Each cheese shows the word at its own position index, which is what the answer check
			// compares against.
			cheese.GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(i);
			cheese.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doCheeseClick;
			cheeseOnScreen.Add(cheese);
		}
	}
	
	private void RandomWord()
	{
		int wordIndex = wordSetsRandom.getRandom(false);
		
		wordSets.setCurrentChildIndex(wordIndex);
		// First a set is picked, then one word inside that set using that set's own randomizer.
		wordSets.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(wordSetRandomizerList[wordIndex].getRandom(false));
	}
	
	private void MoveMouseToStart()
	{
		mouse.setCurrentChildIndex(0);
		Vector3 startPosition = new Vector3(mousePositionLevelStart, mouse.transform.position.y);
		mouse.transform.position = startPosition;
	}
	
	/// <summary>
	/// This must run before the first RandomWord, which looks up these randomizers by set index.
	/// </summary>
	private void CreateRandomizers()
	{
		for(int i = 0; i < wordSets.children.Length; i++)
		{
			Randomizer wordSetRandonizer = new Randomizer (wordSets.children[i].GetComponent<ObjectSequence>().children, false);
 			wordSetRandomizerList.Add(wordSetRandonizer);
		}	
	}
}
