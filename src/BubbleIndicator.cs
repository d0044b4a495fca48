/*
 * While this object has a child BoneBar and sits at least maxDistance from the camera, shows a
 * marker bubble in a free slot on the side of the camera where the object is. Each frame it copies
 * the bar's scale onto the bubble's ScalingBar. The slot is hidden and released when the object
 * comes back within range or loses its child.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class BubbleIndicator : MonoBehaviour {

    public Transform[] LeftBubble;
    public Transform[] RightBubble;

    public Transform cam;
    public Transform Bubble;
    private Randomizer BubblePosRandom;

    public float maxDistance;

    [ReadOnly]
    public Transform bubble;

    public BoneBar bar;
    private ScalingBar bubbleBar;

    // Use this for initialization
    void Start()
    {
        // Indices come from a randomizer over LeftBubble but also index RightBubble, so
        // RightBubble needs at least as many entries.
        BubblePosRandom = new Randomizer(LeftBubble, false);
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.childCount != 0)
        {
            bar = transform.GetChild(0).GetComponent<BoneBar>();

            if (Vector2.Distance(transform.position, cam.transform.position) >= maxDistance)
            {
                if (bubble != null)
                {
                    // The scale is copied before ShowBubble, so a bubble picked this frame gets
                    // the bar's scale on the next frame.
                    bubbleBar.transform.localScale = bar.boneBar.transform.localScale;
                }

                ShowBubble();
            }
            else
            {
                if (bubble != null)
                {
                    bubble.gameObject.SetActive(false);
                    bubble = null;
                }
            }
        }

        // Once the BoneBar destroys itself the child count is zero, and any bubble still shown is
        // released here.
        if (transform.childCount == 0 & bubble != null)
        {
            bubble.gameObject.SetActive(false);
            bubble = null;
        }
    }

    void ShowBubble()
    {
        if (bubble != null)
            return;

        // When the bone is left of the camera, LeftBubble is used.
        bool boneIsLeft = transform.position.x < cam.transform.position.x;
        int toShow = -1;
        bool slotActive = false;

        // Keeps drawing indices until it finds a slot on the chosen side that is not already
        // active.
        do
        {
            toShow = BubblePosRandom.getRandom(true);
            if (boneIsLeft)
                slotActive = LeftBubble[toShow].gameObject.activeSelf;
            else
                slotActive = RightBubble[toShow].gameObject.activeSelf;

        } while (slotActive);

        bubble = boneIsLeft ? LeftBubble[toShow] : RightBubble[toShow];
        bubble.gameObject.SetActive(true);
        bubbleBar = bubble.GetComponentInChildren<ScalingBar>();
    }
}
