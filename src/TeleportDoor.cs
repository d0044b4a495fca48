/*
 * Door paired with SecondDoor whose button starts fully transparent; releasing a click on the
 * button raises TeleportDelegate with this door and SecondDoor, but only while isActive, which the
 * player sets while inside the door's trigger.
 */
using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

public class TeleportDoor : MonoBehaviour
{
    public Transform SecondDoor;
    public GameObject tpButton;

    [ReadOnly]
    public bool isActive;

    public event UnityAction<TeleportDoor, Transform> TeleportDelegate;
    void Start()
    {
        tpButton.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(DoTeleportOnClick);
        tpButton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    private void DoTeleportOnClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.UP && isActive)
        {
            if (TeleportDelegate != null)
                TeleportDelegate(this, SecondDoor);
        }
    }

}
