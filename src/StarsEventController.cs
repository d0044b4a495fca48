/*
 * Shows a countdown digit as an ObjectSequence child. When displayNumber is on, it steps down one
 * child every decreaseValuePerFrame seconds and keeps its z rotation matched to Degetica. Reaching
 * index 0 raises StarDestroyEvent(false) and destroys the star. Trigger contact instead raises
 * StarDestroyEvent(true), at most once.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;

public class StarsEventController : MonoBehaviour 
{
	/// <summary>
	/// Measured in seconds, since Update subtracts Time.deltaTime from it.
	/// </summary>
	public float decreaseValuePerFrame = 1f;

	public bool displayNumber;

	public Transform Degetica;

	float timer;

    public event UnityAction<bool> StarDestroyEvent;

    private bool destroyed = false;

	ObjectSequence StarNumber;

	// Use this for initialization
	void Start () 
	{
		StarNumber = GetComponent<ObjectSequence> ();
		this.timer = this.decreaseValuePerFrame;
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DestroyThis;

		HideNumberIfnotNecessary ();
	}

	void HideNumberIfnotNecessary()
	{
		if (!displayNumber) 
		{
			// Hides the digit by scaling it to zero, so the object itself stays active.
			StarNumber.CurrentChild.transform.localScale = Vector3.zero;
		}
	}

	void DestroyThis(ColliderEventSystem eventTarget, Collider2D other)
	{
        if (!destroyed)
        {
			// Set before the event so a second trigger in the same frame does nothing.
			destroyed = true;
            if (StarDestroyEvent != null)
                StarDestroyEvent(true);
            Destroy(gameObject);
        }
	}

    // Update is called once per frame
    void Update () 
	{
        if (!displayNumber)
            return;
		transform.eulerAngles = new Vector3 (0, 0, Degetica.transform.eulerAngles.z);

		this.timer -= Time.deltaTime;

		// For example, with a value of 1 and a starting index of 3, the digit shows 2, 1 and 0 at
		// about 1, 2 and 3 seconds, and the star is destroyed at about 4 seconds.
		if (this.timer <= 0) 
		{
			this.DecreaseNumber ();
			this.timer = this.decreaseValuePerFrame;
		}
	}

	void DecreaseNumber ()
	{
		if (StarNumber.CurrentChildIndex == 0) 
		{
			Debug.Log ("Star destroyed");
            if (StarDestroyEvent != null)
                StarDestroyEvent(false);
            Destroy (gameObject);
		} 
		else 
		{
			StarNumber.setCurrentChildIndex (StarNumber.CurrentChildIndex - 1);
		}
	}
}
