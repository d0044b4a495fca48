/*
 * Ties a flying player's hits and shots to two bars and a row of magnet slots. The controller
 * raises HitDone and ShootDone: laser hits drain the life bar, energy pickups fly into the energy
 * bar and refill it, magnet pickups fill the first empty slot, and each shot spends energy.
 * Clicking an active magnet empties the last filled slot and raises MagnetClickDelegate. When life
 * reaches zero, movement stops, all tweens are killed and GameBad is raised, and Init restores the
 * starting bar values captured in Start.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Visual;


public class EnergyElementsManager : MonoBehaviour {

    public PatrocleFlyController Patrocle;
    public Transform[] Magnets;
    public ScalingBar LifeBar;
    public ScalingBar EnergyBar;

    /// <summary>
    /// Amounts subtracted from or added to the bar percentages per laser hit, per shot and per
    /// energy pickup.
    /// </summary>
    public float lifeDecreaseIndex;
    public float energyDecreaseIndex;
    public float energyIncreaseIndex;

    public event UnityEngine.Events.UnityAction MagnetClickDelegate;
    public event UnityEngine.Events.UnityAction GameBad;
    public event UnityEngine.Events.UnityAction<bool> Shoot;
    public event UnityEngine.Events.UnityAction TakeLifeEvent;
    public bool canClick = true;
    private float startLifeBarIndex;
    private float startEnergyBarIndex;

    // Use this for initialization
    void Start () {
        Patrocle.HitDone += HitActionEvent;
        Patrocle.ShootDone += Patrocle_ShootDone;

        // The starting values are captured here so that Init can restore them on each restart.
        startEnergyBarIndex = EnergyBar.precentage;
        startLifeBarIndex = LifeBar.precentage;

        foreach (Transform t in Magnets) {
            t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += this.OnMagnetClick;
        }
    }

    private void Patrocle_ShootDone() {

        // With no energy left, the shot is reported as failed and firing is disabled. Otherwise a
        // shot is only paid for while canTrow is true.
        if ( EnergyBar.precentage <= 0 ) {
            if (Shoot != null) {
                Shoot(false);
            }
            Patrocle.canTrow = false;
            Patrocle.stopFire = true;
        } else if ( Patrocle.canTrow ) {
            if (Shoot != null) {
                Shoot(true);
            }
            EnergyBar.precentage -= energyDecreaseIndex;
        }
    }

    private void Update() {
        if (EnergyBar.precentage > 0) {
            // Re-enables firing as soon as energy is above zero again, for example after a
            // pickup's tween adds energy.
            Patrocle.stopFire = false;
        }
    }

    public void Init() {
        LifeBar.precentage = startLifeBarIndex;
        EnergyBar.precentage = startEnergyBarIndex;
        Patrocle.Mover.canMove = true;
        Patrocle.isImune = false;
        Patrocle.stopFire = false;
        foreach (Transform t in Magnets) {
            t.gameObject.SetActive(false);
        }
    }

    private void OnMagnetClick(GameObject target, MouseEventType type) {
        if (type == MouseEventType.UP && canClick && Patrocle.Mover.canMove) {
            if ( ! target.activeSelf ) {
                return;
            }
            // The slot emptied is the last active one in array order, not necessarily the clicked
            // magnet. With slots 0 to 2 active, a click on slot 0 empties slot 2.
            Transform lastMagnet = GetLastMagnet();
            if (MagnetClickDelegate != null) MagnetClickDelegate();
            lastMagnet.gameObject.SetActive(false);
        }
    }

    private Transform GetLastMagnet() {
        Transform lastMagnet = null;

        for (int i = Magnets.Length - 1; i >= 0; i--) {
            if (Magnets[i].gameObject.activeSelf) {
                lastMagnet = Magnets[i];
                break;
            }
        }

        return lastMagnet;
    }

    private void HitActionEvent(string tag , Transform target) {
        if (tag == "laser") {
            if (TakeLifeEvent != null) TakeLifeEvent();
            Debug.Log("bad!");
            LifeBar.precentage -= lifeDecreaseIndex;
        }

        if (tag == "energy") {
            target.DOMove(EnergyBar.transform.position, 0.5f).SetEase(Ease.Linear);
            // Energy is only credited when the 0.5 s shrink finishes, so the bar rises once the
            // pickup has reached it.
            target.transform.DOScale(0, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                EnergyBar.precentage += energyIncreaseIndex;
                Destroy(target.gameObject);
            });
            Patrocle.canTrow = true;
            Patrocle.stopFire = false;
        }

        if (tag == "magnet") {

            // With every slot filled, the extra magnet is destroyed and has no effect.
            if ( ! HasPlace() ) {
                Destroy(target.gameObject);
                return;
            }

            for (int i = 0; i < Magnets.Length; i++) {
                if ( ! Magnets[i].gameObject.activeSelf ) {
                    // The slot is turned on only when the magnet arrives, so it stays inactive
                    // during the 0.5 s flight.
                    target.DOMove(Magnets[i].position , 0.5f).SetEase(Ease.Linear).OnComplete( () => {
                        Magnets[i].gameObject.SetActive(true);
                        Destroy(target.gameObject);
                    });
                    break;
                }
            }
        }

        // This check runs after every hit tag, and KillAll also stops any pickup tweens still
        // running.
        if ( LifeBar.precentage <= 0 ) {
            Patrocle.Mover.canMove = false;
            Patrocle.CancelInvoke("doBlink");
            Patrocle.isImune = true;
            DG.Tweening.DOTween.KillAll();
            if (GameBad != null) GameBad();
        }
        
    }

    private bool HasPlace() {
        for (int i = 0; i < Magnets.Length; i++) {
            if (!Magnets[i].gameObject.activeSelf) {
                return true;
            }
        }

        return false;
    }


}
