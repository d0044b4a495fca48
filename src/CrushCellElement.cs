using UnityEngine;

using EduUtils.Visual;
using EduUtils.GameUtil;

/// <summary>
/// A tile of the bone game. Each child is a tile type; the last child is the bone.
/// </summary>
public class CrushCellElement : ObjectSequence
{
    public GridPoint elementPoint;

    public int cellIndex()
    {
        return (int)CurrentChildIndex;
    }

    /// <summary>
    /// Shows the bone, or a random tile type among the others.
    /// </summary>
    public void setIndex( bool isBone )
    {
        if ( isBone )
            setCurrentChildIndex( children.Length - 1 );
        else
            setCurrentChildIndex( Random.Range( 0, children.Length - 1 ) );
    }
}
