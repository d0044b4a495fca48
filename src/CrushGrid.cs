using UnityEngine;

using EduUtils.GameUtil;

/// <summary>
/// Grid of the tile cells of the bone game, addressed as CellGrid[row][column].
/// </summary>
public class CrushGrid : GridRepGenereic<CrushCell, CrushCellArray>
{
}
