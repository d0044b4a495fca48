/*
 * Drives one side of a cheese-throwing duel; isPlayer separates the mouse-controlled side from the
 * rival. Init shows the character and, 1.5 s later, DoStart resets the round. The rival throws
 * after a random pause along a tweened jump. The player clicks once to start a sweeping speed bar
 * and again to throw with a force taken from the bar. Update raises ThrewDone when a thrown cheese
 * object is gone, or with a true first argument when life runs out. Every trigger entry counts as
 * a hit that lowers the life bar.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class PlayerBattleActionController : MonoBehaviour
{
    public Transform CheesePrefab;
    public BattleLevelManager levelManager;
    public ScalingBar lifeBar;
    public ScalingBar speedBar;
    public Transform SpawnPoint;
    public Transform TargetDirection;
    public Transform RivalHeadPosition;
    public ArrowMovement arrow;
    [ReadOnly] public bool wasHit;
    public string[] AnimStringNames;

    public float scaleDuration;
    public float lifeDecreaseIndex;
    public float damage;
    public float threwForce;

    public float jPower;

    [ReadOnly] public bool isPlayer;

    private bool started;
    public bool threw;

    public bool death;
    private int clickCount;
    public Animator charAnim;
    public float decreaseBarSpeed;
    public Transform spawnedCheese;

    private Tween speedBarTween;
    public float cheeseForceIndex;
    public float noActionDelay;
    private float delay;
    /// <summary>
    /// While true, the player side counts down toward an idle animation; a throw sequence clears
    /// it.
    /// </summary>
    private bool sleep = true;

    public event UnityAction<bool, bool, string> ThrewDone;

    public event UnityAction SwishEvent;

    // Start is called before the first frame update
    private void Start()
    {
        // noActionDelay is used as a running countdown, so its configured length is kept here for
        // resets.
        delay = noActionDelay;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HitDone;
    }

    
    
    private void HitDone(ColliderEventSystem eventTarget, Collider2D other)
    {
        wasHit = true;
        if (isPlayer)
        {
            // The player side loses lifeDecreaseIndex per hit and the rival loses
            // lifeDecreaseIndex + damage; with 0.1 and 0.05 the rival drops 0.15.
            lifeBar.precentage -= lifeDecreaseIndex;
        }
        else
        {
            lifeBar.precentage -= lifeDecreaseIndex + damage;
        }

        Destroy(other.gameObject);
        // Any object name other than "motan" uses the patrocle animation set; every DoAnim call
        // below follows the same rule.
        DoAnim(gameObject.name == "motan" ? "motan_lovit" : "patrocle_lovit");
        StartCoroutine(SetAnimIdle());
    }

    public void Init()
    {
        if (isPlayer)
            Debug.Log("Your player is " + gameObject.name);
        else
            Debug.Log("Your rival is " + gameObject.name);
        gameObject.SetActive(true);
        StartAction();
    }


    public void StartAction()
    {
        sleep = true;
        // The 1.5 s pause gives time before the round's state is reset in DoStart.
        Invoke("DoStart", 1.5f);
    }

    private void DoStart()
    {
        clickCount = 0;
        started = false;
        threw = false;
        speedBar.precentage = 1;
        speedBarTween.Kill();
        // The rival starts its own throw sequence right away, while the player side waits for
        // clicks in Update.
        if (!isPlayer)
        {
            StartCoroutine(StartTrowAnim(false));
        }
        else
        {
            arrow.gameObject.SetActive(true);
        }

        arrow.Init();
    }


    private void Update()
    {
        if (death)
            return;
        
        // death is set after raising the event so it fires once and every later Update returns
        // early.
        if (lifeBar.precentage <= 0)
        {
            if (ThrewDone != null) ThrewDone(lifeBar.precentage <= 0, isPlayer, gameObject.name);
            death = true;
            return;
        }

        if (sleep && isPlayer)
        {
            // For the player only, playing the idle cheese animation every delay seconds without a
            // click; each click restarts the wait.
            noActionDelay -= Time.deltaTime;
            if (noActionDelay <= 0)
            {
                noActionDelay = delay;
                DoAnim(gameObject.name == "motan" ? "motan_idle_cascaval_moving" : "patrocle_idle_cascaval_moving");
            }
        }

        // A destroyed cheese compares equal to null, and clearing threw keeps this from firing
        // again.
        if (spawnedCheese == null && threw)
        {
            if (ThrewDone != null) ThrewDone(false, isPlayer, null);
            threw = false;
        }


        // After the second click, input is ignored until DoStart clears started.
        if (started)
        {
            return;
        }


        if (Input.GetMouseButtonDown(0) && isPlayer)
        {
            noActionDelay = delay;
            clickCount++;
            // First click starts the speed bar; the second stops it, hides it and throws with the
            // value it was stopped at.
            if (clickCount > 1)
            {
                started = true;
                speedBar.transform.DOKill();
                speedBar.transform.parent.gameObject.SetActive(false);
                if (speedBarTween != null)
                    speedBarTween.Kill();
                StartCoroutine(PlayerThrewDelay());
            }
            else
            {
                StartCoroutine(StartTrowAnim(true));
            }
        }
    }

    private IEnumerator SetAnimIdle()
    {
        yield return new WaitForSeconds(1);
        DoAnim(gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");
        wasHit = false;
    }

    private IEnumerator StartTrowAnim(bool player)
    {
        sleep = false;
        if (player)
        {
            arrow.KillArrow();
            // The bar starts full so the first sweep runs from 100 down to 0.
            speedBar.precentage = 100;
            speedBar.transform.parent.gameObject.SetActive(true);
            DoSpeedBarMotion();
        }
        else
        {
            // The rival waits a random 1 to 2 seconds, plays the throw animation and throws 0.75 s
            // later.
            yield return new WaitForSeconds(calcRivalRandomDelay());
            DoAnim(gameObject.name == "motan" ? "motan_arunca" : "patrocle_arunca");
            yield return new WaitForSeconds(0.75f);
            DoAnim(gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");

            Debug.Log("Rival threw!");
            threw = true;
            ThrewCheese();
        }
    }

    private float calcRivalRandomDelay()
    {
        return Random.Range(1f, 2f);
    }

    


    private IEnumerator PlayerThrewDelay()
    {
        DoAnim(gameObject.name == "motan" ? "motan_arunca" : "patrocle_arunca");
        yield return new WaitForSeconds(0.75f);
        DoAnim(gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");

        
        Debug.Log("Player threw!");
        threw = true;
        ThrewCheese();
    }

    public void DoMissedAnim()
    {
        StartCoroutine(PlayMissedAnim());
    }

    public void DoSadAnim()
    {
        StartCoroutine(PlaySadAnim());
    }

    private IEnumerator PlayMissedAnim()
    {
        // After 0.7 s this hands over to SetAnimIdle, which waits another second, switches to idle
        // and clears wasHit.
        DoAnim(gameObject.name == "motan" ? "motan_a_ratat_patrocle" : "patrocle_a_ratat_motanul");
        yield return new WaitForSeconds(0.7f);
        StartCoroutine(SetAnimIdle());
    }

    private IEnumerator PlaySadAnim()
    {
        DoAnim(gameObject.name == "motan" ? "motan_sad" : "patrocle_sad");
        yield return new WaitForSeconds(0.7f);
        StartCoroutine(SetAnimIdle());
    }

    private void ThrewCheese()
    {
        if (SwishEvent != null)
            SwishEvent();
        spawnedCheese = Instantiate(CheesePrefab, SpawnPoint.position, Quaternion.identity);
        // A lower bar gives a harder throw: threwForce 20 with the bar at 25 gives 20 × 0.75 = 15.
        cheeseForceIndex = threwForce * ((100 - speedBar.precentage) / 100);
        if (!isPlayer)
        {
            // The integer Range excludes 15, so 1 draw in 15 aims exactly at RivalHeadPosition;
            // the rest land up to 6 units either side and 2.5 below it.
            int vari = Random.Range(0, 15);
            Vector3 fin = Vector3.zero;
            if (vari == 0)
            {
                fin = RivalHeadPosition.position;
            }
            else
            {
                fin = new Vector3(Random.Range(RivalHeadPosition.position.x - 6, RivalHeadPosition.position.x + 6),
                    RivalHeadPosition.position.y - 2.5f);
            }

            spawnedCheese.transform.DOJump(
                fin,
                jPower, 1, 1.5f).SetEase(Ease.Linear);
        }
        else
        {
            Geom.launchObj(spawnedCheese.gameObject, SpawnPoint.position, TargetDirection.position, cheeseForceIndex);
        }
    }


    private void DoSpeedBarMotion()
    {
        // Chooses 100 as the target when the bar is at or below 0, otherwise 0; with the
        // completion callback calling back here, the bar sweeps 100 → 0 → 100 until the tween is
        // killed.
        speedBarTween = DOTween
            .To(getSpeedBarValue, setSpeedBarValue, speedBar.precentage <= 0 ? 100 : 0, scaleDuration)
            .SetEase(Ease.Linear).OnComplete(SpeedBarTweenDone);
    }

    private float getSpeedBarValue()
    {
        return speedBar.precentage;
    }

    private void setSpeedBarValue(float v)
    {
        speedBar.precentage = v;
    }

    private void SpeedBarTweenDone()
    {
        DoSpeedBarMotion();
    }

    private void DoAnim(string animName)
    {
        // Restarts the state from its beginning on layer 0, even if it is already playing.
        charAnim.Play(animName, 0, 0);
    }
}
