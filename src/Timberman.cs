/*
 * Moves the woodcutter left or right on a tap or an arrow key. A tap on the side the first trunk
 * reports as its direction costs a life through TimbermanSanity(false); a tap on the other side
 * cuts that trunk. Every tap plays the cut animation, refills the time bar and restarts its drain
 * tween. An empty bar raises TimbermanSanity(true), and one or fewer branches left raises
 * GameDone.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
public class Timberman : MonoBehaviour {

    public Animator m_animator;
    public ScalingBar bar;

    public float decreaseBarSpeed;
    public float increaseBarIndex;

    public TrunkManager trunkManager;

    public Transform[] TapTransforms;

    public event UnityAction<bool> TimbermanSanity;
    public event UnityAction CutDone;
    public event UnityAction GameDone;

    public Tween tween;

    void Start() {
        foreach (Transform t in TapTransforms)
            t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(OnScreenClick);

        // The first drain runs for the full decreaseBarSpeed seconds from the bar's starting
        // value.
        tween = DOTween.To(getBarPrecentage, setBarPrecentage, 0, decreaseBarSpeed).SetEase(Ease.Linear).OnComplete(TweenDone);
    }

    public bool canCut = true;

    private void OnScreenClick(GameObject target, MouseEventType type) {
        if (type == MouseEventType.DOWN) {
            if (!canCut)
                return;
            // Only the first tap transform means LEFT; every other tap transform counts as RIGHT.
            changeDirection(target == TapTransforms[0].gameObject ? "LEFT" : "RIGHT");
        }
    }

    public void changeDirection(string direction) {
        if (direction == "LEFT") {
            gameObject.transform.localPosition = new Vector3(-1.5f, gameObject.transform.localPosition.y, 0);
            transform.localScale = Vector3.one;
        }
        else {
            gameObject.transform.localPosition = new Vector3(1.5f, gameObject.transform.localPosition.y, 0);
            Vector3 s = transform.localScale;
            s.x = -1;
            transform.localScale = s;
        }

        // Both branches still reach showCutAnimation, so a wrong tap also refills the bar and
        // raises CutDone.
        if (direction == trunkManager.getDirectionFirstTrunk()) {
            TakeLife();
        }
        else {
            trunkManager.cutFirstTrunk(direction);
        }

        showCutAnimation();
    }
    void Update() {
        if (canCut) {
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                changeDirection("LEFT");
            }

            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                changeDirection("RIGHT");
            }
        }
        else {
            // Once cutting is disabled, the drain tween is killed every frame, so TweenDone cannot
            // fire afterwards.
            tween.Kill();
        }
    }

    void TakeLife() {
        if (TimbermanSanity != null)
            TimbermanSanity(false);
    }


    void TweenDone() {
        canCut = false;
        Debug.Log("END GAME BAD!");
        if (TimbermanSanity != null)
            TimbermanSanity(true);
    }

    public void showCutAnimation() {
        m_animator.Play("jack_cut", 0, 0);
        bar.precentage += increaseBarIndex;

        if (tween != null) {
            tween.Kill();
        }

        // Keeps the drain rate constant at 100 percent per decreaseBarSpeed seconds: with
        // precentage 50 and decreaseBarSpeed 10, the duration is 5 s.
        float duration = (bar.precentage * decreaseBarSpeed) / 100;

        tween = DOTween.To(getBarPrecentage, setBarPrecentage, 0, duration).SetEase(Ease.Linear).OnComplete(TweenDone);

        // GameDone is raised before CutDone within the same call.
        if (trunkManager.branches.Count <= 1) {
            canCut = false;
            if (GameDone != null)
                GameDone();
        }

        if (CutDone != null)
            CutDone();
    }

    private float getBarPrecentage()
    {
        return bar.precentage;
    }

    private void setBarPrecentage(float v)
    {
        bar.precentage = v;
    }
}
