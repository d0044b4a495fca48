using UnityEngine;

/// <summary>
/// One slot of the bone game's grid; empty while no tile sits in it.
/// </summary>
public class CrushCell : MonoBehaviour
{
    public bool empty;
}
