/*
 * Runs one level. It spawns pickups on a timer that fly from right to left, and relays events
 * between the player character and the witches. A witch that reaches its limit makes Patrocle
 * throw at its head. When the throw lands, KillDone is forwarded as KillWitchEvent, and killed
 * witches answer it with their defeat animation. Their LevelDone returns here, and once every
 * witch is killed the level raises its own LevelDone. Patrocle's magnet action is forwarded to the
 * witches as TakeLifeEvent(true).
 */
using UnityEngine;
using EduUtils.Events;
using UnityEngine.Events;
using EduUtils.GameUtil;
using EduUtils.Chat;
using DG.Tweening;
using EduUtils.Characters;
using EduUtils.Visual;
using EduUtils.Utils;

/// <summary>
/// Controls entire level Game
/// Countain Patrocle , Witches and global FX
/// </summary>
public class LevelBattleManager : MonoBehaviour
{
    public EnergyElementsManager manager;
    public WitchGameControll[] Witches;
    public Transform[] WitchPositions;

    public event UnityAction KillWitchEvent;
    public event UnityAction LevelDone;
    public event UnityAction<bool> TakeLifeEvent;

    public PatrocleFlyController Patrocle;

    [ReadOnly]
    public Randomizer PointRandom;

    private Randomizer witchRandom;

    public Transform[] SpawnPrefab;

    public Transform bottom, top;

    public int magnetSpawnPercentage;
    public float spawnRate;

    public float spawnedPrefabSpeed;

    void Start()
    {
        Patrocle.MagnetActionEvent += Patrocle_MagnetActionEvent;
        Patrocle.KillDone += Patrocle_WitchKillDone;

        // Each witch's Start reads PointRandom to pick the position it flies to, so PointRandom
        // must exist before then.
        PointRandom = new Randomizer(WitchPositions, false);
        witchRandom = new Randomizer(Witches, false);

        for (int i = 0; i < Witches.Length; ++i)
        {
            Witches[i].EndLimitAction += KillEvent;
            Witches[i].LevelDone += Witch_LevelDone;
            // Each witch is given a child index drawn from witchRandom. Its Start uses
            // CurrentChild to find its Animator and life bar.
            Witches[i].setCurrentChildIndex(witchRandom.getRandom(false));
        }

        // Spawn runs at once and then every spawnRate seconds for as long as this level exists.
        InvokeRepeating("Spawn", 0, spawnRate);
    }

    private void OnDestroy()
    {
        // Removing these handlers stops a destroyed level from still receiving Patrocle's events.
        Patrocle.MagnetActionEvent -= Patrocle_MagnetActionEvent;
        Patrocle.KillDone -= Patrocle_WitchKillDone;
    }

    private void Update()
    {
        // This check runs every frame, so movement stays frozen while the last witch plays its
        // defeat animation.
        if (AllWitchsKilled())
        {
            Patrocle.Mover.canMove = false;
        }
    }

    /// <summary>
    /// Testing if patrocle attacked witch is allive
    /// </summary>
    void KillEvent(Transform headPos, WitchGameControll witch)
    {
        // A witch that has already been deactivated after its defeat does not start a throw.
        if (witch.gameObject.activeSelf)
        {
            Patrocle.DoTrow(headPos);
        }
    }

    /// <summary>
    /// Invoke after witch dead animation
    /// </summary>
    private void Witch_LevelDone()
    {
        if (AllWitchsKilled())
        {
            Debug.Log("END LEVEL GOOD!");
            Patrocle.Mover.canMove = false;
            if (LevelDone != null)
                LevelDone();
        }
        else
        {
            // When witches remain, this undoes the immunity that PatrocleTrowBoneAction set and
            // allows movement again.
            Patrocle.isImune = false;
            Patrocle.Mover.canMove = true;
        }
    }

    /// <summary>
    /// Return true if all witches are killed in current level game
    /// </summary>
    public bool AllWitchsKilled()
    {
        // An empty Witches array counts as all killed.
        for (int i = 0; i < Witches.Length; ++i)
        {
            if (!Witches[i].killed)
                return false;
        }
        return true;
    }

    private void Patrocle_WitchKillDone()
    {
        if (KillWitchEvent != null)
            KillWitchEvent();
    }

    private void Patrocle_MagnetActionEvent(bool magnet)
    {
            // The magnet argument is ignored and true is always passed, so every witch takes
            // double damage and the magnet pushback.
            if (TakeLifeEvent != null)
                TakeLifeEvent(true);
    }

    void Spawn()
    {
        // Pickups start at x = 12 at a random height between bottom and top. The tween below moves
        // them to x = -12 over spawnedPrefabSpeed seconds.
        Vector3 pos = new Vector3(12, Random.Range(bottom.position.y, top.position.y));

        int roll = Random.Range(0, 10);
        // roll is 0 to 9 and SpawnPrefab[0] wins when roll <= magnetSpawnPercentage/10, using
        // integer division. At 80 the limit is 8, which gives 9 chances in 10. At 10 the limit is 1,
        // which gives 2 chances in 10.
        Transform go = Instantiate(roll <= magnetSpawnPercentage/10 ? SpawnPrefab[0] : SpawnPrefab[1], pos, Quaternion.identity);

        // The name comparison relies on Unity naming copies "<prefab>(Clone)". Each spawn of that
        // prefab lowers the percentage by 10, and any other spawn resets it to 80. For example, 80
        // falls to 70, which gives a limit of 7 and 8 chances in 10.
        if (go.name == "fulger(Clone)")
            magnetSpawnPercentage -= 10;
        else
            magnetSpawnPercentage = 80;

        // The floor of 10 keeps the limit at 1 or more, so SpawnPrefab[0] always keeps some
        // chance.
        if (magnetSpawnPercentage <= 0)
            magnetSpawnPercentage = 10;

        go.SetParent(transform);
        // Pickups tagged "energy" are turned 260 degrees.
        go.transform.rotation = Quaternion.Euler(0, 0, go.tag == "energy" ? 260 : 0);

        go.DOMoveX(-12, spawnedPrefabSpeed).SetEase(Ease.Linear).OnComplete(()=> 
        {
            // A pickup that touches Patrocle has its tween killed in PatrocleTriggerEnter, so this
            // destroy does not run for it.
            Destroy(go.gameObject);
        });
    }
}
