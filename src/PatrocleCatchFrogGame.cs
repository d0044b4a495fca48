/*
 * Plays the levels in sequence: Start loads sounds, creates a fade screen and shows
 * Levels[levelIndex]. When a level reports done, a sound and star effect play, and once the
 * particles finish the index advances and a fade covers the switch; after the last level the game
 * ends with die(1).
 */
using UnityEngine;

using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Events;

public class PatrocleCatchFrogGame : MainGameScript
{
   public AudioClip GoodFX;
   public AudioClip ClickFX;
   public AudioClip[] ButtonSounds;

   public LevelGridManager[] Levels;
   public ParticleSystemCleaner starsFX;
   /// <summary>
   /// Public start index, read by the first ShowLevel call in Start.
   /// </summary>
   public int levelIndex;
   LevelGridManager currentLevel;
   FadeScreen FSCreen;

    SoundManager sManager;
    SoundClip GoodFXClip;
    SoundClip ClickFXClip;
  /// <summary>
  /// Indexed by the int value of ClickType, so ButtonSounds must follow BARKING, SHORN, JUMP order.
  /// </summary>
  SoundClip[] ButtonSoundClips;

    void Start()
    {
      SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound( GoodFX, "SFX" );
        ClickFXClip = sManager.addSound( ClickFX, "SFX" );

      ButtonSoundClips = new SoundClip[ButtonSounds.Length];

      for (int i = 0; i < ButtonSounds.Length; i++)
      {
         ButtonSoundClips[i]= sManager.addSound( ButtonSounds[i], "SFX" );
      }

      FSCreen = FadeScreen.CreateFadeScreen( FadeState.INVISIBLE, "foreground9" );
      FSCreen.FadeEvent += DoFade;
        ShowLevel();
    }

    void DoFade( FadeScreen target, FadeState state )
    {
        if ( state == FadeState.VISIBLE )
        {
            ShowLevel();
        }
    }

    void ShowLevel()
    {
        // The previous instance is destroyed before the next is created.
        if ( currentLevel != null )
        {
            Destroy( currentLevel.gameObject );
        }

        currentLevel = Instantiate( Levels[levelIndex], Vector3.zero, Quaternion.identity );
        currentLevel.gameObject.SetActive( true );

        currentLevel.LevelDoneEvent += NextLevel;
        currentLevel.CellClickEvent += CurrentLevel_CellClickEvent;
        currentLevel.ButtonClickEventDone += CurrentLevel_ButtonClickEventDone;


    }

    private void CurrentLevel_ButtonClickEventDone(int type)
    {
        // type comes from the dog's ActionButton event.
        sManager.Play( ButtonSoundClips[type] );

    }

    private void CurrentLevel_CellClickEvent()
    {
        ClickFXClip.Play();
    }

    void NextLevel()
    {
        GoodFXClip.Play();
        // The next level is only queued once the stars particle system reports done.
        Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += DoNext;
    }

    private void DoNext( ParticleSystemEvent target )
    {
        levelIndex++;

        // The fade calls ShowLevel for the new index while the screen is covered.
        if ( levelIndex < Levels.Length )
        {
        FSCreen.FadeInOut( 0.7f, 0.5f );
        }
        else
        {
            Debug.Log("END GAME GOOD!" );
            die(1);
        }
    }
}
