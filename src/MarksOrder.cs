/*
 * Holds the mark indices a question expects, in the order they must be picked.
 */
using System.Collections.Generic;
using UnityEngine;
public class MarksOrder : MonoBehaviour {

    public List<int> marksOrder = new List<int>();
}
