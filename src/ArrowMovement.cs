/*
 * Rocks this object back and forth between the MinBottom and MaxTop Z angles. Each cycle chains
 * two tweens, and the delayed return tween restarts the cycle when it completes, so the loop
 * continues until KillArrow stops it.
 */
using UnityEngine;
using DG.Tweening;

public class ArrowMovement : MonoBehaviour {
	public float MaxTop, MinBottom;
	public Transform point;
	public float rotDuration;
	
	private void Start()
	{
	  Init();
	}
	
	public void Init()
	{
		transform.rotation = Quaternion.Euler(0, 0, MinBottom);
		DoArrowMoveAnim();
	}
		
	public void KillArrow()
	{
		transform.DOKill();
		gameObject.SetActive(false);
	}
	
	void DoArrowMoveAnim()
	{
		// Both tweens start at once, but the second is delayed by rotDuration, so it begins just
		// as the first finishes.
		transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, MaxTop), rotDuration).SetEase(Ease.Linear);
		transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, MinBottom), rotDuration).SetDelay(rotDuration).SetEase(Ease.Linear)
			.OnComplete(DoArrowMoveAnim);
	}
}
