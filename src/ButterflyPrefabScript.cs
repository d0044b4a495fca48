/*
 * Holds references to one butterfly's sprite sequence, frame and word group.
 */
using UnityEngine;
using EduUtils.Visual;
public class ButterflyPrefabScript : MonoBehaviour {
	public ObjectSequence butterfly;
	public GameObject frame;
	public ObjectSequence wordGroup;
}
