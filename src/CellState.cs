/*
 * Flags whether a board cell already holds a placed piece.
 */
using UnityEngine;

public class CellState : MonoBehaviour
{
	public bool isUsed;
}
