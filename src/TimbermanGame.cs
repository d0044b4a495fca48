/*
 * Connects the Timberman's events to sounds, lives and the end of the game. Each cut plays a sound
 * and is counted, and after maxTrunks cuts the trunk manager is told to stop adding trunks. A
 * TimbermanSanity event with true means the time bar ran out and ends the game with die(0). With
 * false it costs a life and ends the game when no lives remain. GameDone stops cutting and spawns
 * a star effect, and die(1) follows only when that effect reports it is done.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
public class TimbermanGame : MainGameScript {

    public LifeHUD lifeHud;

    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip CutFX;

    public ParticleSystemCleaner starsFX;

    public Timberman timberman;
    public TrunkManager trunkManager;

    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;
    private SoundClip CutFXClip;

    public int maxTrunks;
    [ReadOnly]
    public int cutTrunks = 0;

    // Use this for initialization
    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        CutFXClip = sManager.addSound(CutFX, "SFX");

        // Handlers are attached in Start, so the Timberman's events have no game listener before
        // this runs.
        timberman.TimbermanSanity += new UnityAction<bool>(Timberman_TimbermanSanity);
        timberman.CutDone += new UnityAction(Timberman_CutDone);
        timberman.GameDone += new UnityAction(Timberman_GameDone);
    }

    private void Timberman_CutDone()
    {
        CutFXClip.Play();
        cutTrunks += 1;

        // With >=, reaching maxTrunks stops new trunks, but the trunks already present must still
        // be cut before GameDone fires.
        if (cutTrunks >= maxTrunks)
        {
            StopNewTrunks();
        }
    }

    private void Timberman_TimbermanSanity(bool killed)
    {
        if (killed)
        {
            die(0);
        }
        else
        {
            BadFXClip.Play();
            Debug.Log("take life!");
            int life = lifeHud.decreaseLifes();
            if (life <= 0)
            {
                timberman.canCut = false;
                Debug.Log("END GAME BAD!");
                die(0);
                // Disabling this component follows die(0) when the last life is lost.
                this.enabled = false;
            }
            else
            {
                BadFXClip.Play();
            }
        }
    }

    private void StopNewTrunks()
    {
        trunkManager.noMoreTrunks = true;
    }

    private void Timberman_GameDone()
    {
        GoodFXClip.Play();
        timberman.canCut = false;
        Debug.Log("END GAME GOOD!");
        // die(1) is deferred to the effect's ParticleSystemDone event, so the win is reported only
        // after the stars finish.
        ParticleSystemCleaner stars_FX = Instantiate(starsFX, Vector3.zero, Quaternion.identity);
        stars_FX.ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(TimbermanGame_ParticleSystemDone);
    }

    private void TimbermanGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        die(1);
    }

}
