/*
 * Runs the level loop around the player controller. It builds the current level prefab, places the
 * player on its first reset point and shows the bread target. It then reacts to the controller's
 * events by playing sounds, counting bread, taking lives and advancing levels. A reload click and
 * a finished level both go through a fade: at full cover the level at levelIndex is rebuilt, and
 * when the cover clears control returns. canClick blocks another reload or level change while a
 * fade runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;

public class TailorPlatformerGame :MainGameScript
{
    public LifeHUD lifeHud;
    //CUSTOM SOUNDS--------------------------------------
    public AudioClip JumpFX;
    public AudioClip BadFX;
    public AudioClip GoodFX;
    //---------------------------------------------------
    public bool canClick=true;
    public EduUtils.Visual.FollowerCam cam;
    public LevelElementsManager[] Levels;
    public Transform reloadButton;
    public TailorBodyController Taylor;
    public EduUtils.Visual.ObjectSequenceNumberDisplay CollectedNumber;
    public EduUtils.Visual.ObjectSequenceNumberDisplay ToCollectNumber;
    public EduUtils.Visual.ParticleSystemCleaner collectFX;
    public int levelIndex = 0;
    private int collectetBreadsIndex = 0;
    public int levelBreadsIndex;
    private Vector3 camStartPos;
    private FadeScreen FsScreen;
    private LevelElementsManager cLevel;
    //-----CUSTOM SOUNDS VARIABLES--------------------------
    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip JumpFXClip;
    private EduUtils.Sound.SoundClip GoodFXClip;
    private EduUtils.Sound.SoundClip BadFXClip;
    //------------------------------------------------------
    private void Start()
    {
        // CUSTOM SOUNDS-----------------------------------
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        JumpFXClip = sManager.addSound(JumpFX, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        //---------------------------------------------
        ShowLevel();
        Taylor.TaylorJump += TaylorJumpAction;
        Taylor.CollectBreads += TaylorCollectAction;
        Taylor.EnemyHit += TaylorFallenAction;
        Taylor.EndLevel += LevelDoneEvent;
        // The fade screen is parented to the camera, so it covers the view wherever the camera has
        // moved.
        FsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FsScreen.transform.SetParent(cam.transform);
        FsScreen.FadeEvent += FSCreenEvent;
        // Taken after the first level is built; each rebuild puts the camera back here.
        camStartPos = cam.transform.position;
        reloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ReloadLevel;
    }


    private void ReloadLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)

        {
            if (canClick)
            {
                canClick = false;
                Taylor.canMove = false;
                Taylor.Reset();
                Taylor.StopAllCoroutines();
                FsScreen.FadeInOut(0.7f, 0.5f);
            }
        }
    }

    private void FSCreenEvent (FadeScreen target, FadeState state)
    {
        // At full cover the camera goes back to its start, the standing sprite shows and the
        // player's tweens and coroutines stop. ShowLevel then loads Levels[levelIndex], which is
        // the same level after a reload or the next one after LevelDoneEvent.
        if (state == FadeState.VISIBLE)
        {
            cam.transform.position = camStartPos;
            for (int i = 0; i < Taylor.transform.childCount - 2; i++)
            {
                Taylor.transform.GetChild(i).gameObject.SetActive(false);
            }
          
            Taylor.transform.GetChild(0).gameObject.SetActive(true);
            Taylor.TransformReset();
            cam.followOnX = true;
            ShowLevel();
        }
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
            Taylor.canMove = true;
            Taylor.moving = false;
            // Clearing hit here matters because the coroutines that would have cleared it were
            // stopped.
            Taylor.hit = false;
        }
    }

    private void LevelDoneEvent()
    {
        // Touching the finish counts only once every bread is collected; otherwise it just logs.
        if (collectetBreadsIndex >= levelBreadsIndex)
        {
            levelIndex += 1;
            Taylor.canMove = false;
            for (int i = 0; i < Taylor.transform.childCount - 2; i++)
            {
                Taylor.transform.GetChild(i).gameObject.SetActive(false);
            }
            // For example, with three levels, finishing levelIndex 2 makes it 3, which ends the
            // game with die(1) instead of loading a level.
            if (levelIndex >= Levels.Length)
            {
                Debug.Log("END GAME GOOD!");
                canClick = false;
                this.die(1);
                return;
            }
            Debug.Log("GOOD...Load next level!");

            cLevel.OpenDoor(true);

            canClick = false;
            FsScreen.FadeInOut(0.7f, 0.5f);
        }
        else
        {
            Debug.Log("BAD!...you did not collect all slices of bread!");
        }
    }

    private void TaylorFallenAction(Collider2D target)
    {
        
        // decreaseLifes returns the lives left; at zero or below the game ends with die(0).
        int lifepoints = lifeHud.decreaseLifes();
        if (lifepoints <= 0)
        {
            Debug.Log("END GAME BAD!");
            this.die(0);
        }
        else
        {
            BadFXClip.Play();
        }
        Debug.Log("you died...");
    }

    private void TaylorCollectAction(GameObject breadTarget)
    {
   
        Debug.Log("Good...bread collected!");
        GoodFXClip.Play();
        collectetBreadsIndex++;
        CollectedNumber.setNumber(collectetBreadsIndex);
        // Deactivating the bread stops its trigger from counting it twice.
        breadTarget.SetActive(false);
        Instantiate(collectFX, breadTarget.transform.position, Quaternion.identity);
        // The door opens as soon as the count reaches the target, such as on the fifth bread when
        // breadsCount is 5.
        if (collectetBreadsIndex >= levelBreadsIndex)
        {
            Debug.Log("Open Door!");
            cLevel.OpenDoor(true);
        }
    }

    private void TaylorJumpAction()
    {
        JumpFXClip.Play();
    }

    private void ShowLevel()
    {
        if (cLevel != null)
        {
            // The old instance is destroyed and a fresh copy made from the prefab, so a reload
            // starts from the prefab's own state.
            Destroy(cLevel.gameObject);
        }
        
        collectetBreadsIndex = 0;
        cLevel = Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
   
        cLevel.gameObject.SetActive(true);
      
      cLevel.GetIndex();
 
        Taylor.transform.position = cLevel.ResetPoints[0].position;
        Taylor.transform.localScale = Vector3.one;
        SetCadruNumbers(cLevel);
        Taylor.Init();
    }

    private void SetCadruNumbers(LevelElementsManager level)
    {
        CollectedNumber.setNumber(0);
        // The second digit of the target display moves for two-digit totals: 12 puts it at
        // 0.2400002, while 7 keeps it at 0.
        if (level.breadsCount < 10)
        {
            ToCollectNumber.numbers[1].transform.localPosition =  new Vector3(0, ToCollectNumber.numbers[1].transform.localPosition.y);
        }
        else
        {
            ToCollectNumber.numbers[1].transform.localPosition = new Vector3(0.2400002f, ToCollectNumber.numbers[1].transform.localPosition.y);
        }
        levelBreadsIndex = level.breadsCount;
        ToCollectNumber.setNumber(levelBreadsIndex);
    }
}
