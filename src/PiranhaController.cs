/*
 * Makes the piranha jump up and fall back in an endless tween loop, switching its sprite sequence
 * between a rising and a falling pose. A trigger listener added at runtime spawns a splash where
 * it touches water while falling.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;

public class PiranhaController : MonoBehaviour
{
    #region Inspector
    public float moveTime;
    ObjectSequence Target;
    public ParticleSystemCleaner WatherFX;
    #endregion

    #region public methods
    void Start()
    {
        Target = GetComponent<ObjectSequence>();
        DoAnim();
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += WaterSplashEvent;
    }

    void WaterSplashEvent(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only the falling pose (child 1) splashes. The effect appears 0.35 units above the water
        // collider's position.
        if (other.tag == "wather" && Target.CurrentChildIndex == 1){
            Vector3 splashPosition = new Vector3 (other.transform.position.x, other.transform.position.y + .35f);
            Instantiate(WatherFX, splashPosition, Quaternion.identity);
        }
    }

    void DoAnim()
    {
        Target.setCurrentChildIndex(0);
        // With moveTime 2 the rise takes 2 s and the fall 1 s, so one cycle lasts 3 s.
        transform.DOLocalMoveY(5, moveTime).SetEase(Ease.InOutExpo).OnComplete(() =>
        {
            Target.setCurrentChildIndex(1);
        });

        // This fall is delayed by moveTime so it starts as the rise ends. Its completion calls
        // DoAnim again to loop.
        transform.DOLocalMoveY(-7, moveTime / 2).SetDelay(moveTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            DoAnim();
        });
    }
    #endregion

    void OnDestroy()
    {
        transform.DOKill();
    }
}
