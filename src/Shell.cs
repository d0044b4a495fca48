/*
 * Runs one shell's open-and-close cycle. OpenShell plays the opening clips and marks the shell
 * open after 0.25 s; Update then counts maxTimeToBeOpen down and closes the shell at zero. If
 * something enters the trigger while the shell is open and holds paper, the paper is collected
 * once, PaperCollected fires with the shell's transform, and the shell closes early. Each close
 * clears hasPapper and raises ShellClosed after its own 0.25 s clip.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Events;

public class Shell : MonoBehaviour
{
    public Animator shellAnim;
    public bool hasPapper;
    public float maxTimeToBeOpen;
    public bool isOpen;
    public bool collected;

    /// <summary>
    /// Keeps the configured open time so the countdown can be restored after each close.
    /// </summary>
    float constantTime;
    public event UnityEngine.Events.UnityAction ShellClosed;
    public event UnityEngine.Events.UnityAction<Transform> PaperCollected;

    private void Start()
    {
        constantTime = maxTimeToBeOpen;
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += Shell_TriggerEntered;
    }

    private void Shell_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!isOpen || !hasPapper || collected)
            return;

        collected = true;
        Debug.Log("Paper collected");
        isOpen = false;
        maxTimeToBeOpen = constantTime;

     
        if (PaperCollected != null)
            PaperCollected.Invoke(gameObject.transform);

        CloseShell();
    }

    private void Update()
    {
        if (isOpen)
        {
            maxTimeToBeOpen -= Time.deltaTime;
            if (maxTimeToBeOpen <= 0)
            {
                isOpen = false;
                maxTimeToBeOpen = constantTime;
                CloseShell();
            }
        }
    }

    public void OpenShell()
    {
        StartCoroutine(OpenShellAnim());
    }

    public void CloseShell()
    {
        hasPapper = false;
        StartCoroutine(CloseShellAnim());
    }

    IEnumerator OpenShellAnim()
    {
        DoShellAnim(hasPapper ? "shell_se_deschide" : "shell_se_deschide_goala");
        yield return new WaitForSeconds(0.25f);
        DoShellAnim(hasPapper ? "shell_deschisa_hartie" : "shell_deschisa_goala");
        // The open state starts only after the opening clip, so triggers in the first 0.25 s are
        // ignored. collected is reset here for this opening.
        isOpen = true;
        collected = false;
    }

    IEnumerator CloseShellAnim()
    {
        DoShellAnim(hasPapper ? "shell_se_inchide_hartie" : "shell_se_inchide_goala");
        yield return new WaitForSeconds(0.25f);
        DoShellAnim("shell_closed");

        if (ShellClosed != null)
            ShellClosed.Invoke();
    }

    void DoShellAnim(string anim)
    {
        shellAnim.Play(anim);
    }
}
