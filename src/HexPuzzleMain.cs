/*
 * Runs a series of drag-and-drop hex puzzle levels by instantiating one level prefab at a time and
 * listening to its events. A fade screen hides each swap. Reload and level completion both call
 * FadeInOut. When the fade reaches VISIBLE the level is rebuilt, and when it returns to INVISIBLE
 * the reload button works again. Finishing a level plays a sound and a star effect, and that
 * effect's completion advances levelIndex. After the last level the game ends with die(1).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Common;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;


public class HexPuzzleMain : MainGameScript
{
	public AudioClip GoodFX;
	public AudioClip dropFX;
	public Transform ReloadButton;
    public LevelHexManager[] Levels;
    public ParticleSystemCleaner StarsFX;
    LevelHexManager currentLevel;
    FadeScreen FSCreen;
    public int levelIndex = 0;

	EduUtils.Sound.SoundManager sManager;
	SoundClip GoodFXClip;
	SoundClip DropFXClip;


	/// <summary>
	/// Gates the reload button. It is cleared while a fade runs and once a level reports its final
	/// drop, and set again when the fade clears.
	/// </summary>
	public bool canClick = true;

    // Use this for initialization
    void Start()
    {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		DropFXClip = sManager.addSound(dropFX, "SFX");

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += DoFade;

		ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DoReload;
       

        ShowLevel();
    }

	void DoReload (GameObject target, MouseEventType type){
		if (type == MouseEventType.DOWN && canClick) {
			canClick = false;
			currentLevel.enabled = false;
			FSCreen.FadeInOut (0.7f,0.5f);
		}
	}

    void DoFade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            ShowLevel();
        }

		if (state == FadeState.INVISIBLE) {
			canClick = true;
		}
    }

    void ShowLevel()
    {
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);


		// Levels holds prefabs, and levelIndex must stay below Levels.Length. ParticleDone checks
		// this before it fades to the next level.
		currentLevel = Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
		currentLevel.gameObject.SetActive (true);
        currentLevel.DoneLevel += LevelDOne;
		currentLevel.DropDone += CurrentLevel_DropDone;
    }

	/// <summary>
	/// PartDone sends false and then true on the final drop, so the last drop still plays its sound
	/// before reload is locked.
	/// </summary>
	void CurrentLevel_DropDone (bool done)
	{
		if (done) {
			canClick = false;
			return;
		}
		sManager.Play (DropFXClip);
	}

	void LevelDOne()
    {
		GoodFXClip.Play();
        ParticleSystemCleaner pszObj = Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
        pszObj.ParticleSystemDone += ParticleDone;
    }

    void ParticleDone(ParticleSystemEvent target)
    {
        levelIndex++;

        if (levelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }


        FSCreen.FadeInOut(.7f, .5f);
    }
}
