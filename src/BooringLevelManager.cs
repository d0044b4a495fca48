/*
 * Runs one level in which the player drags path handles to shape a route, then sends a character
 * along it. A mouse-down on an intermediate handle picks the drag target, but only while no run is
 * active and the level is not stopped. Update moves that target with the pointer inside its
 * DragableLimit bounds, and mouse release rebuilds the path. Play tweens the character along the
 * path, and its trigger contacts are turned from tags into HitType values and raised through
 * HitEvent. When the run ends, collected is compared with needToCollect to raise LevelDone or
 * RestartAction.
 */
using System;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using UnityEngine.Events;
using EduUtils.Common;

public class BooringLevelManager : MonoBehaviour {

    public event UnityAction LevelDone;

	public event UnityAction<HitType, Transform> HitEvent;

    public event UnityAction RestartAction;

	public Transform character;

	public PathLineCreator pathLine;

    public bool stop;

	Tweener pathTween;

	[ReadOnly]
	public GameObject dragTarget;
	Vector3 offset;

	[ReadOnly]
    public int collected;

	[ReadOnly]
	public int needToCollect;

	bool hasSpecialCircle;

	DragableLimit dragTargetBound;

	/// <summary>
	/// Objects re-parented under the drag target while it is dragged, so they move with it.
	/// </summary>
	DragableLimit[] twinsTargets;


	public enum HitType
	{
		/// <summary>
		/// The order must match TypeString, because animalCollision casts the array index straight
		/// to this enum.
		/// </summary>
		obstacle,stone,fan,midPoint
	}

	string[] TypeString;
	Transform[] OriginalParents;
	// Use this for initialization
	void Start ()
    {
		foreach (Transform objIteator in this.pathLine.IntermediateObject) 
		{
			objIteator.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DragMouseDownEvent;
		}
		this.hasSpecialCircle = gameObject.GetComponentsInChildren<SpecialCircleControl> ().Length != 0;

		character.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += animalCollision;

		foreach (Transform t in GetComponentsInChildren<Transform>()) 
		{
			if(t.tag == "fan")
			needToCollect++;
		}

		TypeString = new string[4];
		TypeString[0] = "obstacle";
		TypeString[1] = "stone";
		TypeString[2] = "fan";
		TypeString[3] = "midPoint";
	}

	void DragMouseDownEvent (GameObject target, MouseEventType type)
	{
		// The pathTween null check blocks new drags while the character is running.
		if (type == MouseEventType.DOWN && pathTween == null && !stop) 
		{
			pathLine.genPath = true;
			dragTarget = target;
			if (target.GetComponent<DragableLimit> () != null) 
			{
				dragTargetBound = target.GetComponent<DragableLimit> ();
				if (dragTargetBound.hasClone) {
					//salvez twins targetul

					twinsTargets = new DragableLimit[dragTargetBound.Twins.Length];
					for (int i = 0; i < twinsTargets.Length; i++) {
						twinsTargets [i] = dragTargetBound.Twins [i].GetComponent<DragableLimit> ();
					}
					//si modific parintele
					OriginalParents = new Transform[twinsTargets.Length];
					for (int i = 0; i < OriginalParents.Length; i++) {
						OriginalParents [i] = twinsTargets [i].transform.parent;
						// DragableLimit.Update on each twin puts it back under its own Start-time
						// parent on mouse release.
						twinsTargets [i].transform.SetParent(dragTarget.transform);
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
        if (stop)
            return;
		if (hasSpecialCircle)
		{
			// With a special circle present, the path is regenerated every frame, not only during
			// a drag.
			pathLine.genPath = true;
		}
		if (dragTarget != null) 
		{
			Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
			mousePos.z = 0;

			if (dragTargetBound != null)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// Stores the grab point so the object keeps its distance from the cursor
					// instead of jumping to it.
					offset = mousePos - dragTarget.transform.position;
				}

				// Each bound is pulled one unit inward. For example, markers at x = -5 and 5 limit
				// x to the range -4 to 4.
				mousePos.x = Mathf.Clamp(mousePos.x, 
				                         this.dragTargetBound.LeftTarget.position.x + 1, 
				                         this.dragTargetBound.RighTarget.position.x - 1);
				
				dragTarget.transform.position = mousePos - offset;
			}
		}
	
		// Runs on every release, not only after a drag, so the path is rebuilt each time.
		if (Input.GetMouseButtonUp (0)) 
		{
			UpdatePath ();
		}
	}

	void UpdatePath ()
	{
		if (dragTargetBound != null) 
		{
			dragTargetBound = null;
		}

		dragTarget = null;
	
		// Called while genPath is still true from the mouse-down, and only then is it cleared.
		pathLine.Update ();

		pathLine.genPath = false;
	}

	void animalCollision(ColliderEventSystem trigger, Collider2D other)
	{
		// A tag missing from TypeString gives -1, which is none of the named HitType values. For
		// example, "fan" gives index 2, which is HitType.fan.
		HitType hitTypeVal = (HitType)Array.IndexOf(TypeString, other.gameObject.tag);
		if (HitEvent != null)
			HitEvent(hitTypeVal, other.transform);
	}

	public void Play ()
	{
        if (!character.gameObject.activeSelf)
            return;

		// A null tween means a fresh run. Otherwise Play resumes a tween that Pause stopped.
		if (pathTween == null) 
		{
			pathLine.setGrayscale ();

			character.transform.position = pathLine.startObject.position;

			pathTween = character.transform.DOPath(pathLine.getRealPath(), 8f, PathType.CatmullRom, PathMode.TopDown2D)
				.SetLookAt(0.1f)
					.SetEase(Ease.Linear)
					.OnComplete(doneTween);
			
			if (hasSpecialCircle) 
			{
				foreach (SpecialCircleControl spc in transform.GetComponentsInChildren<SpecialCircleControl>()) 
				{
					spc.IsPaused = true;
				}
			}
			
			// Hides the handles so the route can't be dragged during the run.
			foreach (Transform objIteator in this.pathLine.IntermediateObject) 
			{
				objIteator.gameObject.SetActive(false);
			}

		} else
			pathTween.Play ();
		
	}

	public void Pause()
	{
        if(!character.gameObject.activeSelf)
            return;

        if (pathTween != null)
            pathTween.Pause();
	}

	void doneTween()
	{
		if (collected >= needToCollect)
		{
			if(LevelDone != null)
				LevelDone();
            
			Debug.Log ("Level done!");
		}
		else
		{
			Debug.Log ("Not collected all hays!!!....Restart? ");
			if (RestartAction != null)
				RestartAction();
		}
		// Clearing the tween lets the next Play rebuild the route and start again from
		// startObject.
		pathTween = null;
	}
}
