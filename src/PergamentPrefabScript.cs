/*
 * Holds the word sequence and the two margins that PergamentGameManager tweens.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;

public class PergamentPrefabScript : MonoBehaviour 
{
	public ObjectSequence wordGroup;
	public Transform pergamentRightMargin;
	public Transform pergamentLeftMargin;
}
