/*
 * Shrinks a bar's x scale to zero over a random number of seconds between minSpeed and maxSpeed,
 * then raises BoneDestroyEvent, resets the bar's scale to one and destroys this game object.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using EduUtils.Visual;
using UnityEngine.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Utils;
using EduUtils.Sound;

public class BoneBar : MonoBehaviour
{
    public event UnityAction BoneDestroyEvent;

    [ReadOnly]
    public float decreaseSpeed;

    public ScalingBar boneBar;

    public Transform boneIndicator;

    public float minSpeed;
    public float maxSpeed;


    // Use this for initialization
    void Start()
    {
        DoStart();
    }

    public void DoStart()
    {
        // decreaseSpeed is used as the tween duration in seconds, so a larger value makes the bar
        // drain more slowly.
        decreaseSpeed = Random.Range(minSpeed, maxSpeed);
        boneBar.transform.DOScaleX(0, decreaseSpeed).SetEase(Ease.Linear).OnComplete(DoKill);
    }

    void DoKill()
    {
        if (BoneDestroyEvent != null)
            BoneDestroyEvent();
        boneBar.transform.localScale = Vector3.one;
        Destroy(gameObject);
    }
}
