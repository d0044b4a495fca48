/*
 * Drives one cat-and-dog match. It waits for the character selector to report a pick, then spawns
 * a randomly chosen level prefab and wires its events to sound effects. It ends the game with
 * die(0) when the player's animal dies and with die(1) otherwise. The selector's fade comes first,
 * and ShowLevel runs only after that fade has cleared.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Model;
using EduUtils.Interface;
using System;

public class CatDogBattle : MainGameScript {
  public AudioClip GoodFX;
  public AudioClip BadFX;
  public AudioClip SwishFX;
  public BattleLevelManager[] Levels;
  public BattleCharacterSelector selector;
	public int currentLevelIndex;

  private BattleLevelManager currentLevel;
  private FadeScreen FSCreen;
  private SoundManager sManager;
  private SoundClip GoodFXClip;
  private SoundClip BadFXClip;
  private SoundClip SwishFXClip;

  private void Start()
  {
    // The sound manager is reset before the clips are added, so each run starts with only these
    // three effects registered.
    SoundManager.reset ();
    sManager = SoundManager.getInstance ();
    GoodFXClip = sManager.addSound(GoodFX, "SFX");
    BadFXClip = sManager.addSound(BadFX, "SFX");
    SwishFXClip = sManager.addSound(SwishFX, "SFX");

    FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
    FSCreen.FadeEvent += FSCreen_FadeEvent;

    selector.SelectedDone += ShowLevel;
  }

  private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
  {
    if(state == FadeState.INVISIBLE)
    {
      die(1);
    }
  }

  private void ShowLevel(int charIndex)
  {
    // Any level left from an earlier pick is removed before the new one is spawned.
    if(currentLevel != null)
    {
      Destroy(currentLevel.gameObject);
    }

	// The upper bound is exclusive for integers, so with three levels the index is 0, 1 or 2.
	currentLevelIndex = UnityEngine.Random.Range (0, Levels.Length);

	currentLevel = Instantiate(Levels[currentLevelIndex], Vector3.zero, Quaternion.identity);
    currentLevel.gameObject.SetActive(true);
    currentLevel.Init(charIndex);
    // The handlers are attached after Init, so they are in place before any throw can finish.
    currentLevel.LevelDone += CurrentLevel_LevelDone;
    currentLevel.ThrewEvent += CurrentLevel_ThrewEvent;
    currentLevel.HitEvent += CurrentLevel_HitEvent;
  }

  private void CurrentLevel_HitEvent(bool hit)
  {
    // The argument is true only when the player's animal scored a hit. Misses and hits taken both
    // play the bad sound.
    if(hit)
    {
      GoodFXClip.Play();
    } else
    {
      BadFXClip.Play();
    }
  }

  private void CurrentLevel_ThrewEvent()
  {
    SwishFXClip.Play();
  }

  /// <summary>
  /// playerDeath is true when the player's animal died, which ends the game as lost.
  /// </summary>
  private void CurrentLevel_LevelDone(bool playerDeath)
  {
    if(playerDeath)
    {
      BadFXClip.Play();
      Debug.Log("END GAME BAD!");
	  Destroy(currentLevel.gameObject);
	  // Stopping every tween keeps running tweens from touching objects after the level has been
	  // destroyed and the game has ended.
	  DOTween.KillAll();
	  die(0);

    } else
    {
      GoodFXClip.Play();
      Debug.Log("END GAME GOOD!");
	  Destroy(currentLevel.gameObject);
	  DOTween.KillAll();
	  die(1);
    }
  }

}
