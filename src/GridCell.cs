/*
 * Cell of the unblock puzzle that, whenever cellType changes, shows the matching form and offsets
 * it. Update selects the ObjectSequence child at the enum's index, and Normalize shifts the
 * sequence by 0.9 for two-cell forms or 1.8 for three-cell forms. The shift is along x for
 * horizontal forms and along y for vertical forms and the coin. LevelGrid rewrites ocuppied every
 * frame.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;

[ExecuteInEditMode]
public class GridCell : MonoBehaviour
{
    public bool ocuppied;
    public ObjectSequence formSequence;
    public BoxCollider2D cellCollider;
    [ReadOnly]
    public bool normalized = false; 
    public enum CellType
    {
        EMPTY,
        HORIZONTAL_2,
        HORIZONTAL_3,
        VERTICAL_2,
        VERTICAL_3,
        COIN
    }

    public bool exitCell;
    public CellType cellType;
    private CellType oldType;

    private void Update()
    {
        if (cellType!=oldType)
        {
            normalized = false;
            oldType = cellType;
            // Children must follow the enum order, with EMPTY at index 0.
            formSequence.setCurrentChildIndex((int)cellType);
            Normalize();
        }
    }

    private void Normalize()
    {
        if (normalized)
            return;
        // EMPTY matches no case, so the position is left as it was and normalized stays false.
        switch(cellType)
        {
            // HORIZONTAL_3, for example, ends at localPosition (1.8, 0).
            case CellType.HORIZONTAL_2: NormalizePosition(0.9f,1); break;
            case CellType.HORIZONTAL_3: NormalizePosition(1.8f, 1); break;
            case CellType.VERTICAL_2: NormalizePosition(0.9f, 0); break;
            case CellType.VERTICAL_3: NormalizePosition(1.8f, 0); break;
            case CellType.COIN: NormalizePosition(0.9f, 0); break;
               
        }
    }

    private void NormalizePosition(float val, int axis)
    {
        if (axis==0)
        {
            formSequence.transform.localPosition = new Vector3(0, val);
        }
        else
        {
            formSequence.transform.localPosition = new Vector3(val, 0);
        }
        normalized = true;
    }
}
