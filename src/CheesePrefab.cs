/*
 * Removes a cheese object when it touches anything not tagged cat or dog, whether by solid
 * collision or by trigger. Its tweens are killed first, so no tween keeps running on a destroyed
 * object.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;

public class CheesePrefab : MonoBehaviour {

	private void Start()
	{
		this.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += TriggerIsEnter;
		this.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += ColliderEnter;
	}
	
	void ColliderEnter(ColliderEventSystem eventTarget, Collider2D other)
	{
		// Contacts with the two animals are ignored, so the cheese passes them and is only removed
		// by other objects.
		if(other.tag == "cat" || other.tag == "dog")
			return;
		transform.DOKill();
		Destroy(gameObject);
	}
	
	void TriggerIsEnter(ColliderEventSystem eventTarget, Collider2D other)
	{
		if(other.tag == "cat" || other.tag == "dog")
			return;
		transform.DOKill();
		Destroy(gameObject);
	}
}
