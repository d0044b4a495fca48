/*
 * Plays a series of BooringLevelManager prefabs, one instance at a time, and connects each level's
 * events to sounds, effects, the collected count and lives. The animal button toggles between play
 * and pause. A screen fade changes levels: its VISIBLE callback instantiates the level at
 * currentLevelIndex, and its INVISIBLE callback turns clicks back on. canClick blocks both buttons
 * during transitions. Going past the last level calls die(1), and running out of lives calls
 * die(0).
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;

public class FanGameMainScript : EduUtils.Interface.MainGameScript {

	public bool canClick = true;

	public LifeHUD lifeHud;

	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip ClickFX;
	public BooringLevelManager[] Levels;

	public ParticleSystemCleaner PoofFX;
	public ParticleSystemCleaner StarsFX;

	public ObjectSequence AnimalButton;

	public Transform ReloadButton;

	public int currentLevelIndex;

	BooringLevelManager CurrentLevel;

	FadeScreen FSCreen;

	SoundManager sManager;
	SoundClip GoodFXClip, BadFXClip, ClickFXClip;

	// Use this for initialization
	void Start ()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		BadFXClip = sManager.addSound(BadFX, "SFX");
		ClickFXClip = sManager.addSound(ClickFX, "SFX");

        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DoReload;

		FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreenEvent;

		AnimalButton.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += FanGameMainScript_MouseEvent;

		ShowLevel ();
	}

	void FanGameMainScript_MouseEvent (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick) 
		{

			ClickFXClip.Play ();

			// Child 0 stands for the play state. A click at 0 plays and switches the button to 1,
			// and a click at 1 pauses and switches it back.
			if (AnimalButton.CurrentChildIndex == 0) {
				CurrentLevel.Play ();
			} else 
			{
				CurrentLevel.Pause ();
			}
			AnimalButton.setCurrentChildIndex(AnimalButton.CurrentChildIndex==0?1:0);
		}
	}
	
	void FSCreenEvent (FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
			ShowLevel ();
		
		if (state == FadeState.INVISIBLE) {
			
			canClick = true;

		}
	}
			
	void GameDone()
	{
		GoodFXClip.Play ();
		canClick = false;

		// Incremented before the fade, so the VISIBLE callback's ShowLevel instantiates the next
		// prefab.
		currentLevelIndex++;

		if (currentLevelIndex >= Levels.Length)
		{
			DOTween.KillAll (false);

			Debug.Log ("END GAME GOOD!");
			canClick = false;

			die (1);

		} else {
			// canClick stays false until the fade's INVISIBLE state.
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}

	void ShowLevel()
	{
		if (CurrentLevel != null)
			Destroy (CurrentLevel.gameObject);

		CurrentLevel = Instantiate (Levels [currentLevelIndex], new Vector3(0,0,0), Quaternion.identity);
		CurrentLevel.gameObject.SetActive (true);

		CurrentLevel.LevelDone += GameDone;
		CurrentLevel.HitEvent += HitDone;
		CurrentLevel.RestartAction += CurrentLevel_RestartAction;

		AnimalButton.setCurrentChildIndex (0);
	}

	void CurrentLevel_RestartAction ()
	{

		// Reached when a run ends with fans still uncollected. The level is reloaded and no life
		// is lost.
		TakeLife (true);
	}

	void HitDone(BooringLevelManager.HitType type, Transform hitTarget)
	{
		switch (type) 
		{
			case BooringLevelManager.HitType.fan:
				Instantiate(StarsFX, hitTarget.position, Quaternion.identity);
				GoodFXClip.Play();
				CurrentLevel.collected++;
				Destroy(hitTarget.gameObject);
			break;					
			
		case BooringLevelManager.HitType.midPoint:
				Destroy(hitTarget.gameObject);
			break;

		case BooringLevelManager.HitType.stone:
				Instantiate(PoofFX, hitTarget.position, Quaternion.identity);      
				// A stone is removed when hit, while an obstacle stays in place. Both cost a life.
				Destroy (hitTarget.gameObject);
				TakeLife (false);
			break;
		
			case BooringLevelManager.HitType.obstacle:
				Instantiate(PoofFX, hitTarget.position, Quaternion.identity);

				TakeLife (false);

			break;
		}
	}

	void TakeLife(bool restart)
	{
		BadFXClip.Play ();
		
		if (restart) {
			
			// Goes through the canClick guard, so no reload happens while a fade is already
			// running.
			DoReload (null, MouseEventType.CLICK);

		} else 
		{
			Debug.Log ("Take life!");
			
			// decreaseLifes returns the remaining count. At zero or below, all tweens stop and the
			// game ends.
			if (lifeHud.decreaseLifes () <= 0) 
			{
				DOTween.KillAll (false);
				CurrentLevel.Pause();

				die (0);


				return;
			}
		}
	}

	void DoReload(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick) {
			canClick = false;
			// Stopping the level freezes its Update and drag handling until the fade replaces it.
			// The index is unchanged, so the same level is rebuilt.
			CurrentLevel.stop = true;
			DOTween.KillAll (false);
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}
}
