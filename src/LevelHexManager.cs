/*
 * Tracks the parts of one puzzle level and announces when all have been placed. Each placement
 * raises DropDone(false). Once IsLevelDone holds, it raises DropDone(true), locks every part,
 * switches the cells to child 8, and fades the shapes before raising DoneLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual;

public class LevelHexManager : MonoBehaviour
{
    public PartDragger[] LevelParts;
    public ObjectSequence[] AllCells;

    public event UnityAction DoneLevel;
	public event UnityAction<bool> DropDone;
	void Start ()
	{
		foreach (PartDragger item in LevelParts) {
			item.PlacedDone += PartDone;
		}		
	}

	void PartDone ()
	{
		if (DropDone != null)
			DropDone (false);

		if (IsLevelDone ()) {
			if (DropDone != null)
				DropDone (true);

			foreach (var item in LevelParts) {
				item.isEnd = true;
			}
			foreach (var item in AllCells) {
				item.setCurrentChildIndex (8);
			}


			StartCoroutine (DoShapeAnim ());
		}
	}

	/// <summary>
	/// Fades the shapes one at a time, 0.05 s apart. After the 1.5 s pause, 10 used shapes take 0.5
	/// s, then the cells hide and DoneLevel follows 0.5 s later.
	/// </summary>
	IEnumerator DoShapeAnim ()
	{
		yield return new WaitForSeconds (1.5f);

		for (int i = 0; i < LevelParts.Length; i++) {
			for (int j = 0; j < LevelParts[i].AllShapes.Length; j++) {
				if (!LevelParts [i].notUsed) {
					LevelParts [i].AllShapes [j].GetComponent<ObjectSequence> ().CurrentChild.GetComponent<SpriteRenderer> ().DOFade (0, 0.05f);
					yield return new WaitForSeconds (0.05f);
				}
			}
		}


		foreach (var item in AllCells) {
			item.gameObject.SetActive (false);
		}

		yield return new WaitForSeconds (0.5f);

		if (DoneLevel != null)
			DoneLevel ();
	}

	/// <summary>
	/// Parts flagged notUsed count as done, so only the other parts must be placed.
	/// </summary>
	public bool IsLevelDone ()
	{
		foreach (var item in LevelParts) {
			if (!item.isPlaced && !item.notUsed)
				return false;
		}
		return true;
	}

}
