/*
 * Two buttons turn a panel by 90 degrees and then re-aim the character. On a click, the buttons
 * are parented to the panel and the arrows are hidden while the panel rotates. When the rotation
 * finishes, DoRotation is called with the clicked button index, and the buttons are moved back
 * under the level and slide home, re-showing the arrows.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;

public class PanelRotController : MonoBehaviour
{
	public DegeticaController Degetica;
	public float rotateSpeed = 2;
	public bool await;
	public bool canClick = true;
	public Transform[] Arrows;
	public LevelManager Level;

	public GameObject[] Buttons;
	public Transform Panel;
	int targetIndex;
	Vector3[] HandStartPos;

	// Use this for initialization
	void Start()
	{
		foreach (GameObject _button in Buttons)
		{
			_button.AddComponent<MouseEventSystem>().MouseEvent += ButtonClicked;
		}
		// Start positions are captured once, and every rotation slides the buttons back to them.
		HandStartPos = new Vector3[Buttons.Length];
		for (int i = 0; i < Buttons.Length; i++)
		{
			HandStartPos[i] = Buttons[i].transform.position;
		}
	}

	void ButtonClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick)
		{
			// Both this panel's canClick and the level's must allow input. DoClick then raises the
			// level's ClickDone event.
			if(!Level.canClick){
				return;
			}
			Level.DoClick();
			canClick = false;

			targetIndex = System.Array.IndexOf(Buttons, target);
			
			foreach (GameObject _butt in Buttons)
			{
				_butt.transform.SetParent(Panel);
			}
			foreach (Transform _arrow in Arrows)
			{
				_arrow.gameObject.SetActive(false);
			}
			// Button index 1 turns the panel +90 degrees; any other button turns it -90.
			if(targetIndex == 1){
				Panel.transform.DORotate(new Vector3(0, 0, Panel.transform.rotation.eulerAngles.z + 90), rotateSpeed, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(MoveSmileyFacesAfterGridRotate);
			}else{
				Panel.transform.DORotate(new Vector3(0, 0, Panel.transform.rotation.eulerAngles.z - 90), rotateSpeed, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(MoveSmileyFacesAfterGridRotate);
			}
		}
	}

	void Update(){
		// Recomputed every frame from the character's vertical velocity. This overrides the false
		// set in ButtonClicked and the true set by the slide-back callback.
		if(Degetica.degeticaRb.velocity.y == 0){
			canClick = true;
		}else{
			canClick = false;
		}
	}
	
	void MoveSmileyFacesAfterGridRotate()
	{
		Degetica.DoRotation(targetIndex);
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].transform.SetParent(Level.transform);
			// Button 0 restarts at x = -13 and is turned 180 degrees about Y; the others start at
			// x = 13. All of them slide back over .5s.
			Buttons[i].transform.position = new Vector3(i == 0? -13:13, .0564189f);
			Buttons[i].transform.eulerAngles = new Vector3(0, i == 0? 180:0, 0);
			Buttons[i].transform.DOMove(HandStartPos[i], .5f).SetEase(Ease.Linear).OnComplete(()=>{
				foreach (Transform _arrow in Arrows)
				{
					_arrow.gameObject.SetActive(true);
				}
				canClick = true;
			});
		}
	}
}
