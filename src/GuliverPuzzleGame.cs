/*
 * Runs the level sequence: it builds the level prefab at levelIndex, listens to its events and
 * takes lives through lifeHud. Level changes and reloads all go through one fade screen: a fade is
 * started, DoFade rebuilds the level while the screen is covered, and canClick and the arrows come
 * back once the fade clears. A minimap click toggles a full-size preview that freezes the player.
 * die(0) is called when lives run out and die(1) after the last level.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;

    public class GuliverPuzzleGame : MainGameScript
    {
        public LifeHUD lifeHud;
        public AudioClip GoodFX;
        public AudioClip badFX;
        public Camera cam;
        public Transform[] Arrows;
        public LevelActionActivity[] Levels;
        private FadeScreen FSCreen;
        public Transform ReloadBtn;
        public int levelIndex = 0;
        public bool canClick = true;
        public ObjectSequence minimap;
        public GameObject frame;
        private LevelActionActivity CurrentLevel;
        private Vector3 minimapPosition;
        SoundManager sManager;
        SoundClip GoodFXClip;
        SoundClip BadFXClip;

        bool isPreviewOpen = false;

        private void Start()
        {
            // The sound manager is reset before the two effect clips are registered in the "SFX"
            // group.
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            GoodFXClip = sManager.addSound(GoodFX, "SFX");
            BadFXClip = sManager.addSound(badFX, "SFX");

            // Saved so that closing the preview can put the minimap back.
            minimapPosition = minimap.transform.localPosition;
            ReloadBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ReloadLevelClick);
            FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
            FSCreen.FadeEvent += new FadeScreen.FadeDeleage(DoFade);
            // Parented to the camera so the fade follows it.
            FSCreen.transform.SetParent(cam.transform);
            minimap.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(doMinimapClick);
            // Runs last, after the fade screen and minimap handlers exist.
            ShowLevel();
        }

        private void doMinimapClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.UP)
            {
                // Each release toggles: opening shows the minimap at full size in the centre,
                // hides the frame and freezes the player; closing restores quarter scale and the
                // saved position.
                isPreviewOpen = !isPreviewOpen;
                if(isPreviewOpen)
                {
                    minimap.transform.localScale = Vector3.one;
                    minimap.transform.localPosition = new Vector3(0, 0, 10);
                    frame.SetActive(false);
                    CurrentLevel.guliver.canMove = false;
                }
                else
                {
                    minimap.transform.localScale = Vector3.one/4;
                    minimap.transform.localPosition = minimapPosition;
                    CurrentLevel.guliver.canMove = true;
                    frame.SetActive(true);
                }
            }

        }

        void DoFade(FadeScreen target, FadeState state)
        {
            // VISIBLE is the point in the fade where the screen is covered, so the level is rebuilt
            // while it cannot be seen.
            if (state == FadeState.VISIBLE)
                ShowLevel();

            if (state == FadeState.INVISIBLE)
            {
                // Re-enables the reload button and the arrows that ReloadLevelClick hid.
                canClick = true;
                foreach(Transform t in Arrows)
                {
                    t.gameObject.SetActive(true);
                }
            }
        }
        void ShowLevel()
        {
            if (CurrentLevel != null)
                Destroy(CurrentLevel.gameObject);

            CurrentLevel = GameObject.Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
            minimap.setCurrentChildIndex(levelIndex);
            // Instantiate copies the prefab's active state, so the copy is switched on explicitly.
            CurrentLevel.gameObject.SetActive(true);
            // An open preview keeps the new level's player still too.
            if (isPreviewOpen)
                CurrentLevel.guliver.canMove = false;
            // Handlers go onto each fresh instance, so they never stack on one object.
            CurrentLevel.LevelDoneEvent += new UnityEngine.Events.UnityAction(DoneLevel);
            CurrentLevel.OnReloadEvent += new UnityEngine.Events.UnityAction<bool>(DoReload);
            CurrentLevel.OnDisableEvent += new UnityEngine.Events.UnityAction(DisableThis);
        }

        private void DisableThis()
        {
            Debug.Log("disable");
            // Laser hit: the life is taken here and the reload arrives later as DoReload(false);
            // when decreaseLifes returns 0 or less the game ends with die(0).
            if(lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                CurrentLevel.guliver.canMove = false;
                die(0);
            }
            else
            {
                BadFXClip.Play();
                // Blocks the reload button until the pending reload's fade clears.
                canClick = false;
            }
        }

        void DoReload(bool takeLife)
        {
            Debug.Log("reload");
            // false means the life was already taken, so only the fade and rebuild follow.
            if (!takeLife)
            {
                canClick = false;
                FSCreen.FadeInOut(0.7f, 0.5f);
                return;
            }

            // Falls and crane kills take a life here before the reload.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                CurrentLevel.guliver.canMove = false;
                die(0);
            }
            else
            {
                BadFXClip.Play();
                canClick = false;
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }

        void DoneLevel()
        {
            canClick = false;
            // The index is advanced before the fade, so the rebuild builds the next level. With
            // three levels, finishing index 2 makes it 3, which equals Levels.Length and ends the
            // game with die(1) without a fade.
            levelIndex++;
            GoodFXClip.Play();
            if(levelIndex >=Levels.Length)
            {
                Debug.Log("END GAME GOOD!");
                die(1);
            }
            else
                FSCreen.FadeInOut(0.7f, 0.5f);
        }

        void ReloadLevelClick(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.UP && canClick)
            {
                // levelIndex is unchanged, so the fade rebuilds the same level; the arrows stay
                // hidden until the fade clears.
                foreach (Transform t in Arrows)
                    t.gameObject.SetActive(false);
                canClick = false;
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
    }
