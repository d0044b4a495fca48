/*
 * Runs one round of the bone-collecting game. It registers the two sound effects, hooks bush
 * clicks to show or hide the character and subscribes to the controller's three events. It keeps
 * up to maxBonesOnScene bones placed on random free spawn points. Collected bones are counted
 * against maxBonesToCollect, and reaching it calls die(1). Running out of lives or an empty bar
 * calls die(0) after stopping all tweens.
 */
using UnityEngine;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class PatrocleMainScript : MainGameScript
{
    public LifeHUD lifeHud;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public PatrocleMainController patrocle;
    public Transform[] Bubbles;
    public Transform Cam;
    public ObjectSequenceNumberDisplay ToCollectNumber;
    public ObjectSequenceNumberDisplay CollectedNumber;
    public ParticleSystemCleaner PoofFX;
    public BoneBar Bone;
    public Transform[] Bones;
    public Transform Bush;
    
    public bool gameIsEnd = false;
    public int maxBonesToCollect;
    public int collectedBones = 0;

    Randomizer posRandom;
    public int maxBonesOnScene;
    [ReadOnly]
    public int currentActivedBones = 0;
    SoundClip GoodFXClip;
    SoundClip BadFXClip;
    SoundManager sManager;
    void Start()
    {
        // Reset comes before getInstance, so the clips are registered on a fresh manager.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        posRandom = new Randomizer(Bones, false);
        Bush.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new EduUtils.Events.GenericMouseEvent<GameObject>.MouseDelegate(BushClickEvent);
        patrocle.CollectDone += CollectBone;
        patrocle.EndBad += EndBadEvent;
        patrocle.Hit += Patrocle_Hit;
        SpawnBone();
        ToCollectNumber.setNumber(maxBonesToCollect);
    }
    private void Patrocle_Hit()
    {
        // Ends the round once the remaining lives reported by decreaseLifes reach 0 or below;
        // otherwise only the bad sound plays.
        if (lifeHud.decreaseLifes() <= 0)
        {
            DOTween.KillAll();
            Debug.Log("YOU DIE...END GAME BAD!");
            patrocle.gameObject.SetActive(false);
            die(0);
            return;
        }
        BadFXClip.Play();
    }
    /// <summary>
    /// Frees the slot counted for a removed bone and refills the scene.
    /// </summary>
    private void BoneEvent()
    {
        currentActivedBones--;
        SpawnBone();
    }
    private void EndBadEvent()
    {
        Debug.Log("END GAME BAD!");
        gameIsEnd = true;
        // Stops every tween, including the bar drain and the fireflies, so nothing moves after the
        // round ends.
        DOTween.KillAll();
        patrocle.gameObject.SetActive(false);
        die(0);
    }
    void CollectBone()
    {
        collectedBones++;
        GoodFXClip.Play();
        CollectedNumber.setNumber(collectedBones);
        currentActivedBones--;
        if (collectedBones >= maxBonesToCollect)
        {
            patrocle.canClick = false;
            patrocle.canMove = false;
            patrocle.isImune = true;
            gameIsEnd = true;
            // Killing all tweens also stops the bar drain, so EndBad cannot fire after the win.
            DOTween.KillAll();
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
            SpawnBone();
    }
    private void BushClickEvent(GameObject target, MouseEventType type)
    {
        // Acts only on mouse UP and only while the controller accepts clicks, toggling between
        // shown and hidden.
        if (type == MouseEventType.UP && patrocle.canClick)
        {
            if (patrocle.isHidden)
            {
                patrocle.ShowPatrocle();
            }
            else
            {
                patrocle.HidePatrocle();
            }
        }
    }
    void SpawnBone()
    {
        // Stops respawns from bone events after the round has ended.
        if (gameIsEnd)
            return;
        // Tops the scene up from the current count. With 1 active and a maximum of 3, two bones
        // are placed.
        for(int i = currentActivedBones; i < maxBonesOnScene; i++)
        {
            int newPosIndex = -1;
            do
            {
                newPosIndex = posRandom.getRandom(true);
            }
            while (Bones[newPosIndex].childCount != 0 || Vector3.Distance(patrocle.transform.position, Bones[newPosIndex].position) <= 6);
            Instantiate(PoofFX, Bones[newPosIndex].transform.position, Quaternion.identity);
            var newBone = Instantiate(Bone, Bones[newPosIndex].transform.position, Quaternion.identity);
            newBone.BoneDestroyEvent += BoneEvent;
            // Parenting the bone to its spawn point makes childCount non-zero, which marks that
            // point as taken for later draws.
            newBone.transform.SetParent(Bones[newPosIndex]);
            currentActivedBones++;   
        }
    }
}
