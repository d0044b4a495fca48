/*
 * These are per-cell flags that PacmanWordArray sets when it writes a letter into this grid cell.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public class PacmanWordCell : MonoBehaviour
{
    [ReadOnly] public bool cellHaveChar;
    [ReadOnly] public bool canBeEat = true;
}
