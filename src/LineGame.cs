/*
 * Steps through the prefabs in Levels, showing one InputHandler clone at a time. ShowLevel
 * destroys the previous clone and instantiates Levels[currentLevelIndex], and every fade that
 * reaches VISIBLE calls it, so the reload button and level completion both rebuild the board
 * behind the fade. Completion plays a sound and stars, and DoNext advances the index only when the
 * stars' ParticleSystemDone fires.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Sound;

public class LineGame : MainGameScript
{
    public AudioClip GoodFX;

    public Transform ReloadButton;

    public InputHandler[] Levels;

    private FadeScreen fsCreen;

    public int currentLevelIndex;

    public ParticleSystemCleaner StarsFX;

    InputHandler CurrentLevel;

    /// <summary>
    /// Guards only the reload button; it turns false on a reload press or a finished level and
    /// turns true again when the fade returns to INVISIBLE.
    /// </summary>
    public bool canClick=true;


    SoundManager sManager;
    SoundClip GoodFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        fsCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fsCreen.FadeEvent += DoFadeEvent;

        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += LineGame_ReloadEvent;

        ShowLevel();
    }

    private void LineGame_ReloadEvent(GameObject target, MouseEventType type)
    {
        if (type==MouseEventType.PRESSED)
        {
            if (canClick == false)
            {
                return;
            }

            canClick = false;
            fsCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    private void DoFadeEvent(FadeScreen target,FadeState state)
    {
        if (state==FadeState.VISIBLE)
        {
            ShowLevel();
        }

        if (state==FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }

    void NextLevel()
    {
        GoodFXClip.Play();

        canClick = false;
        ParticleSystemCleaner stars = Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
        stars.ParticleSystemDone += DoNext;        
    }
    
    void DoNext(ParticleSystemEvent target)
    {
        currentLevelIndex++;

        // With three levels, finishing index 2 makes the index 3, which ends the game with die(1)
        // instead of fading.
        if (currentLevelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }
        else
        {
            fsCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    void ShowLevel()
    {
        if (CurrentLevel!=null)
        {
            Destroy(CurrentLevel.gameObject);
        }

        // A reload leaves currentLevelIndex unchanged, so the same level is rebuilt from its
        // prefab.
        CurrentLevel = Instantiate(Levels[currentLevelIndex], Levels[currentLevelIndex].transform.position, Quaternion.identity);
        CurrentLevel.gameObject.SetActive(true);
        CurrentLevel.LevelDone += NextLevel;
    }



   
}
