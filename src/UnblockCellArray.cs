/*
 * Closes MultiDimensionalArray over GridCell so UnblockGrid can name it.
 */
using UnityEngine;
using EduUtils.Common;
using EduUtils.GameUtil;
[System.Serializable]
public class UnblockCellArray : MultiDimensionalArray<GridCell>
{
    public UnblockCellArray(int size) : base(size)
    {
    }
}
