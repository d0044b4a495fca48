/*
 * Base for drag handlers that LevelGrid activates with the pressed transform and deactivates on
 * left-button release.
 */
using UnityEngine;
using EduUtils.GameUtil;

public abstract class Normalizer : MonoBehaviour
{
    [Header("DRAG DIRECTION")]
    public bool horizontal;
    public bool vertical;

    [Header("NORMALIZATION VALUES")]
    public int cellNumberToCheck;
    public GridPoint cell;
    public abstract void Activate(Transform target);
    public abstract void Deactivate();
}
