/*
 * Counts the level's bread objects and sets the camera's right bound, and switches the castle door
 * between its open and closed states.
 */
using UnityEngine;
using EduUtils.Visual;

public class LevelElementsManager : MonoBehaviour
{
    #region Inspector
    public ObjectSequence CastleDoor;
    public FollowerCam cam;
    public Transform[] ResetPoints;
    [ReadOnly] public int breadsCount;
    public GameObject[] Breads;
    public float levelMax_X;
    #endregion

    #region unity methods
    
    public void GetIndex()
    {
        // The array includes this object's own transform. Matches add onto the current
        // breadsCount.
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
        
        foreach(Transform t in transforms)
        {
            if(t.gameObject.tag == "bread")
            {
                breadsCount = breadsCount + 1;
            }
        }
        cam.maxX = levelMax_X;
    }

    public void OpenDoor(bool open)
    {
        // Child 0 is the open door, child 1 the closed one.
        CastleDoor.setCurrentChildIndex(open ? 0 : 1);
    }
    #endregion
    #region private methods
    #endregion
}
