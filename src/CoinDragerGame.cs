/*
 * Runs the coin-dragging game by showing one copy of a level at a time behind a fade screen.
 * ShowLevel destroys the previous copy and instantiates Levels[currentLevelIndex]. The copy's
 * LoadNextLevel goes to LoadLevel, which plays the success sound and advances the index. Past the
 * last level LoadLevel ends the game with die(1); otherwise it starts a fade. When the fade
 * becomes fully visible the level is swapped, and when it becomes invisible again canClick is
 * re-enabled.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class CoinDragerGame : MainGameScript
{
    public AudioClip GoodFX;
    public CoinDraggerLevel[] Levels;
    public GameObject ReloadButton;
    public bool canClick=true;
    public int currentLevelIndex;
    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private CoinDraggerLevel currentLevel;
    private FadeScreen FSCreen;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        foreach(CoinDraggerLevel level in Levels)
        {
            level.LoadNextLevel += ShowLevel;
        }

        ReloadButton.AddComponent<MouseEventSystem>().MouseEvent += DoReload;

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;
        ShowLevel();
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state==FadeState.VISIBLE)
        {
            ShowLevel();
        }
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }
    private void DoReload(GameObject target, MouseEventType type)
    {
        if (type==MouseEventType.DOWN&&canClick)
        {
            canClick = false;
            // The index is not changed here, so the fade rebuilds the same level.
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    private void LoadLevel()
    {
        GoodFXClip.Play();
        currentLevelIndex++;
        // With three levels, finishing index 2 makes it 3, which ends the game instead of fading.
        if (currentLevelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }
        canClick = false;
         FSCreen.FadeInOut(0.7f, 0.5f);
    }

    private void ShowLevel()
    {
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);
        // The copy keeps the template's world position.
        currentLevel = Instantiate(Levels[currentLevelIndex], Levels[currentLevelIndex].transform.position, Quaternion.identity);
        currentLevel.gameObject.SetActive(true);
        currentLevel.LoadNextLevel += LoadLevel;
        currentLevel.StopDrag += CurrentLevel_StopDrag;
    }

    /// <summary>
    /// Raised when the coin reaches an exit; reload stays blocked until the next level's fade
    /// clears.
    /// </summary>
    private void CurrentLevel_StopDrag()
    { 
            canClick = false;
    }
}
