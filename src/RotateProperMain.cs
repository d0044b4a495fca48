/*
 * Plays a series of LevelManager prefabs, each built at its prefab's own position, and connects
 * their events to sounds, completion and reload. Both the reload button and a level's
 * ReloadLevelEvent fade the screen and rebuild the same index. GameDone increments the index
 * first, so the fade brings in the next level. Past the last level it destroys the instance and
 * calls die(1).
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Events;

public class RotateProperMain : EduUtils.Interface.MainGameScript {

	public bool canClick = true;
	public UnityEngine.AudioClip GoodFX;
	public UnityEngine.AudioClip ClickFX;
	public LevelManager[] Levels;

	public Transform ReloadButton;

	public int currentLevelIndex;
	LevelManager currentLevel;

	FadeScreen FSCreen;

	SoundManager sManager;
	SoundClip GoodFXClip,ClickFXClip;

	// Use this for initialization
	void Start () {

        SoundManager.reset();

        sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		ClickFXClip = sManager.addSound(ClickFX, "SFX");

        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ReloadLevel;

		FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += DoFade;

		ShowLevel();
	}

	void DoFade (FadeScreen target, FadeState state)
	{
		// The mid-fade state changes nothing here.
		if (state == FadeState.IN_TRANSITION)
			return;

		if (state == FadeState.VISIBLE) {
			ShowLevel();
		}
		
		if (state == FadeState.INVISIBLE) 
		{
			// Clicks come back only once the new level is fully shown.
			canClick = true;

		}
	}

	void ReloadLevel (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick) {
			
			ClickFXClip.Play();
			// Blocks repeated reloads until the fade reaches INVISIBLE.
			canClick = false;

			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}

	void ShowLevel()
	{
		if (currentLevel != null)
			Destroy (currentLevel.gameObject);
		
		// Keeps the level at its prefab's own position.
		currentLevel = Instantiate(Levels[currentLevelIndex], Levels[currentLevelIndex].transform.position, Quaternion.identity);
		currentLevel.gameObject.SetActive (true);

		currentLevel.LevelDone += GameDone;
		currentLevel.ClickDone += CurrentLevel_ClickDone;
		currentLevel.CollectEvent += DoGoodFX;
		currentLevel.ReloadLevelEvent += CurrentLevel_ReloadLevelEvent;

	}

	void CurrentLevel_ClickDone ()
	{
		ClickFXClip.Play();
	}

	void DoGoodFX ()
	{
		GoodFXClip.Play ();
	}

	void CurrentLevel_ReloadLevelEvent ()
	{
		// Forces the guard open so a reload requested by the level is never skipped.
		canClick = true;
		ReloadLevel (null, MouseEventType.CLICK);
	}

	void GameDone()
	{
		GoodFXClip.Play ();

		currentLevelIndex++;

		if (currentLevelIndex >= Levels.Length) {

			if (currentLevel != null)
				Destroy (currentLevel.gameObject);

			Debug.Log ("END GAME GOOD!");

			die (1);

		} else {
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}
}
