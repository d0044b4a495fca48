/*
 * Flings a cut trunk sideways for two seconds, spinning it, then destroys it. onAnimateDestroy
 * starts the motion, and Update moves the trunk each frame until totalTime has passed.
 */
using UnityEngine;

public class Trunk : MonoBehaviour
{

    public string direction;

    private float target;
    private float totalTime = 2f;
    private float velocity;

    private float currentTime;

    private bool isAnimate;

    void Update()
    {
        if (!isAnimate)
            return;

        currentTime += Time.deltaTime;

        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + velocity * Time.deltaTime, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        // The spin is 5 degrees per frame, so its speed depends on the frame rate.
        gameObject.transform.Rotate(Vector3.forward, 5f, Space.World);
        if (currentTime >= totalTime)
        {
            Destroy(gameObject);
            isAnimate = false;
        }
    }

    public void onAnimateDestroy(string _directionPlayer)
    {
        // The trunk flies away from the player: to x -5 when the player stands RIGHT, otherwise to
        // x 5.
        target = _directionPlayer == "RIGHT" ? -5 : 5;
        // The velocity reaches the target exactly at totalTime: from x 0 toward 5, velocity is 2.5
        // units per second.
        velocity = (target - gameObject.transform.localPosition.x) / totalTime;
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z - 1f);
        currentTime = 0;
        isAnimate = true;
    }
}
