/*
 * Moves a projectile either straight to a target transform or along one of five fixed waypoint
 * polylines, and destroys it once that move's time is up. A caller sets the colour with
 * SetBulletColor, then either calls MoveBulletGood with the target or gets a path from
 * GetBulletPath and passes it to MoveBulletBad. The straight move takes its time from the
 * TimeCalculator, using the start and end positions. The path move uses the inspector value
 * durationBad.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class ButterflyBullet : MonoBehaviour
{
    [ReadOnly]
    public float durationGood;
    public float durationBad;

    /// <summary>
    /// Shared by every MoveBulletGood call; the time comes from calcTime on the current and target
    /// positions, not from a fixed value.
    /// </summary>
    TimeCalculator bulletMoveGoodTime = new TimeCalculator(8, 0.5f);

    public void SetBulletColor(uint index)
    {
        gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(index);
    }

    /// <summary>
    /// Picks one of five fixed waypoint lists by index 0 to 4 for MoveBulletBad to follow. Any
    /// other index leaves path null, and null is returned. Each call builds a new array.
    /// </summary>
    public Vector3[] GetBulletPath(int index)
    {
        Vector3[] path = null;

        if (index == 0)
        {
            path = new Vector3[]
        {
            new Vector3(-4.59615f, 2.337713f, 0),
            new Vector3(-1.460646f, 3.295959f, 0),
            new Vector3(2.85498f, 3.150489f, 0),
            new Vector3(4.552136f, 1.501823f, 0),
            new Vector3(4.600626f, -0.9226862f, 0),
            new Vector3(2.758f, -2.013715f, 0),
            new Vector3(-1.412156f, -2.280411f, 0),
            new Vector3(-5.800518f, -2.256166f, 0)
        };
        }
        if (index == 1)
        {

            path = new Vector3[]
            {
            new Vector3(0.5274514f, 2.908038f, 0),
            new Vector3(4.212706f, 2.956528f, 0),
            new Vector3(7.146361f, 1.841254f, 0),
            new Vector3(7.703999f, -0.4377846f, 0),
            new Vector3(6.612969f, -2.450127f, 0),
            new Vector3(2.976206f, -2.692578f, 0),
            new Vector3(-5.849008f, -2.280411f, 0)
            };
        }
        if (index == 2)
        {
            path = new Vector3[]
            {
            new Vector3(5.497695f, 2.738323f, 0),
            new Vector3(8.334371f, 0.8714501f, 0),
            new Vector3(8.140409f, -1.456078f, 0),
            new Vector3(5.061284f, -2.716823f, 0),
            new Vector3(-5.897497f, -2.425882f, 0)
            };
        }
        if (index == 3)
        {
            path = new Vector3[]
{
            new Vector3 (0.5274514f, -1.601549f, 0),
            new Vector3(3.655067f, -0.07410797f, 0),
            new Vector3(4.09148f, 1.744274f, 0),
            new Vector3(2.442814f, 3.780862f, 0),
            new Vector3(-0.2968811f,4.314253f, 0),
            new Vector3(-2.648655f, 3.295959f, 0),
            new Vector3(-7.643144f, -1.747019f, 0)
};
        }

        if (index == 4)
        {
            path = new Vector3[]
            {
                new Vector3 (5.764391f, -1.456078f, 0),
                new Vector3 (7.94645f, 0.7259799f, 0),
                new Vector3(7.607018f, 2.786812f, 0),
                new Vector3(5.594675f, 4.314253f, 0),
                new Vector3(2.442814f, 4.362743f, 0),
                new Vector3(-1.897057f, 2.883793f, 0),
            new Vector3(-7.618899f, -1.456078f, 0)
            };
        }
        return path;
    }


    public void MoveBulletGood(Transform butterfly)
    {
        float duration = bulletMoveGoodTime.calcTime(gameObject.transform.position, butterfly.position);
        durationGood = duration;
        // The end point is the butterfly's position at this moment, so if it moves during the
        // tween the bullet still lands where it was.
        gameObject.transform.DOMove(butterfly.position, duration).SetEase(Ease.Linear);
        // Destroy uses the same time as the tween, so the object goes away as the move ends;
        // durationGood keeps the last computed value.
        Destroy(gameObject, durationGood);
    }

    public void MoveBulletBad(Vector3[] path)
    {
        // A linear path type and linear ease give straight segments between waypoints at an even
        // pace over durationBad, and destruction is scheduled for the same moment.
        gameObject.transform.DOPath(path, durationBad, PathType.Linear).SetEase(Ease.Linear);
        Destroy(gameObject, durationBad);
    }
}
