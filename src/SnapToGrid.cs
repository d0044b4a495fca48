/*
 * Runs the snap-to-grid game by showing one LevelGrid copy at a time behind a fade screen. Each
 * copy is instantiated at the origin. Its LevelDoneAction advances the index and either ends the
 * game with die(1) past the last level or starts a fade. When the fade becomes fully visible,
 * ShowLevel swaps in the level at the current index. Reload fades without advancing, so the same
 * level is rebuilt. canClick blocks reload from a press until the fade clears, and from the moment
 * the level raises DeactivateEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;

public class SnapToGrid : MainGameScript
{
    public bool canClick = true;
    public LevelGrid[] Levels;
    public Transform ReloadButton;
    public int currenLevelIndex;
    private LevelGrid currentLevel;
    private FadeScreen FSCreen;
    // Start is called before the first frame update
    void Start()
    {
        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += SnapToGrid_ReloadLevel;
        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;
        ShowLevel();
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            ShowLevel();
        }
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }

    private void SnapToGrid_ReloadLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Dragging is stopped on the outgoing level while it fades out.
            currentLevel.drag = false;
            canClick = false;
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    private void ShowLevel()
    {
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);
        currentLevel = Instantiate(Levels[currenLevelIndex], Vector3.zero, Quaternion.identity);
        currentLevel.gameObject.SetActive(true);
        currentLevel.LevelDoneAction += CurrentLevel_LevelDoneAction;
        currentLevel.DeactivateEvent += CurrentLevel_DeactivateEvent;
    }

    private void CurrentLevel_DeactivateEvent()
    {
        canClick = false;
    }

    private void CurrentLevel_LevelDoneAction()
    {
        currenLevelIndex++;
        // Past the last level the game is won.
        if (currenLevelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }

        FSCreen.FadeInOut(0.7f, 0.5f);
        
    }

}
