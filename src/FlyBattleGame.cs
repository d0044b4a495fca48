/*
 * Runs the game as a chain of battle levels. Start registers four sound effects, creates a fade
 * screen that starts invisible, subscribes to the energy manager's events and builds the first
 * level. When a level reports it is done, the index advances and a fade in and out runs. The
 * fade's VISIBLE state builds the next level and its INVISIBLE state re-initialises the manager.
 * Running past the last level ends the game with die(1), and the manager's GameBad ends it with
 * die(0).
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.UI;

public class FlyBattleGame : MainGameScript {

    public AudioClip GoodFX, BadFX, ShootFX, NoAmmoFX;

    public LevelBattleManager[] Levels;
    public EnergyElementsManager Manager;

    private LevelBattleManager currentLevel;
    private FadeScreen FSCreen;
    public int currentLevelIndex = 0;
    SoundManager sManager;

    SoundClip GoodFXClip, BadFXClip, ShootFXClip, NoAmmoFXClip;

    // Use this for initialization
    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ShootFXClip = sManager.addSound(ShootFX, "SFX");
        NoAmmoFXClip = sManager.addSound(NoAmmoFX, "SFX");

        // Starting INVISIBLE lets the first level, built at the end of Start, show without a fade.
        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        Manager.GameBad += EndBadEvent;
        Manager.Shoot += Manager_Shoot;
        Manager.TakeLifeEvent += Manager_TakeLifeEvent;
        ShowLevel();
    }

    private void Manager_TakeLifeEvent()
    {
        BadFXClip.Play();
    }

    /// <summary>
    /// The shoot sound plays on every shot with ammo, but the no-ammo sound is not restarted while
    /// it is still playing, so repeated empty shots do not stack it.
    /// </summary>
    private void Manager_Shoot(bool hasAmmo)
    {
        if (hasAmmo)
            sManager.Play(ShootFXClip);
        else
        {
            if (!sManager.IsPlaying(NoAmmoFXClip))
                sManager.Play(NoAmmoFXClip);
        }
    }

    private void EndBadEvent()
    {
        BadFXClip.Play();
        Debug.Log("END GAME BAD!");
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);

        // Both endings check gameIsDead, so die is called at most once.
        if (!gameIsDead)
            die(0);
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        // The level index has already been advanced by CurrentLevel_LevelDone, so VISIBLE builds the
        // next level.
        if(state == FadeState.VISIBLE)
        {
            ShowLevel();
        }

        if(state == FadeState.INVISIBLE)
        {
            Manager.Init();
        }
    }

    void ShowLevel()
    {
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);

        // Each level is a fresh copy of Levels[currentLevelIndex]. CurrentLevel_LevelDone keeps
        // the index below Levels.Length before this runs again.
        currentLevel = Instantiate(Levels[currentLevelIndex], Vector3.zero, Quaternion.identity);
        currentLevel.gameObject.SetActive(true);
        // Each new copy gets its own subscription, and the previous copy is destroyed just above.
        currentLevel.LevelDone += CurrentLevel_LevelDone;
    }

    private void CurrentLevel_LevelDone()
    {
        GoodFXClip.Play();
        currentLevelIndex++;
        // With three levels, finishing the third sets the index to 3, so the game ends with die(1)
        // and no fade runs.
        if(currentLevelIndex >= Levels.Length)
        {
            if (currentLevel != null)
                Destroy(currentLevel.gameObject);
            
            Debug.Log("END GAME GOOD!");
            if (!gameIsDead)
                die(1);

            return;
        }

        // No level is built here; the fade's state events in FSCreen_FadeEvent swap the level and
        // re-initialise the manager.
        FSCreen.FadeInOut(0.7f, 0.5f);
    }
}
