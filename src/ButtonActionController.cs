/*
 * Pressure plate that activates every TargetActivable in its list while something stands on it,
 * and deactivates them when the last body leaves. A count of bodies inside keeps it down while
 * several overlap. A "box" locks it pressed for good: the box is slid over the plate, frozen and
 * dimmed, and after that enter and exit events are ignored.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ButtonActionController : MonoBehaviour
{

    public List<TargetActivable> ActivableTargets = new List<TargetActivable>();

    public bool pressed;

    private ObjectSequence buttonSequence;
    public bool inactive;
    private int standing;

    // Start is called before the first frame update
    private void Start()
    {
        buttonSequence = GetComponent<ObjectSequence>();
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnColliderEnter;
        // Exit handling uses a second ColliderEventSystem component, separate from the one used
        // for entry.
        gameObject.AddComponent<ColliderEventSystem>().TriggerExited += OnColliderExit;
    }

    private void OnColliderExit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // The button rises only when the last body standing on it leaves.
        if (inactive || --standing > 0)
            return;

        buttonSequence.setCurrentChildIndex(0);

        pressed = false;
        foreach (var target in ActivableTargets)
        {
            target.Deactivate();
        }
    }

    private void OnColliderEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (inactive)
            return;
        standing++;

        if (other.tag == "box")
        {
            inactive = true;
            other.transform.DOMove(new Vector3(transform.position.x, other.transform.position.y), 0.3f)
                .SetEase(Ease.Linear);
            // Disabling the box's collider stops it from raising further enter or exit events on
            // the plate.
            other.enabled = false;
            var rb = other.GetComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.velocity = Vector3.zero;
            other.GetComponent<SpriteRenderer>().DOColor(new Color(0.5f,0.5f,0.5f),0.5f);
        }

        buttonSequence.setCurrentChildIndex(1);

        pressed = true;
        foreach (var target in ActivableTargets)
        {
            target.Activate();
        }
    }
}
