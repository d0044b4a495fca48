/*
 * One level of the snap-to-grid puzzle. It hands drags of its forms to Normalizer components and
 * tracks which grid cells the forms cover. When a form's ObjectSequence switches to a child past
 * index 0, that child gets a mouse listener. Pressing the child activates the Normalizer on its
 * parent, and releasing the left button anywhere deactivates it. A form's LevelDoneAction stops
 * dragging and raises DeactivateEvent, while its LoadNextLevelAction is raised upward as
 * LevelDoneAction.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.GameUtil;
using UnityEngine.Events;
public class LevelGrid : MonoBehaviour
{
    public UnblockGrid Grid;
    public DraggerForm[] AllForms;
    public bool drag = true;
    private Normalizer targetNormilizer;

    [ReadOnly]
    public List<GridCell> AllOcuppiedCells;

    public event UnityAction LevelDoneAction;
    public event UnityAction DeactivateEvent;
    private void Start()
    {
        foreach(DraggerForm form in AllForms)
        {
            form.gameObject.GetComponent<ObjectSequence>().CurrentChildChanged += Form_CurrentChildChanged;
            form.LevelDoneAction += Form_LevelDoneAction;
            form.LoadNextLevelAction += Form_LoadNextLevelAction;
        }
    }

    private void Form_LoadNextLevelAction()
    {
        if (LevelDoneAction != null)
            LevelDoneAction();
    }

    private void Form_LevelDoneAction()
    {
        drag = false;
        if (DeactivateEvent!=null)
        {
            DeactivateEvent();
        }
    }

    private void Form_CurrentChildChanged(ObjectSequence target, uint index)
    {
        // Child 0 never gets a listener, so it cannot be dragged.
        if (index > 0)
        {
            // A child shown before keeps its MouseEventSystem and one listener.
            MouseEventSystem mou = target.CurrentChild.GetOrAddComponent<MouseEventSystem>();
            mou.MouseEvent -= LevelGrid_MouseEvent;
            mou.MouseEvent += LevelGrid_MouseEvent;
        }
       
    }

    private void LevelGrid_MouseEvent(GameObject target, MouseEventType type)
    {
        if (type==MouseEventType.DOWN&&drag)
        {
            // The pressed object's parent must carry a Normalizer.
            targetNormilizer = target.transform.parent.GetComponent<Normalizer>();
            targetNormilizer.Activate(target.transform);
        }
    }

    private void Update()
    {
        
        // Only a left-button release ends the drag, even if the press was from another button.
        if (targetNormilizer != null && Input.GetMouseButtonUp(0))
        {

            targetNormilizer.Deactivate();
            targetNormilizer = null;
        }

        UpdateCells();
    }

    private void UpdateCells()
    {
        // The list is rebuilt from scratch every frame.
        AllOcuppiedCells = new List<GridCell>();
        for (int i = 0; i < AllForms.Length; i++)
        {
            // Forms whose current child has no BoxCollider2D are skipped, and if none has one, the
            // ocuppied flags keep their old values.
            if (AllForms[i].GetComponent<ObjectSequence>().CurrentChild.transform.GetComponent<BoxCollider2D>())
            {
                BoxCollider2D cBC = AllForms[i].GetComponent<ObjectSequence>().CurrentChild.transform.GetComponent<BoxCollider2D>();

                for (int j = 0; j < Grid.Length; j++)
                {
                    for (int k = 0; k < Grid[j].elements.Length; k++)
                    {
                        // A cell counts as covered when its center lies inside the form's
                        // collider.
                        if (cBC.OverlapPoint(Grid[j][k].transform.position))
                        {
                            Grid[j][k].ocuppied = true;
                            AllOcuppiedCells.Add(Grid[j][k]);
                        }
                        else
                        {
                            // A cell already marked by an earlier form this frame stays marked
                            // when a later form misses it.
                            if (!AllOcuppiedCells.Contains(Grid[j][k]))
                                Grid[j][k].ocuppied = false;
                        }
                    }
                }
            }
        }
    }
}
