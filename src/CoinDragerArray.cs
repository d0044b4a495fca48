/*
 * Closes MultiDimensionalArray over CoinDraggerCell so CoinDraggerGrid can name it.
 */
using UnityEngine;
using EduUtils.Common;

[System.Serializable]
public class CoinDragerArray : MultiDimensionalArray<CoinDraggerCell>
{
    public CoinDragerArray(int size) : base(size)
    {
    }
}
