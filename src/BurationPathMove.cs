/*
 * Returns the waypoints for the character's walk to the little sign with the given index. Indexes
 * 0 to 3 each have a fixed path whose array is built anew on every call, and any other index
 * returns null.
 */
using UnityEngine;

public class BurationPathMove : MonoBehaviour
{
    public Vector3[] SelectPath(int index) {
        Vector3[] path = null;
        // Paths 0 and 1 share a start point, and so do paths 2 and 3.
        if (index == 0) {
            path = new Vector3[] {
                new Vector3(0.851237726f, -0.02019304f, 0.0f),
                new Vector3(1.965412f, 3.863943f, 0.0f),
                new Vector3(3.91521740f, 3.848468f, 0.0f),
                new Vector3(5.66385221f, 3.600874f, 0.0f)
            };
        }
        if (index == 1) {
            path = new Vector3[] {
                new Vector3(0.851237726f, -0.02019304f, 0.0f),
                new Vector3(1.80425906f, 1.448413f, 0.0f),
                new Vector3(6.096637f, 1.448413f, 0.0f)
            };
        }
        if (index == 2) {
            path = new Vector3[] {
                new Vector3(0.569109142f, 0.0201107897f, 0.0f),
                new Vector3(1.92517102f, -1.15119612f, 0.0f),
                new Vector3(6.600439f, -1.17134762f, 0.0f)
            };
        }
        if (index == 3) {
            path = new Vector3[] {
                new Vector3(0.569109142f, 0.0201107897f, 0.0f),
                new Vector3(2.04608274f, -3.95232606f, 0.0f),
                new Vector3(6.72135019f, -4.09339094f, 0.0f)
            };
        }
        return path;
    }
}
