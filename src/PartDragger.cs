/*
 * Lets the player drag one multi-shape part over a grid of cells and snap it into place. A
 * mouse-down on any shape starts the drag and frees the cells the part held. FixedUpdate moves the
 * body with the pointer and tests each shape against the cells, highlighting a fit only when every
 * shape covers its own free cell. The next mouse-up runs DoCkeck, which either snaps the shapes
 * onto those cells and raises PlacedDone, or tweens the part back to its start.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.UI;
using UnityEngine.Events;

public class PartDragger : MonoBehaviour
{

    [ReadOnly]
    public Transform dragTarget;
    Vector3 startPosition;
    TimeCalculator tCalc;

    public float Distance;
    public bool good = false;
    public bool isPlaced = false;
    public bool firstClick = false;
	/// <summary>
	/// Set by the level once it is finished, and blocks new drags.
	/// </summary>
	public bool isEnd = false;
    public bool notUsed = false;
    public bool canClick = true;
    public ObjectSequence[] AllCells;
    public PolygonCollider2D[] AllShapes;
	/// <summary>
	/// Cells matched in the latest physics step, added shape by shape, so on a full fit
	/// goodCells[i] is the target of AllShapes[i].
	/// </summary>
	public List<ObjectSequence> goodCells;
    Vector3 offset = new Vector3();
    Vector3[] ShapesStartPositions; // default shapes pos

    public event UnityAction PlacedDone;

    void Start()
    {
        tCalc = new TimeCalculator(Distance, 1);
        startPosition = transform.position;

        foreach (var item in AllShapes)
        {
            item.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DragPartOnClick;
        }
        // The local positions let a failed drop restore the shapes' layout inside the part after
        // the return tween.
        ShapesStartPositions = new Vector3[AllShapes.Length];
        for (int i = 0; i < AllShapes.Length; i++)
        {
            ShapesStartPositions[i] = AllShapes[i].transform.localPosition;
        }
    }

    void DragPartOnClick(GameObject target, MouseEventType type)
    {
		if (type == MouseEventType.DOWN && !isEnd) {
			canClick = true;
			isPlaced = false;
			// The shape's parent becomes the drag target, and FixedUpdate moves the part only
			// while this is non-null.
			dragTarget = target.transform.parent.transform;
			// Freeing the previously held cells lets the part be dropped back onto the same spot.
			if (goodCells.Count != 0) {
				foreach (var item in goodCells) {
					item.GetComponent<CellState> ().isUsed = false;
				}
			}
		}
    }

    void Update()
    {

        Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;

        if (Input.GetMouseButtonDown(0))
        {
            // The offset keeps the grabbed point under the pointer instead of snapping the part's
            // pivot to it.
            offset = transform.position - mousePos;
        }

        // canClick allows one check per release. A mouse-down on a shape or the end of the return
        // tween sets it again.
        if (Input.GetMouseButtonUp(0) && canClick)
        {
            canClick = false;
            DoCkeck();
        }
    }
    
    void FixedUpdate()
    {
        if (dragTarget != null)
        {
            Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;

            gameObject.GetComponent<Rigidbody2D>().MovePosition(mousePos + offset);

            if (!firstClick)
            {
                firstClick = true;
                // Raises every child renderer's sorting order by 5 once per drag, so the dragged
                // part draws above the others.
                SetDragTargetSortingOrder(true, true);
            }

            List<string> dev = new List<string>();

			goodCells = new List<ObjectSequence> ();

			List<PolygonCollider2D> colliders = new List<PolygonCollider2D> ();

			foreach (var item in AllShapes) {
				foreach (var cell in AllCells) {
					// Cells at child index 1 are left out of matching and out of the highlight
					// resets.
					if(cell.CurrentChildIndex == 1)
						continue;
					// A cell counts only if the shape's collider contains its centre, it is free,
					// and neither it nor that shape is already paired. For example, with three
					// shapes where two sit over the same cell, only the first pairs, the count
					// stays at two, and no fit is shown.
					if (item.OverlapPoint (cell.transform.position) && !cell.GetComponent<CellState> ().isUsed && !goodCells.Contains(cell) && !colliders.Contains(item)) {
						dev.Add (item.name + " - " + cell.name);
						goodCells.Add (cell);
						colliders.Add(item);

					}
				}
			}

			if ( goodCells.Count == AllShapes.Length) {
				
                
                // Holding D during a fit prints the shape-cell pairs and pauses the editor.
                if (Input.GetKey(KeyCode.D))
				{
					ArrayUtils.printList(dev);
					Debug.Break();
				}
				good = true;
				foreach (var item in AllCells) {
					if(item.CurrentChildIndex == 1)
						continue;
					
					if(goodCells.Contains(item)){
						item.setCurrentChildIndex(2); // Select
						continue;
					}
						
					item.setCurrentChildIndex(0);
				}
				return;
			}


			foreach (var item in AllCells) {
				if(item.CurrentChildIndex == 1)
					continue;
					item.setCurrentChildIndex(0); //back to normal
			}
			good = false;
        }

    }

    private void DoCkeck()
    {
        if (good)
        {
            for (int i = 0; i < AllShapes.Length; i++)
            {
                // Shapes snap to their cells in world space, and index i lines up because
                // goodCells was built in shape order.
                AllShapes[i].transform.position = goodCells[i].transform.position;
				goodCells [i].GetComponent<CellState> ().isUsed = true;
            }

            dragTarget = null;
            firstClick = false;
            good = false;
            isPlaced = true;

            // With revert false the scale is unchanged and all sorting orders drop back to 3.
            SetDragTargetSortingOrder(false, false);


            if (PlacedDone != null)
                PlacedDone();

            return;

        }

		// A bad drop lets go of the part and tweens it back to the start, then restores the shapes'
		// local layout and unlocks input.
		dragTarget = null;
		// The return duration comes from tCalc for the distance between the current position and
		// startPosition.
		float dur = tCalc.calcTime(transform.position, startPosition);
        transform.DOMove(startPosition, dur).OnComplete(() =>
        {
            SetDragTargetSortingOrder(false, true);
            for (int i = 0; i < AllShapes.Length; i++)
            {
                AllShapes[i].transform.localPosition = ShapesStartPositions[i];
            }

            dragTarget = null;
            canClick = true;
            firstClick = false;

        });
    }

    void SetDragTargetSortingOrder(bool dragging, bool revert)
    {
        if (revert)
        {
            // revert true with dragging true restores full scale; revert true with dragging false
            // shrinks the part to 0.8.
            transform.localScale = dragging ? Vector3.one : new Vector3(.8f, .8f, .8f);
        }

        SpriteRenderer[] rendList = transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in rendList)
        {
            if (dragging)
            {
                item.sortingOrder += 5;
            }
            else
            {
                item.sortingOrder = 3;
            }
        }
    }
}
