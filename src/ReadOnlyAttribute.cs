using UnityEngine;

/// <summary>
/// Marks a field that the inspector shows but the game sets itself.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
