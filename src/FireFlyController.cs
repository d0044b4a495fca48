/*
 * Moves a sprite back and forth along the x axis in an endless loop. Each cycle waits a random
 * delay, picks a random x between min_X and max_X, and walks there at its own start height. On
 * arrival it flips its facing, then returns to the full start position. The coroutine then
 * restarts itself, so startPosition and originalScale, which Start records once, anchor every
 * cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Visual;

public class FireFlyController : MonoBehaviour
{
    [ReadOnly]
    public float moveIndex;
    public float min_X;
    public float max_X;
    private Vector3 startPosition;
    public float minIndex;
    public float maxIndex;
    private TimeCalculator tCalc;
    public float distValue;
    [ReadOnly]
    public float delay;
    float originalScale;
    void Start()
    {
        startPosition = this.transform.position;
        originalScale = transform.localScale.x;
        StartCoroutine(StartMove());
    }
    IEnumerator StartMove()
    {
        delay = Random.Range(minIndex, maxIndex);
        yield return new WaitForSeconds(delay);
        // Float overload because of 2.5f, so the value can be anything from 1 to 2.5 and varies
        // the pace per cycle.
        distValue = Random.Range(1, 2.5f);
        tCalc = new TimeCalculator(distValue, 1);
        moveIndex = Random.Range(min_X, max_X);
        Vector3 targetPos = new Vector3(moveIndex, transform.position.y);
        Vector3 thisScale = transform.localScale;
        // Restores the first-cycle facing before each outbound leg, undoing the flip made on
        // arrival.
        thisScale.x = originalScale;
        this.transform.localScale = thisScale;
        float t = tCalc.calcTime(transform.position, targetPos);


        transform.DOMoveX(moveIndex, t).SetEase(Ease.Linear).OnComplete
        (()=>
        {
            thisScale = transform.localScale;
            // Only the sign is set, to -1 or 1, so the sprite faces the other way for the return
            // leg.
            thisScale.x = transform.localScale.x > 0 ? -1 : 1;
            transform.localScale = thisScale;
        });

        // Started together with the outbound tween but delayed by the same t, so it begins as the
        // first leg ends. Both legs take t seconds.
        transform.DOMove(startPosition, t).SetEase(Ease.Linear).SetDelay(t).OnComplete
        (
           () => StartCoroutine(StartMove())
        );

    }
}
