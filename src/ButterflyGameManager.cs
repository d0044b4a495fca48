/*
 * Runs a matching round in which butterflies fly in carrying a random group and child index, and
 * the player picks one butterfly and one colour group to fire a bullet at it. Start registers
 * sounds, hooks group clicks and builds one Randomizer per wordsGroup entry, then PutQuestion
 * spawns a round through CreateButterfly and PutWord. Clicks fill tempButterfly and tempGroup, and
 * once both are set CheckCombination starts the CheckAnswer coroutine. A match flies the butterfly
 * out and counts a hit in CheckLevel, while a mismatch costs a life through TakeLife. canClick
 * blocks input while spawning and while an answer plays out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;

using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class ButterflyGameManager : MainGameScript{

	public AudioClip goodFX, badFX, clickFX;

	public LifeHUD lifeHUD;

	public ObjectSequence[] wordsGroup;
	/// <summary>
	/// Filled in Start in the same order as wordsGroup, because PutWord indexes this list with the
	/// group index it drew.
	/// </summary>
	private List<Randomizer>randomizerList = new List<Randomizer>();
	
	public ButterflyPrefabScript butterflyPrefab;
	public Transform[] butterflyPositionIn, butterflyPositionOut;
	/// <summary>
	/// List position equals spawn slot, so IndexOf(butterfly) selects its entry in
	/// butterflyPositionOut and its bullet path.
	/// </summary>
	private List<ButterflyPrefabScript>butterflyOnScreen = new List<ButterflyPrefabScript>();
	[ReadOnly]
	public ButterflyPrefabScript tempButterfly;
	public ObjectSequence[] groups;
	public ObjectSequence patrocle;
	public Transform gun, gunPosition, bulletStartPosition;
	public ObjectSequence gunColor;
	public ObjectSequence bulletPrefab;
	public ParticleSystem starFXPrefab;
		
	[ReadOnly]
	public ObjectSequence tempGroup;

	/// <summary>
	/// PutQuestion increments asked before testing it, so with toAsk = 3 the fourth call ends the
	/// game with die(1).
	/// </summary>
	public int toAsk;
	[ReadOnly]
	public int asked, butterflyHits;

	private Randomizer groupRandom;
	/// <summary>
	/// Cleared by CheckCombination and set again by CheckLevel, by the bad branch of CheckAnswer or
	/// at the end of CreateButterfly.
	/// </summary>
	private bool canClick;

	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip, clickFXClip;
	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX,"SFX");
		badFXClip = sManager.addSound(badFX,"SFX");
		clickFXClip = sManager.addSound(clickFX,"SFX");
				
		// Each group gets a SequenceMouseEvent, and its MouseEvent is routed to doGroupClick.
		for (int i = 0; i < groups.Length; i++)
			groups[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doGroupClick;

		for (int i = 0; i < wordsGroup.Length; i++){
			Randomizer _r = new Randomizer(wordsGroup[i].children);
			randomizerList.Add(_r);
		}

		PutQuestion();
	}

	/// <summary>
	/// HoverTarget(1) runs first so that the previous selection's dimmed items return to full alpha
	/// before the selection changes. The click sound plays only when no butterfly is chosen yet;
	/// otherwise this click completes the pair and CheckAnswer supplies the sound.
	/// </summary>
	void doGroupClick (ObjectSequence target, MouseEventType type){
		if(type == MouseEventType.DOWN && canClick){
			HoverTarget(1);
			if (tempButterfly == null){
				sManager.Play(clickFXClip);
			}

			// Clicking the group that is already selected toggles it off. A butterfly selection,
			// by contrast, cannot be undone.
			if(target == tempGroup){
				//deselect
				gunColor.setCurrentChildIndex(4);
				tempGroup = null;
			}else{
				tempGroup = target;
				// The group's current child index doubles as gun colour, bullet colour and the
				// answer compared in CheckCombination.
				gunColor.setCurrentChildIndex(tempGroup.CurrentChildIndex);
				HoverTarget(.25f);
				CheckCombination();
			}
		}
	}

	void doButterflyClick(ButterflyPrefabScript target, MouseEventType type){
		if(type == MouseEventType.DOWN && canClick){
			// The butterfly stays locked until ResetTempTarget runs at the end of CheckAnswer.
			if(tempButterfly != null){
				//can't select
				return;
			}else{
				HoverTarget(1);
				if (tempGroup == null){
					sManager.Play(clickFXClip);
				}

				tempButterfly = target;
				HoverTarget(.25f);
				CheckCombination();
			}
		}
	}

	/// <summary>
	/// Fades every butterfly and group except the selected ones to alfa over .5s, with butterfly
	/// frames fading over .25s. Passing 1 restores full visibility and .25 dims. A side with no
	/// selection is left untouched.
	/// </summary>
	void HoverTarget(float alfa){
		if(tempButterfly != null){
			for (int i = 0; i < butterflyOnScreen.Count; i++)
			{
				if(tempButterfly != butterflyOnScreen[i]){
					SpriteRenderer _sprRenderer = butterflyOnScreen[i].butterfly.CurrentChild.GetComponent<SpriteRenderer>();
					ChangeButterflyFrameColor(butterflyOnScreen[i], alfa);
					_sprRenderer.DOFade(alfa,.5f).SetEase(Ease.Linear);
				}
			}			
		}
		if(tempGroup != null){
			for (int i = 0; i < groups.Length; i++)
			{
				if(tempGroup != groups[i]){
					SpriteRenderer _sprRenderer = groups[i].CurrentChild.GetComponent<SpriteRenderer>();
					_sprRenderer.DOFade(alfa,.5f).SetEase(Ease.Linear);
				}
			}	
		}
	}

	void CheckCombination(){
		if(tempButterfly != null && tempGroup != null){
			canClick = false;
			// For example, a group at child index 2 matches only a butterfly whose wordGroup is at
			// child index 2.
			bool good = tempGroup.CurrentChildIndex == tempButterfly.wordGroup.CurrentChildIndex;
			StartCoroutine(CheckAnswer(good));
		}
	}

	/// <summary>
	/// The 1s waits cover the 1s gun rotation started by PatrocleLookAt before each bullet is
	/// created.
	/// </summary>
	IEnumerator CheckAnswer(bool good){
		PatrocleLookAt(tempButterfly.transform);
		if(good){
			tempButterfly.wordGroup.GetCurrentSavedComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(1);
			yield return new WaitForSeconds(1);
			ButterflyBullet _bullet = CreateBullet();
			_bullet.MoveBulletGood(tempButterfly.transform);
			MovePatrocleInStartPoint();
			yield return new WaitForSeconds(_bullet.durationGood);

			patrocle.setCurrentChildIndex(1);
			sManager.Play(goodFXClip);
			Instantiate(starFXPrefab,tempButterfly.transform.position,Quaternion.identity);
			tempButterfly.butterfly.setCurrentChildIndex(tempGroup.CurrentChildIndex);
			yield return new WaitForSeconds(.5f);
			ChangeButterflyFrameColor(tempButterfly, 0);
			yield return new WaitForSeconds(.5f);
			// The butterfly leaves through its own out slot, and CheckLevel runs only after this
			// 1s tween, so input stays off until then.
			tempButterfly.transform.DOMove(butterflyPositionOut[butterflyOnScreen.IndexOf(tempButterfly)].position,1).SetEase(Ease.Linear).OnComplete(CheckLevel);
		}else{
			yield return new WaitForSeconds(1);
			ButterflyBullet _bullet = CreateBullet();
			Vector3[]_path = _bullet.GetBulletPath(butterflyOnScreen.IndexOf(tempButterfly));
			_bullet.MoveBulletBad(_path);
			MovePatrocleInStartPoint();
			yield return new WaitForSeconds(_bullet.durationBad);
			
			patrocle.setCurrentChildIndex(2);
			TakeLife();
			sManager.Play(badFXClip);
			patrocle.CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(tempGroup.CurrentChildIndex);
			yield return new WaitForSeconds(.5f);
			// Only the bad branch re-enables input here.
			canClick = true;
		}
		// Must run before ResetTempTarget, because HoverTarget only acts on non-null selections.
		HoverTarget(1);
		ResetTempTarget();
		yield return new WaitForSeconds(1);
		// In the good branch this resets patrocle only if CheckLevel has already re-enabled input;
		// at a round end CheckLevel resets it itself.
		if(canClick){
			patrocle.setCurrentChildIndex(0);
		}
	}

	void TakeLife(){
		// decreaseLifes returns the lives left, and zero or fewer ends the game with die(0).
		if (lifeHUD.decreaseLifes() <= 0){
			//END WITH BAD
			Debug.Log("End Game Bad");
			die(0);
			return;
		}
	}

	ButterflyBullet CreateBullet(){
		ObjectSequence _bullet = Instantiate(bulletPrefab, bulletStartPosition.position, Quaternion.identity);
		ButterflyBullet _bulletScripr = _bullet.GetComponent<ButterflyBullet>();
		// Relies on tempGroup being set, which CheckCombination guarantees before CheckAnswer
		// starts.
		_bulletScripr.SetBulletColor(tempGroup.CurrentChildIndex);
		return _bulletScripr;
	}

	void CheckLevel(){
		butterflyHits++;
		// A round ends at exactly five hits, whatever the number of spawned butterflies. canClick
		// stays false here until CreateButterfly re-enables it.
		if(butterflyHits == 5){
			//END WITH GOOD PUT ANOTHER QUESTION
			patrocle.setCurrentChildIndex(0);
			PutQuestion();
			return;
		}
		canClick = true;
	}
	
	void ResetTempTarget(){
		tempGroup = null;
		tempButterfly = null;
	}

	void MovePatrocleInStartPoint(){
		gunColor.setCurrentChildIndex(4);
		PatrocleLookAt(gunPosition);
	}

	void PatrocleLookAt(Transform target){
		// Aims the gun from gunPosition toward target. A target 1 right and 1 up gives Atan2(1,1)
		// = 45 degrees. Aiming at gunPosition itself gives Atan2(0,0) = 0, which is how
		// MovePatrocleInStartPoint resets the gun.
		Vector3 _relativePos = target.position - gunPosition.position;
		float _angle = Mathf.Atan2(_relativePos.y, _relativePos.x) * Mathf.Rad2Deg;

		Vector3 _angleRot = new Vector3(0,0,_angle);

		gun.DORotate(_angleRot,1).SetEase(Ease.Linear);
	}

	void PutQuestion(){
		asked++;
		if(asked > toAsk){
			//END WITH GOOD
			Debug.Log("END GAME GOOD");
			die(1);
			return;
		}
		butterflyHits = 0;
		// The previous round's butterflies are destroyed before the list is cleared and refilled.
		for (int i = 0; i < butterflyOnScreen.Count; i++)
		{
			Destroy (butterflyOnScreen[i].gameObject);
		}
		butterflyOnScreen.Clear();
		StartCoroutine(CreateButterfly());		
	}

	IEnumerator CreateButterfly(){
		// Spawns one butterfly per out slot every .1s, so butterflyPositionIn needs at least as
		// many entries. Each butterfly tweens in over 1.5s after a random delay of up to .2s.
		for (int i = 0; i < butterflyPositionOut.Length; i++)
		{
			ButterflyPrefabScript _currentButterfly = Instantiate(butterflyPrefab,butterflyPositionOut[i].position, Quaternion.identity);
			_currentButterfly.gameObject.AddComponent<ButterflyMouseGeneric>().MouseEvent += doButterflyClick;
				
			butterflyOnScreen.Add(_currentButterfly);
			
			yield return new WaitForSeconds(.1f);
			
			_currentButterfly.transform.DOMove(butterflyPositionIn[i].position,1.5f).SetEase(Ease.Linear).SetDelay(Random.Range(0,.2f));
		}
		
		// Words are assigned once every butterfly exists. Frames fade in after 1.5s, and input
		// opens .5s later.
		PutWord(butterflyOnScreen);
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < butterflyOnScreen.Count; i++)
		{
			ChangeButterflyFrameColor((butterflyOnScreen[i]), 1);
		}

		yield return new WaitForSeconds(.5f);
		canClick = true;
	}

	void ChangeButterflyFrameColor(ButterflyPrefabScript butterfly, float alfa){
		SpriteRenderer[] _spriteRenderer = butterfly.frame.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer item in _spriteRenderer)
		{
			item.DOFade(alfa,.25f).SetEase(Ease.Linear);
		}
	}

	void PutWord(List<ButterflyPrefabScript> butterflies){
		// A fresh Randomizer over wordsGroup is built every round. When it runs out it is reset,
		// so rounds with more butterflies than groups repeat group indices.
		groupRandom = new Randomizer(wordsGroup);
		for (int i = 0; i < butterflies.Count; i++)
		{
			int _index;
			ObjectSequence _word = butterflies[i].wordGroup;
			if(!groupRandom.randomRule.hasNumbersLeft()){
				groupRandom.randomRule.Reset();
			}
			_index = groupRandom.getRandom();
			_word.setCurrentChildIndex(_index);
			// The drawn group index picks the wordGroup child, and that group's own Randomizer
			// picks the nested child shown inside it.
			_word.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(randomizerList[_index].getRandom());
		}
	}
}
