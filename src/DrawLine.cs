/*
 * Handles dragging a line from one circle to a neighbouring circle. A press sets clicked, and from
 * then on Update stretches the LineRenderer from the circle to the mouse each frame and raycasts
 * at the mouse point. Hovering a neighbour whose joining ConnectedLine is still undrawn snaps the
 * line there, turns off this circle's child Animator, turns on the neighbour's and sets that
 * ConnectedLine to the level's colour index. Releasing the button or finishing a connection clears
 * the drag, and the three events let InputHandler switch clicks on circles and test whether the
 * level is over.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Time;
using UnityEngine.Events;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;


public class DrawLine : MonoBehaviour
{
    public InputHandler Level;

    public bool canClick = true;
    private List<Transform> ConnectedCircles = new List<Transform>();
    public ObjectSequence[] ConnectedNeighbors;
    public ConnectedLine[] ConnectedLines;

    LineRenderer lineRender;

    public bool clicked;
    public bool selected;

    /// <summary>
    /// Raised on an accepted press; InputHandler.Selected uses it to turn off canClick on circles
    /// during the drag.
    /// </summary>
    public event UnityAction<DrawLine> ClickedDone;
    public event UnityAction UnclickedDone;
    public event UnityAction LevelDone;

    void Start()
    {
        lineRender = GetComponent<LineRenderer>();
        lineRender.startWidth = .3f;
        lineRender.positionCount = 2;

        foreach (ObjectSequence circles in ConnectedNeighbors)
        {
            ConnectedCircles.Add(circles.transform);
        }

        gameObject.AddComponent<MouseEventSystem>().MouseEvent += DrawLineOnClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    void setLineColor()
    {
        // Maps circleColorIndex 0, 1 and 2 to green, yellow and cyan; any other index leaves the
        // renderer's colours as they were.
        switch (Level.circleColorIndex)
        {
            default: break;
            case 0: lineRender.startColor = Color.green; lineRender.endColor = Color.green; break;
            case 1: lineRender.startColor = Color.yellow; lineRender.endColor = Color.yellow; break;
            case 2: lineRender.startColor = Color.cyan; lineRender.endColor = Color.cyan; break;
        }
    }

    void DrawLineOnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESSED)
        {
            if (!canClick)
            {
                return;
            }

            // Once a connection has been made, a new drag may start only from the circle that
            // connection ended on, which ShowLine stores in lastTarget.
            if (Level.lastTarget != null)
            {
                if (target != Level.lastTarget)
                {
                    return;
                }
            }
           

            if (clicked)
            {
                return;
            }

            if (ClickedDone != null)
            {
                ClickedDone(target.GetComponent<DrawLine>());
            }          
         

            setLineColor();

            clicked = true;
        }
    }

    void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;


        if (!clicked)
            return;

        if (Input.GetMouseButtonUp(0))
        {
            selected = false;
            RemoveLine();
            return;
        }

        // A 2D raycast with zero direction returns the collider under the mouse point, or a hit
        // with no transform when there is none; in that case the line only follows the mouse.
        RaycastHit2D hit2d = Physics2D.Raycast(new Vector2(mousePosition.x, mousePosition.y), Vector2.zero);
        MakeLine(mousePosition, hit2d.transform);

        selected = true;
    }

    bool isConnected(Transform target_1,Transform target_2)
    {
        ConnectedLine connectedLine = null;

        for (int i = 0; i < ConnectedLines.Length; i++)
        {
            for (int j = 0; j < ConnectedLines[i].ConnectedCircles.Length; j++)
            {
                if (ConnectedLines[i].Circles.Contains(target_1.transform) && ConnectedLines[i].Circles.Contains(target_2.transform))
                {
                    connectedLine = ConnectedLines[i];
                    break;
                }
            }
        }


        // A sequence at child index 3 counts as not yet drawn, and IsLevelDone waits on such
        // lines; any other index means the pair is already joined, so MakeLine stops.
        if (connectedLine.LineSequence.CurrentChildIndex != 3)
        {
            return true;
        }

        return false;
    }

    void MakeLine(Vector3 mousePosition, Transform other)
    {
        lineRender.SetPosition(0, transform.position);
        lineRender.SetPosition(1, mousePosition);

        if (ConnectedCircles.Contains(other))
        {
            if (isConnected(transform, other.transform))
            {
                return;
            }

            canClick = false;
            lineRender.SetPosition(1, other.position);
            transform.GetComponent<ObjectSequence>().CurrentChild.GetComponent<Animator>().enabled = false;
            transform.localScale = Vector3.one;
            other.GetComponent<ObjectSequence>().CurrentChild.GetComponent<Animator>().enabled = true;

            ShowLine(other.GetComponent<DrawLine>());
        }
    }

    void RemoveLine()
    {
        clicked = false;
        lineRender.SetPosition(0, Vector3.zero);
        lineRender.SetPosition(1, Vector3.zero);
        if (UnclickedDone != null)
        {
            UnclickedDone();
        }
    }

    void ShowLine(DrawLine Other)
    {
        // RemoveLine runs first, so clicked is false and UnclickedDone has turned canClick back on
        // for every circle before lastTarget pins the next start point.
        RemoveLine();

        transform.localScale = Vector3.one;

        Level.lastTarget = Other.gameObject;

        ConnectedLine connectedLine = null;

        for (int i = 0; i < ConnectedLines.Length; i++)
        {
            for (int j = 0; j < ConnectedLines[i].ConnectedCircles.Length; j++)
            {
                if (ConnectedLines[i].Circles.Contains(transform) && ConnectedLines[i].Circles.Contains(Other.transform))
                {
                    connectedLine = ConnectedLines[i];
                    break;
                }
            }
        }
        

        // The line shows the child matching the level's colour index, so index 1 shows child 1,
        // which setLineColor draws in yellow; CheckLevel then lets InputHandler test whether any
        // line still sits at index 3.
        connectedLine.SetLineIndex(Level.circleColorIndex);
        CheckLevel();

    }

    void CheckLevel()
    {
        if (LevelDone != null)
        {
            LevelDone();
        }
    }
}
