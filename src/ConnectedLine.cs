/*
 * Holds one drawable line between circles: Start gathers the transforms of its ConnectedCircles so
 * DrawLine can find the line joining two circles, and SetLineIndex picks which child of its
 * sequence shows.
 */
using UnityEngine;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.GameUtil;

public class ConnectedLine : MonoBehaviour
{
    public DrawLine[] ConnectedCircles;
    public List<Transform> Circles=new List<Transform>();
    [ReadOnly]
    public ObjectSequence LineSequence;

    void Start()
    {
        LineSequence = GetComponent<ObjectSequence>();

        foreach (DrawLine DL in ConnectedCircles)
        {
            Circles.Add(DL.transform);
        }
    }

    public void SetLineIndex(int currentChildIndex)
    {
        LineSequence.setCurrentChildIndex(currentChildIndex);
    }
}
