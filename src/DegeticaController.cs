/*
 * Moves a 2D character left and right on ground, driven by arrow keys, A/D or on-screen arrow
 * objects. FixedUpdate checks for ground each physics step, enables the collider only while
 * grounded, and applies velocity from key state. DoMoveAnim picks the walking, idle or falling
 * animation and flips the sprite by velocity. DoRotation is public so other code can turn the
 * character by 90 degrees.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;

public class DegeticaController : MonoBehaviour {

	public Transform LeftArrow, RightArrow;
	/// <summary>
	/// Added to moveAxis each step. At 0.1 it takes ten steps from rest to reach the clamp of 1,
	/// that is full moveSpeed.
	/// </summary>
	public float accelaration = 0.1f;
	public float moveSpeed = 10f;

	public Rigidbody2D degeticaRb;
	public Transform Feet;
	float moveAxis;
	private Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();

	KeyboardEventSystem kBoard;

	[ReadOnly]
	public bool moving;
	[ReadOnly]
	public bool grounded;

	Animator thisAnim;

	public BoxCollider2D coll;

	void Start () {
		thisAnim = GetComponent<Animator>();
		kBoard = this.gameObject.AddComponent<KeyboardEventSystem>();
		kBoard.addKey(KeyCode.LeftArrow);
		kBoard.addKey(KeyCode.RightArrow);
		kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
		kBoard.addMap(KeyCode.D, KeyCode.RightArrow);
		pressed.Add(KeyCode.LeftArrow,false);
		pressed.Add(KeyCode.RightArrow,false);

		kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;
		if(LeftArrow != null){
			// GetOrAddComponent reuses a MouseEventSystem already on the arrow instead of adding a
			// second one.
			LeftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;
		}
		if(RightArrow != null){
			RightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;
		}
		
	}

	/// <summary>
	/// Ignored while airborne. UP or EXIT stops the character at once, and DOWN or PRESSED
	/// accelerates toward the side given by the target's name prefix, "left" or "right".
	/// </summary>
	void OnArrowClickEvent(GameObject target, MouseEventType type)
    {
		if(type == MouseEventType.UP || type == MouseEventType.EXIT){
			if(!grounded){
				return;
			}
			moving = false;
			moveAxis = 0;
            degeticaRb.velocity = Vector2.zero;
			DoMoveAnim();
		}

		if(type == MouseEventType.DOWN || type == MouseEventType.PRESSED){
			if(!grounded){
				return;
			}

			moving = true;
			if(moving && grounded){
				if (target.name.StartsWith("left"))
				{
					// For example, from moveAxis 0 with accelaration 0.1 and moveSpeed 10, one
					// press gives x velocity -1.
					moveAxis += accelaration *-1;
					moveAxis = Mathf.Clamp(moveAxis, -1.0f, 1.0f);
					degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
				}

				if (target.name.StartsWith("right"))
				{
					moveAxis += accelaration;
					moveAxis = Mathf.Clamp(moveAxis, -1.0f, 1.0f);
					degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
				}
			}

			DoMoveAnim();
		}
    }

	void OnDestroy(){
		if(LeftArrow != null){
			LeftArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;
		}
		if(RightArrow != null){
			RightArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;
		}
	}

	/// <summary>
	/// Airborne key events are dropped. Releasing a key zeroes both linear and angular velocity.
	/// </summary>
	void KBoard_KeyBoardEvent (KeyboardEventType keyboardEventType, KeyCode keyCode)
	{
		if(!grounded){
			return;
		}

		if (keyboardEventType == KeyboardEventType.DOWN)
		{
			pressed[keyCode] = true;
		}
		
		if (keyboardEventType == KeyboardEventType.UP)
		{
			pressed[keyCode] = false;
			degeticaRb.angularVelocity = 0f;
			degeticaRb.velocity = Vector3.zero;
		}
	}

	public void DoRotation(int tIndex){
		Vector3 _rotate = transform.rotation.eulerAngles;
		// tIndex 1 turns -90 degrees about Z and shifts 0.65 left; any other value turns +90 and
		// shifts 0.65 right.
		if(tIndex == 1){
			_rotate.z = _rotate.z - 90;
			transform.position = new Vector3(transform.position.x-.65f,transform.position.y);
		}else{
			_rotate.z = _rotate.z + 90;
			transform.position = new Vector3(transform.position.x+.65f,transform.position.y);
		}

		transform.eulerAngles = _rotate;
	}

	void FixedUpdate(){
		// The ground check looks for a collider tagged "wall" within radius 0.1 of Feet.
		Collider2D[] hits = Physics2D.OverlapCircleAll(Feet.position, 0.1f);
		grounded = false;

		foreach (Collider2D c in hits)
		{
			if(c.tag == "wall"){
				grounded = true;
				break;
			}
		}
		
		if(grounded){
			coll.enabled = true;
		}else{
			coll.enabled = false;
		}

		// moving and moveAxis are rewritten here every physics step, so with no key held moveAxis
		// returns to 0. When both directions are held, Right or D wins.
		moving = Input.GetKey(KeyCode.RightArrow)  || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.D);
		if(moving && grounded){
			moveAxis += (Input.GetKey(KeyCode.RightArrow)  || Input.GetKey(KeyCode.D) ? accelaration : accelaration*-1);
			moveAxis = Mathf.Clamp(moveAxis, -1.0f, 1.0f);
			degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
		}else{
			moveAxis = 0;
		}

		DoMoveAnim();
	}
	void DoMoveAnim(){
		if(moving && grounded){
			Vector3 _scaleLocal = transform.localScale;
			// Non-negative x velocity sets scale x to -1, and negative velocity sets it to 1.
			_scaleLocal.x = degeticaRb.velocity.x >= 0 ? -1 : 1;
			transform.localScale = _scaleLocal;
			CallAnim("degetica_walking");	
		}else if(!moving && grounded){
			CallAnim("degetica_idle");	
		}else{
			CallAnim("degetica_falling");	
		}
	}

	public void CallAnim(string animString){
		thisAnim.Play(animString);
	}

}
