/*
 * Concrete grid of GridCell that LevelGrid scans cell by cell for collider overlaps.
 */
using UnityEngine;
using EduUtils.GameUtil;
public class UnblockGrid : GridRepGenereic<GridCell,UnblockCellArray>
{
}
