/*
 * Abstract MonoBehaviour base whose subclasses must implement parameterless Activate and
 * Deactivate.
 */
using UnityEngine;

public abstract class TargetActivable: MonoBehaviour
{
    public abstract void Activate();
    public abstract void Deactivate();
}
