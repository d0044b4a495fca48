/*
 * Counts collected stars, shows the counts, and opens the exit once enough are gathered. Start
 * hooks each star's destroy event to DestroyDone, which raises the count and calls SetCadruIndex
 * to test whether the exit opens. When the character enters the exit trigger, DoExit freezes input
 * on this object, the rotation panel and main, then either raises LevelDone after 1s or raises
 * ReloadLevelEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine.Events;

public class LevelManager : MonoBehaviour {

	public event UnityAction LevelDone;
	public event UnityAction ReloadLevelEvent;
	public event UnityAction ClickDone;
	public event UnityAction CollectEvent;

	public PanelRotController Rot;
	public DegeticaController Degetica;

	public ObjectSequenceNumberDisplay ToCollect;
	public ObjectSequenceNumberDisplay Collected;

	public RotateProperMain main;
	public Transform ExitWall;

	public int toCollectIndex;
	public int collectedIndex;
	/// <summary>
	/// When false, the target is one fewer than the number of stars. With 5 stars the display shows
	/// 4 and the exit opens at 4.
	/// </summary>
	public bool needToCollectAll;

	public Transform ExitTransform;
	public StarsEventController[] Stars;

	/// <summary>
	/// exited makes DoExit run at most once, and open is set only by SetCadruIndex.
	/// </summary>
	bool exited, open;

	public bool canClick = true;

	void Start () {
		// Set before SetCadruIndex and SetNumberPositition, so those first calls see every star.
		toCollectIndex = Stars.Length;

		SetCadruIndex();

		SetNumberPositition();

		ExitTransform.gameObject.SetActive(false);
		ExitTransform.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += DoExit;

		foreach (StarsEventController _star in Stars)
		{
			_star.StarDestroyEvent += DestroyDone;
		}
	}

	/// <summary>
	/// The trigger is ignored until the exit has opened. exited is set on both the finish and the
	/// reload outcome.
	/// </summary>
	void DoExit(ColliderEventSystem eventTarget, Collider2D other){
		if(exited || !open){
			return;
		}

		// Input is shut off on this object, main and Rot before the outcome is known, so the
		// reload path leaves it off as well.
		Degetica.coll.enabled = false;
		canClick = false;
		main.canClick = false;
		Rot.canClick = false;

		if(needToCollectAll){
			if(collectedIndex >= toCollectIndex){
				//END LEVEL WITH ALL STARS
				Debug.Log("END LEVEL GOOD!");
				StartCoroutine(FallsDown());
			}else{
				if(ReloadLevelEvent != null){
					ReloadLevelEvent();
				}
				Debug.Log("You have to collect all the stars. Reload level!");
			}
		}else{
			if(collectedIndex >= 1){
				//END LEVEL WITH SOME STARS
				Debug.Log("END LEVEL GOOD!");
				StartCoroutine(FallsDown());
			}else{
				if(ReloadLevelEvent != null){
					ReloadLevelEvent();
				}
				Debug.Log("You have not collected any stars. Reload level!");
			}
		}

		exited = true;
	}

	public void DoClick(){
		if(ClickDone != null){
			ClickDone();
		}
	}

	IEnumerator FallsDown(){
		// The 1s pause comes before LevelDone is raised.
		yield return new WaitForSeconds(1);
		
		if(LevelDone != null){
			LevelDone();
		}
	}

	/// <summary>
	/// Only a collected star counts and re-tests the exit; a lost star is just logged.
	/// </summary>
	void DestroyDone(bool collected){
		if(collected){
			Debug.Log("Good!");
			collectedIndex++;

			SetCadruIndex();

			if(CollectEvent != null){
				CollectEvent();
			}
		}else{
			Debug.Log("BAD...you lost a star");
		}
	}

	void SetNumberPositition(){
		// Uses the same target formula as SetCadruIndex. Single-digit targets move numbers[1] to a
		// fixed local position.
		ToCollect.setNumber(needToCollectAll ? toCollectIndex : toCollectIndex - 1);
		if(ToCollect.currentNumber < 10){
			ToCollect.numbers[1].transform.localPosition = new Vector3(0,-.2399998f,0);
		}
	}

	void SetCadruIndex(){
		Collected.setNumber(collectedIndex);

		int _toCheck = needToCollectAll ? toCollectIndex : toCollectIndex - 1;
		// Once open, the exit is never closed again here.
		if(collectedIndex >= _toCheck){
			ExitTransform.gameObject.SetActive(true);
			ExitWall.gameObject.SetActive(false);
			open = true;
		}
	}
}
