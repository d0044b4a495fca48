using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of trunks, bottom first. Each trunk's direction is the side of its branch:
/// "LEFT", "RIGHT", or empty for none.
/// </summary>
public class TrunkManager : MonoBehaviour {

    /// <summary>
    /// Templates: index 0 has no branch; the others carry a branch on the side of their direction.
    /// </summary>
    public Trunk[] trunkTemplates;
    public int startTrunks = 8;
    public float height = 1.5f;

    public List<Trunk> branches = new List<Trunk>();

    /// <summary>
    /// Once set, a cut adds no new trunk on top.
    /// </summary>
    public bool noMoreTrunks = false;

    void Start() {
        for (int i = 0; i < startTrunks; i++)
            addTrunk();
    }

    public string getDirectionFirstTrunk() {
        return branches[0].direction;
    }

    public void cutFirstTrunk(string playerDirection) {
        Trunk first = branches[0];
        branches.RemoveAt(0);
        // The trunk flies off and destroys itself.
        first.onAnimateDestroy(playerDirection);

        for (int i = 0; i < branches.Count; i++)
            branches[i].transform.localPosition = new Vector3(0, i * height, 0);

        if (!noMoreTrunks)
            addTrunk();
    }

    /// <summary>
    /// Adds a trunk on top. The bottom trunk and every other one have no branch, so a safe side
    /// always exists.
    /// </summary>
    void addTrunk() {
        bool branchFree = branches.Count == 0 || !string.IsNullOrEmpty(branches[branches.Count - 1].direction);
        Trunk template = branchFree ? trunkTemplates[0] : trunkTemplates[Random.Range(1, trunkTemplates.Length)];
        Trunk trunk = Instantiate(template, transform);
        trunk.gameObject.SetActive(true);
        trunk.transform.localPosition = new Vector3(0, branches.Count * height, 0);
        branches.Add(trunk);
    }
}
