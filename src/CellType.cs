/*
 * Shows the cell's child whose index equals its Type value: 0 for EMPTY, 1 for STONE, 2 for BUSH.
 */
using UnityEngine;

using EduUtils.Visual;
using EduUtils.Common;

[ExecuteInEditMode]
public class CellType : ObjectSequence
{
    public enum Type { EMPTY, STONE, BUSH };

    public Type cellType;

    Type oldType = Type.EMPTY;

    void Update()
    {
        // Switches only when the type changed since the last frame.
        if ( cellType != oldType )
        {
            oldType = cellType;
            setCurrentChildIndex( (int)cellType );
        }

        base.Update();
    }

    public void SetCellType()
    {
        setCurrentChildIndex( (int)Type.EMPTY );
        cellType = Type.EMPTY;
    }
}
