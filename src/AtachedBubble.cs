using UnityEngine;

/// <summary>
/// Start and Update are empty; this component has no behaviour of its own.
/// </summary>
public class AtachedBubble : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
