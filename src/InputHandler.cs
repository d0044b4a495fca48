/*
 * Controls one level of the line game: it wires every circle's DrawLine events to itself, draws a
 * random colour index shared by all circles and decides when the level is finished. Selected and
 * Unselected switch canClick on the circles as a drag starts and ends, and DoneLevel raises
 * LevelDone once no ConnectedLine remains at child index 3.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class InputHandler : MonoBehaviour
{

    public ObjectSequence[] AllCircles;
    public List<Transform> Targets = new List<Transform>();
    Randomizer CircleColorRandom;

    [ReadOnly]
    public int circleColorIndex;

    public GameObject target;
    /// <summary>
    /// Circle the next drag must start from; DrawLine.ShowLine sets it and DrawLine.DrawLineOnClick
    /// enforces it.
    /// </summary>
    public GameObject lastTarget;

    public event UnityAction LevelDone;

    void Start()
    {
        foreach (ObjectSequence circle in AllCircles)
        {
            circle.GetComponent<DrawLine>().ClickedDone += Selected;
            circle.GetComponent<DrawLine>().UnclickedDone += Unselected;
            circle.GetComponent<DrawLine>().LevelDone += DoneLevel;
        }

        CircleColorRandom = new Randomizer(AllCircles[0].children, false);
        SetCircleColor();
    }

    void DoneLevel()
    {
        if (IsLevelDone())
        {
            foreach (ObjectSequence circle in AllCircles)
            {
                circle.CurrentChild.GetComponent<Animator>().enabled = false;
                circle.GetComponent<DrawLine>().canClick = false;
            }

            Debug.Log("Done level....load next!");
            if (LevelDone != null)
            {
                LevelDone();
            }
        }
    }

    /// <summary>
    /// Checks every ConnectedLine of every circle, so a line shared by two circles is checked
    /// twice; a single line still at index 3 keeps the level open.
    /// </summary>
    bool IsLevelDone()
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            DrawLine DL = AllCircles[i].GetComponent<DrawLine>();
            for (int j = 0; j < DL.ConnectedLines.Length; j++)
            {
                if (DL.ConnectedLines[j].GetComponent<ObjectSequence>().CurrentChildIndex == 3)
                {
                    return false;
                }
            }

        }

        return true;
    }

    void SetCircleColor()
    {
        // DrawLine also reads this value for the stroke colour and for the child index of each
        // drawn line, so 2 gives cyan strokes and lines showing child 2.
        circleColorIndex = CircleColorRandom.getRandom(false);

        foreach (ObjectSequence circle in AllCircles)
        {
            circle.setCurrentChildIndex(CircleColorRandom.randomRule.getLastBlock());
        }
    }

    void Unselected()
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            AllCircles[i].GetComponent<DrawLine>().canClick = true;
        }
    }
    void Selected(DrawLine target)
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            if (AllCircles[i] != target)
            AllCircles[i].GetComponent<DrawLine>().canClick = false;
        }
    }
}
