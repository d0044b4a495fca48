/*
 * Level root that points its follow camera at the player, limited by maxFollow_Index, and
 * re-raises the player's and cranes' events as its own for the game controller to handle.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

    public class LevelActionActivity : MonoBehaviour
    {
        public FollowerCam cam;
        public GuliverController guliver;
        public CraneTransformActivity[] Cranes;
        public float maxFollow_Index = 0;

        public event UnityAction LevelDoneEvent;
        public event UnityAction<bool> OnReloadEvent;
        public event UnityAction OnDisableEvent;
        // Start is called before the first frame update
        void Start()
        {
            cam.maxX = maxFollow_Index;
            cam.target = guliver.transform;
            cam.enabled = true;
            guliver.LevelDone += new UnityAction(DoneLevelEvent);
            guliver.ReloadLevel += new UnityAction<bool>(ReloadEvent);
            guliver.DisableEvent += new UnityAction(DisableReloadEvent);
            foreach (var c in Cranes)
                c.OnPlayerKillEvent += new UnityAction<bool>(ReloadEvent);
        }

        void DisableReloadEvent()
        {
            if (OnDisableEvent != null)
                OnDisableEvent();
        }

        void ReloadEvent(bool takeLife)
        {
            if (OnReloadEvent != null)
                OnReloadEvent(takeLife);
        }

        void DoneLevelEvent()
        {
            if (LevelDoneEvent != null)
                LevelDoneEvent();
        }

    }
