/*
 * Moves this object back and forth between PointA and PointB at a constant speed. Each leg takes
 * legDuration, which is computed once in Start. Move chains the two legs and restarts itself when
 * the second ends. IsPaused pauses or resumes the current pair of tweens, and if no tweens exist
 * it starts a fresh cycle when unpaused.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class SpecialCircleControl : MonoBehaviour {
	public Transform PointA;
	public Transform PointB;
	public float distance;
	Tweener moveTweenA;
	Tweener moveTweenB;
	
	private TimeCalculator Tcalc;
	private bool isPaused;
	private float legDuration;
	
	public bool IsPaused
	{
		get{
			return isPaused;
		}
		set{
			isPaused = value;
			if(moveTweenA != null && moveTweenB != null){
				if(isPaused){
					moveTweenA.Pause();
					moveTweenB.Pause();
				} else
				{
					moveTweenA.Play();
					moveTweenB.Play();
				}
			} else if(!isPaused)
			{
				Move();
			}
		}
  }
  
  private void Start()
  {
    Tcalc = new TimeCalculator (distance, 1);
    
    legDuration = Tcalc.calcTime(PointA.position, PointB.position);
    
    Move();
  }

	void Move()
	{
		// When paused, no new cycle starts and the tween references are cleared, so the next
		// unpause goes through Move again.
		if(isPaused){
			moveTweenA = null;
			moveTweenB = null;
			return;
		}
		moveTweenA = transform.DOMove(PointB.position, legDuration).SetEase(Ease.Linear);
		// The return leg waits one leg's duration, so it begins as the outgoing leg ends.
		moveTweenB = transform.DOMove(PointA.position, legDuration).SetDelay(legDuration).SetEase(Ease.Linear).OnComplete(Move);
	}

	void OnDestroy()
	{
		transform.DOKill();
	}
}
