/*
 * Controls the player character. Update reads W/S or the arrow keys to choose an animation and
 * Space to fire. A mouse press on the fire button fires too. Firing is gated by canTrow, which
 * EnableFire restores after shootDelay, and by stopFire. On a trigger, a laser hit starts a
 * blinking immunity, and every contact that is not a bone has its tween stopped and is reported
 * through HitDone. A magnet click from the manager runs a two-second sequence that raises
 * MagnetActionEvent. DoTrow throws a bone at a witch's head and raises KillDone when it lands. The
 * shared isImune flag makes lasers pass harmlessly and keeps movement animations from overriding
 * the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Characters;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.InputEvents;
using EduUtils.UI;

public class PatrocleFlyController : MonoBehaviour
{
    public event UnityAction<string, Transform> HitDone;
    public event UnityAction<bool> MagnetActionEvent;
    public event UnityAction ShootDone;
    public event UnityAction KillDone;

    public ArrowKeyMover Mover;

    public Transform BonePrefab;
    public Transform FireButton;
    public ParticleSystemCleaner bulletPrefab;

    public EnergyElementsManager manager;
    public Transform spawnPoint;

    public bool canTrow = true;
    public bool stopFire = false;

    public Transform Projectile, trowPoint;

    public Animator Anim;

    public float shootDelay;
    public float bulletForce;

    private SpriteRenderer sRenderer;

    string animStringName = "";
    // Start is called before the first frame update
    void Start()
    {

        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += PatrocleTriggerEnter;
        // A magnet click from the manager starts ActivateMagnet.
        manager.MagnetClickDelegate += ActivateMagnet;

        FireButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnFireClick;
    }

    private void OnFireClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN)
        {
            if (canTrow)
            {
                // Here ShootDone is raised only when canTrow is true, but always before the
                // stopFire check, so listeners hear the attempt even when no bullet is made.
                if(ShootDone != null)
                    ShootDone();

                if (stopFire)
                    return;

                canTrow = false;
                ParticleSystemCleaner go = Instantiate(bulletPrefab, spawnPoint.position, Quaternion.identity);
                // The bullet is launched from spawnPoint toward Projectile with bulletForce scaled
                // by 100.
                Geom.launchObj(go.gameObject, spawnPoint.position, Projectile.position, bulletForce * 100);

                // canTrow stays false for shootDelay seconds, which limits the fire rate.
                StartCoroutine(EnableFire());
            }
        }
    }

    [ReadOnly]
    public bool isImune = false;

    /// <summary>
    /// Pass in mafnetii mod
    /// </summary>
    void ActivateMagnet()
    {
        // Manager clicks stay blocked until MagnetDone ends.
        manager.canClick = false;
        isImune = true;
        DoAnim("patrocle_magnet");
        StartCoroutine(MagnetDone());
    }

    /// <summary>
    /// Coada coroutine pentru a da timp odata indeplinita actiunea magnetului
    /// </summary>
    IEnumerator MagnetDone()
    {
        // The sequence takes 1 s in the magnet animation, then plays the down animation and raises
        // the event, then waits 1 s more before restoring movement, immunity and clicks.
        yield return new WaitForSeconds(1);
        DoAnim("patrocle_magnet_down");
        if (MagnetActionEvent != null)
            MagnetActionEvent(true);
        yield return new WaitForSeconds(1);
        Mover.canMove = true;
        isImune = false;
        manager.canClick = true;
    }

    private void PatrocleTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Bones are skipped, so the thrown bone does not count as a hit on Patrocle.
        if (other.tag == "bone")
            return;

        // Immunity ignores only lasers; other tags still reach DOKill and HitDone below.
        if (isImune)
            if(other.tag == "laser")
                return;

        // A laser plays the hit animation, starts two seconds of immunity and destroys the laser.
        // It is then reported through HitDone like any other contact.
        if (other.tag == "laser")
        {
            DoAnim("patrocle_lovit");
            StartCoroutine(doImune());
            Destroy(other.gameObject);
        }
            

        // Stopping the tween leaves the touched object where it is, and its scheduled destroy in
        // Spawn does not run.
        other.transform.DOKill();

        if (HitDone != null)
            HitDone(other.tag, other.transform);
    }

    /// <summary>
    /// doBlink toggles the alpha every 0.2 s. Once imuneDuration passes, doLastBlink lets the next
    /// tick at full alpha end the blinking. With 2 s, that is about ten ticks.
    /// </summary>
    IEnumerator doImune(float imuneDuration = 2)
    {
        isImune = true;
        doLastBlink = false;
        InvokeRepeating("doBlink", 0, 0.2f);
        yield return new WaitForSeconds(imuneDuration);
        doLastBlink = true;
    }

    bool doLastBlink = false;

    void doBlink()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        Color c = sRenderer.color;
        // The alpha alternates between 0.5 and 1, and any other starting value goes to 0.5 first.
        c.a = c.a == 0.5f ? 1 : 0.5f;
        sRenderer.color = c;

        // Ending only on a full-alpha tick leaves the sprite fully visible. It also clears
        // immunity and restores movement.
        if (c.a == 1 && doLastBlink)
        {
            isImune = false;
            DoAnim("patrocle_idle");
            Mover.canMove = true;
            CancelInvoke("doBlink");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Mover.canMove)
        {
            // Up wins over down, and Space is only read when neither is held.
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                animStringName = "patrocle_going_up";
            }
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                animStringName = "patrocle_going_down";
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {

                    // Unlike the fire button, this raises ShootDone on every Space press, even
                    // while canTrow is false.
                    if (ShootDone != null)
                        ShootDone();

                    if (canTrow)
                    {
                        // This return also skips the DoAnim call below for this frame.
                        if (stopFire)
                            return;

                        canTrow = false;
                        ParticleSystemCleaner go = Instantiate(bulletPrefab, spawnPoint.position, Quaternion.identity);
                        Geom.launchObj(go.gameObject, spawnPoint.position, Projectile.position, bulletForce * 100);

                        StartCoroutine(EnableFire());
                    }
                }

                animStringName = "patrocle_idle";
            }

            // While immune, the hit, magnet or throw animation is not overwritten by movement
            // animations.
            if (!isImune)
                DoAnim(animStringName);
        }
    }

    /// <summary>
    /// Pozitia capullui orbitorului pentru animatia mutarii
    /// </summary>
    public void DoTrow(Transform pos)
    {
        // Clicks stay blocked until the bone lands.
        manager.canClick = false;
        StartCoroutine(PatrocleTrowBoneAction(pos));
    }

    /// <summary>
    /// Spawnarea bonulu in pozitia mea si jumpt pana la capul orbitorului
    /// </summary>
    public IEnumerator PatrocleTrowBoneAction(Transform witchHeadPosition)
    {
        // This coroutine does not clear isImune. Witch_LevelDone clears it when witches remain.
        isImune = true;
        DoAnim("patrocle_arunca");
        yield return new WaitForSeconds(0.5f);
        DoAnim("patrocle_idle");
        Transform go = Instantiate(BonePrefab, trowPoint.position, Quaternion.identity);
        // The bone jumps with power 2, once, over 0.5 s. Landing raises KillDone, which the level
        // forwards as KillWitchEvent.
        go.DOJump(witchHeadPosition.position, 2, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(go.gameObject);
            DoAnim("patrocle_idle");
            manager.canClick = true;

                if (KillDone != null)
                KillDone();
        });
    }

    IEnumerator EnableFire()
    {
        yield return new WaitForSeconds(shootDelay);
        canTrow = true;
    }

    void DoAnim(string anim)
    {
        Anim.Play(anim);
    }
}
