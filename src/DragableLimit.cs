/*
 * Keeps an object marked hasClone clamped horizontally, one unit inside the LeftTarget and
 * RighTarget markers. On mouse release it re-attaches the object to its Start-time parent, which
 * undoes the re-parenting done during a drag.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Common;
using EduUtils.Events;

public class DragableLimit : MonoBehaviour 
{
	public Transform LeftTarget;
	public Transform RighTarget;

	public Transform[] Twins;
	public bool hasClone;

	Transform OriginalParent;

	void Start()
	{
		OriginalParent = transform.parent.transform;
	}

	void Update()
	{
		if (hasClone) 
		{
			Vector3 pos = transform.position;

			pos.x = Mathf.Clamp(pos.x, 
			                         this.LeftTarget.position.x + 1, 
			                         this.RighTarget.position.x - 1);
			
			transform.position = pos;

			if (Input.GetMouseButtonUp (0)) {

			
				transform.SetParent (OriginalParent);

			}
		}
	}

}
