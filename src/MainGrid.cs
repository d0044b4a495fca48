/*
 * Concrete grid of CellType cells stored as GridCellArray elements.
 */
using UnityEngine;

using EduUtils.GameUtil;

public class MainGrid : GridRepGenereic<CellType, GridCellArray>
{
}
