/*
 * Serializable MultiDimensionalArray of CellType, passing its size to the base.
 */
using UnityEngine;

using EduUtils.Common;

[System.Serializable]
public class GridCellArray : MultiDimensionalArray<CellType>
{

    public GridCellArray( int size ) : base( size )
    {

    }
}
