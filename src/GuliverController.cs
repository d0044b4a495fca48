/*
 * Drives the player character sideways from the arrow keys, A and D, or on-screen arrow objects,
 * building speed in moveAxis step by step, and reports outcomes through three events. A red laser
 * raises DisableEvent at once and ReloadLevel(false) when the electrocution effect ends. A
 * teleport door arms its button, an exit raises LevelDone, and touching a box switches to the
 * pushing animation. Falling to minY raises ReloadLevel(true). canMove gates all movement and is
 * also switched from outside, such as by the level controller's minimap preview.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using UnityEngine.Events;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class GuliverController : MonoBehaviour
    {
        /// <summary>
        /// Amount added to moveAxis per physics step or per arrow event while moving.
        /// </summary>
        public float accelaration = 0.1f;
        public float moveSpeed = 10f;
        Rigidbody2D rb;
        public Transform LeftArrow;
        public Transform RightArrow;
        /// <summary>
        /// Signed speed factor clamped to -1..1; horizontal velocity is moveAxis times moveSpeed.
        /// </summary>
        private float moveAxis = 0;
        private Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();
        public float awakeDelay = 0;
        /// <summary>
        /// World y at or below which the player counts as fallen.
        /// </summary>
        public float minY;
        public ParticleSystemCleaner electrocutionFX;

        public event UnityAction LevelDone;
        public event UnityAction<bool> ReloadLevel;
        public event UnityAction DisableEvent;

        private KeyboardEventSystem kBoard;

        [ReadOnly]
        public bool moving=false;
        [ReadOnly]
        public bool canMove;

        /// <summary>
        /// Last box collider touched; pushBox is true from its collision enter until its exit.
        /// </summary>
        private Collider2D Box;
        private bool pushBox;

        private Animator thisAnim;

        // Use this for initialization
        void Start()
        {
            thisAnim = GetComponent<Animator>();
            rb = GetComponent<Rigidbody2D>();
            kBoard = gameObject.AddComponent<KeyboardEventSystem>();

            kBoard.addKey(KeyCode.RightArrow);
            kBoard.addKey(KeyCode.LeftArrow);

            kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
            kBoard.addMap(KeyCode.D, KeyCode.RightArrow);

            pressed.Add(KeyCode.LeftArrow, false);
            pressed.Add(KeyCode.RightArrow, false);

            kBoard.KeyBoardEvent += new KeyboardEventSystem.KeyboardDelegate(KBoard_KeyBoardEvent);
            if (LeftArrow != null)
                LeftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(OnArrowClickEvent);
            if (RightArrow != null)
                RightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(OnArrowClickEvent);

            // Each of the four handlers is attached to its own added ColliderEventSystem
            // component.
            gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += new ColliderEventSystem.ColliderDelegate(OtherTriggerEnter);
            gameObject.AddComponent<ColliderEventSystem>().TriggerExited += new ColliderEventSystem.ColliderDelegate(GuliverController_TriggerExited);
            gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += new ColliderEventSystem.ColliderDelegate(BoxEnterEvent);
            gameObject.AddComponent<ColliderEventSystem>().ColliderExited += new ColliderEventSystem.ColliderDelegate(BoxExitEvent);
        }

        private void GuliverController_TriggerExited(ColliderEventSystem eventTarget, Collider2D other)
        {
            // Leaving a door hides its button and disarms it, so a click from elsewhere does
            // nothing.
            if (other.tag == "teleport")
            {
                TeleportDoor door = other.GetComponent<TeleportDoor>();
                door.tpButton.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetEase(Ease.Linear);
                door.isActive = false;
            }
        }

        private void BoxExitEvent(ColliderEventSystem eventTarget, Collider2D other)
        {
            if (other.tag == "box")
            {
                this.Box = other;
                this.pushBox = false;
            }
        }

        private void BoxEnterEvent(ColliderEventSystem eventTarget, Collider2D other)
        {
            if (other.tag == "box")
            {
                this.Box = other;
                this.pushBox = true;
            }
        }


        private void OtherTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
        {
            
            if(other.tag=="laser" && other.GetComponentInChildren<LaserActivity>().CurrentChildIndex != 0) // red laser
            {
                // DisableEvent lets the game take a life immediately; the reload follows later
                // from EffectDone.
                if (DisableEvent != null)
                    DisableEvent();

                canMove = false;
                moving = false;
                // A kinematic body is no longer moved by gravity or collisions during the effect.
                rb.bodyType = RigidbodyType2D.Kinematic;
                DoAnim("gulliver_idle");
                // Blinks every 0.2 seconds until EffectDone cancels it.
                InvokeRepeating("doBlink",0,0.2f);
                GameObject.Instantiate(electrocutionFX, transform.position, Quaternion.identity).ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(EffectDone);
                Debug.Log("You die...take life!");

            }
            else if(other.tag == "teleport")
            {
                TeleportDoor door = other.GetComponent<TeleportDoor>();
                door.tpButton.GetComponent<SpriteRenderer>().DOFade(1,0.2f).SetEase(Ease.Linear);

                door.isActive = true;

                // Removed first, so after several visits to the same door one click still
                // teleports once.
                door.TeleportDelegate -= new UnityAction<TeleportDoor, Transform>(Teleport_TeleportDelegate);
                door.TeleportDelegate += new UnityAction<TeleportDoor, Transform>(Teleport_TeleportDelegate);
                // Reaching a door stops the player there.
                moving = false;
                moveAxis = 0;
                DoAnim("gulliver_idle");
            }
            else if(other.tag == "exit")
            {
                canMove = false;
                if (LevelDone != null)
                    LevelDone();
                // Deactivating the object also stops FixedUpdate, so no fall check runs
                // afterwards.
                gameObject.SetActive(false);
                
           }
        }

        private void Teleport_TeleportDelegate(TeleportDoor teleport, Transform secondTeleport)
        {
            teleport.tpButton.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetEase(Ease.Linear);
            teleport.isActive = false;
            // The player fades out over 0.3 seconds and is only moved once the fade completes.
            GetComponent<SpriteRenderer>().DOFade(0, 0.3f).OnComplete(() => { FadeDone(secondTeleport); });
        }

        void FadeDone(Transform secondTeleportPosition)
        {
            transform.position = secondTeleportPosition.position;
            // Movement is re-enabled here, when the player arrives at the second door.
            canMove = true;
            GetComponent<SpriteRenderer>().DOFade(1, 0.3f);
        }

        void doBlink()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            Color c = r.color;
            // Alpha of exactly 0.5 becomes 1 and any other value becomes 0.5, so an opaque sprite
            // alternates 1, 0.5, 1.
            c.a = c.a == 0.5f ? 1 : 0.5f;
            r.color = c;
        }

        void EffectDone(ParticleSystemEvent target)
        {
            CancelInvoke("doBlink");
            if (ReloadLevel != null)
                ReloadLevel(false);
        }

        private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
        {
            if (!canMove)
                return;
            if (keyboardEventType == KeyboardEventType.DOWN)
                pressed[keyCode] = true;

            if (keyboardEventType == KeyboardEventType.UP)
            {
                pressed[keyCode] = false;
                // Releasing a key stops the player at once; FixedUpdate does not clear velocity
                // when no key is held.
                rb.angularVelocity = 0;
                rb.velocity = Vector3.zero;
            }

        }

        void FixedUpdate()
        {
            // canMove is cleared first, so a fall raises ReloadLevel(true) once rather than on
            // every physics step.
            if (transform.position.y <= minY && canMove==true)
            {
                canMove = false;
                if (ReloadLevel != null)
                    ReloadLevel(true);
            }

            if (!canMove)
            {
                // While frozen, moveAxis and velocity are reset every step, so movement resumes
                // from zero when canMove returns.
                moveAxis = 0;
                rb.angularVelocity = 0;
                rb.velocity = Vector3.zero;
                return;
            }

            if (Box != null && !Box.enabled)
            {
                // A disabled box collider cancels pushing.
                this.pushBox = false;
            }


            moving = Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);
            
            if (moving)
            {
                awakeDelay = 0;
                // Right (arrow or D) wins when both directions are held. With accelaration 0.1 and
                // moveSpeed 10, holding right from rest gives moveAxis 0.1, 0.2 and so on,
                // reaching 1 after ten steps for a velocity of 10; vertical velocity is kept so
                // gravity still acts.
                moveAxis += Input.GetKey(KeyCode.RightArrow)||Input.GetKey(KeyCode.D) ? accelaration : accelaration * -1;
                moveAxis = Mathf.Clamp(moveAxis, -1, 1);
                rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
            }
            else
            {
                // moveAxis restarts from zero, so every new press accelerates again from rest.
                moveAxis = 0;
                this.pushBox = false;
            }

            if (canMove)
                DoMoveAnim();
        }


        void OnDestroy()
        {
            // Handlers are removed so the arrow objects no longer call into this controller once
            // it is destroyed.
            if (LeftArrow != null)
                LeftArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= new GenericMouseEvent<GameObject>.MouseDelegate(OnArrowClickEvent);
            if (RightArrow != null)
                RightArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= new GenericMouseEvent<GameObject>.MouseDelegate(OnArrowClickEvent);
        }

        /// <summary>
        /// Handles the on-screen arrows.
        /// </summary>
        void OnArrowClickEvent(GameObject target, MouseEventType type)
        {

            // A release, or the pointer leaving the arrow, stops the player.
            if (type == MouseEventType.UP || type == MouseEventType.EXIT)
            {
                if (!canMove)
                    return;
                moving = false;
                moveAxis = 0;
                rb.angularVelocity = 0;
                rb.velocity = Vector3.zero;
                DoMoveAnim();
            }

            // Each DOWN or PRESSED event adds one acceleration step toward the side chosen by
            // whether the arrow object's name starts with "left" or "right".
            if ((type == MouseEventType.DOWN || type == MouseEventType.PRESSED))
            {
                if (!canMove)
                    return;
                moving = true;
                if (moving)
                {
                    awakeDelay = 0;
                    if (target.name.StartsWith("left"))
                    {
                        moveAxis += accelaration * -1;
                        moveAxis = Mathf.Clamp(moveAxis, -1, 1);
                        rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
                    }
                    if (target.name.StartsWith("right"))
                    {
                        moveAxis += accelaration;
                        moveAxis = Mathf.Clamp(moveAxis, -1, 1);
                        rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
                    }
                }
                DoMoveAnim();
            }
        }

        private void DoMoveAnim()
        {
            if (moving)
            {
                Vector3 s = transform.localScale;
                // Faces by velocity sign; a velocity of exactly 0 faces right.
                s.x = rb.velocity.x >= 0 ? 1 : -1;
                transform.localScale = s;
                // While pushing a box the impinge animation plays instead of running.
                if (!pushBox)
                    DoAnim("gulliver_running");
                else
                    DoAnim("gulliver_impinge");
            }
            else
                DoAnim("gulliver_idle");
        }


        void DoAnim(string animString)
        {
            thisAnim.Play(animString);
        }

    }
