/*
 * Moves the object back and forth between Left and Right for as long as moving is true. It starts
 * at the end chosen by switchPos and flips its x scale to face each leg. Each cycle picks a new
 * random duration between 6 and 9 seconds for both legs, then calls Move again.
 */
using UnityEngine;
using DG.Tweening;          

public class ObstacleController : MonoBehaviour 
{
    public Transform Left, Right;

    public bool switchPos;
	public bool moving = true;

    public float time;
    public float delay;

	// Use this for initialization
	void Start () 
	{
        transform.position = (switchPos) ? Left.position : Right.position;

		if(moving)
        	Move();
	}

    void Move()
    {
		// Overwrites any value set in the inspector on every cycle.
		time = Random.Range(6f, 9f);

		Vector3 lScale = transform.localScale;
		lScale.x = (switchPos) ? -1 : 1;
		transform.localScale = lScale;

		transform.DOMove((switchPos) ? Right.position : Left.position, time).SetEase(Ease.Linear).OnComplete(
			()=>{
				lScale.x = (switchPos) ? 1 : -1;
				transform.localScale = lScale;

				// The second leg goes back to where the first one started.
				transform.DOMove((switchPos) ? Left.position : Right.position, time).SetEase(Ease.Linear).OnComplete(Move);
			}
			);
    }
}
