/*
 * Declares parameterless Activate and Deactivate, which each concrete subclass must implement.
 */
using UnityEngine;

public abstract class FormActivable : MonoBehaviour
{
    public abstract void Activate();
    public abstract void Deactivate();
}
