using UnityEngine;

using EduUtils.Common;

/// <summary>
/// Serializable row type for CrushGrid.
/// </summary>
[System.Serializable]
public class CrushCellArray : MultiDimensionalArray<CrushCell>
{

    public CrushCellArray( int size ) : base( size )
    {

    }
}
