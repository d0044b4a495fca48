/*
 * Moves the fly back and forth between point_A and point_B in an endless tween loop and removes it
 * when the player hits it from close by while facing it. Update finds a nearby collider tagged
 * "Player" and reads facing and hit state from taylor.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class FlyController : MonoBehaviour
{
    #region Inspector
    public TailorBodyController taylor;
    public ParticleSystemCleaner poofFX;
    public Transform point_A;
    public Transform point_B;
    public float flyDuration;
    public float currentDistance;
    public float minDistance;
    #endregion

    #region Private vars
    bool isFacing;
    bool isAnimated;
    #endregion

    #region unity methods
    void Start()
    {
        gameObject.transform.position = point_A.position;
        DoFly();
    }

    void Update()
    {
        Collider2D[] nearby = Physics2D.OverlapCircleAll(gameObject.transform.position, 2);
        foreach (Collider2D other in nearby)
        {
            if (other.tag == "Player")
            {
                // Facing means taylor's x scale points at the fly: negative when the fly is to its
                // left, positive when to its right. At equal x the previous value is kept.
                if (gameObject.transform.position.x < taylor.transform.position.x) isFacing = taylor.transform.localScale.x < 0;
                else if (gameObject.transform.position.x > taylor.transform.position.x) isFacing = taylor.transform.localScale.x > 0;
                if (isFacing && taylor.hit && !isAnimated)
                {
                    // Set before the delayed call so later frames inside the radius don't schedule
                    // DoFlyKill again.
                    isAnimated = true;
                    Debug.Log("kill fly");
                    Invoke("DoFlyKill", .5f);
                }
            }
        }
    }
    #endregion
    #region private methods

    void DoFlyKill()
    {
        Instantiate(poofFX, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    void DoFly()
    {
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.transform.DOMove(point_B.position, flyDuration).SetEase(Ease.Linear).OnComplete(() => gameObject.transform.localScale = new Vector3(-1, 1, 1));
        // This tween is created together with the outbound one but delayed by flyDuration, so it
        // starts as that leg ends. Its completion restarts the whole cycle.
        gameObject.transform.DOMove(point_A.position, flyDuration).SetDelay(flyDuration).SetEase(Ease.Linear).OnComplete(() => DoFly());
    }

    void OnDestroy()
    {
        // Stops the looping tweens so their callbacks don't run after the fly is gone.
        transform.DOKill();
    }
    #endregion
}
