/*
 * Drives the shell round. Every second it may open a random shell, which randomly gets paper or
 * stays empty, and each paper collected reveals a map chosen by mapRandom. The game is won when
 * every map is active: movement and shell opening stop, the spawner halts, and die(1) follows a
 * second later. Patrocle's hit event costs a life; at zero lives the player is hidden, all tweens
 * are killed, and die(0) is called.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class ShellMainAction : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX, BadFX;
    public ParticleSystemCleaner starsFX;

    public UnderwaterPatrocle Patrocle;

    public UnderwaterEnemySpawner Spawner;

    public Shell[] Shells;

    public Transform[] Maps;

    public int maxOpenedShells;

    Randomizer shellRandom;
    Randomizer mapRandom;
    Randomizer shellPaperRandom;

    private SoundManager sManager;
    private SoundClip GoodFXClip, BadFXClip;

    void Start()
    {
        
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        
        shellRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(Shells);
        shellPaperRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 1);
        mapRandom = new Randomizer(Maps);

        Patrocle.OnHitEvent += Patrocle_OnHitEvent;

        foreach (Shell s in Shells)
        {
            s.PaperCollected += Shell_PaperCollected;
        }

        InvokeRepeating("OpenShell", 0, 1);
    }

    private void Patrocle_OnHitEvent()
    {
        if(lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            Patrocle.isImune = true;
            Patrocle.moving = false;
            Patrocle.gameObject.SetActive(false);
            DOTween.KillAll();
            die(0);
        }
        else
        {
            BadFXClip.Play();
        }
    }

    private void Shell_PaperCollected(Transform shell)
    {
        GoodFXClip.Play();
        Instantiate(starsFX, shell.position, Quaternion.identity);
        int rand = mapRandom.getRandom();
        Maps[rand].gameObject.SetActive(true);

        if(AllMapsCollected())
        {
            GoodFXClip.Play();
            Debug.Log("END GAME GOOD!");
            Patrocle.ArrowMainMover.canMove = false;
            Patrocle.isImune = true;
            CancelInvoke("OpenShell");
            foreach(Shell s in Shells)
            {
                // Marking the shells closed stops their Update countdown and makes their paper
                // trigger ignore entries.
                s.isOpen = false;
            }
            Spawner.CancelInvoke("SpawnEnemy");
            Invoke("EndGame", 1);
        }
    }

    void EndGame()
    {
        die(1);
    }

    int OpenedShells()
    {
        int nShells = 0;
        foreach (Shell s in Shells)
        {
            if (s.isOpen)
                nShells++;
        }

        return nShells;
    }

    void OpenShell()
    {
        // Opens a new shell only while at most one is open, so no more than two stay open at once.
        // A shell whose opening clip is still playing is not counted yet.
        if (OpenedShells() > 1)
            return;
        
        int rand = shellRandom.getRandom();
        if (Shells[rand].isOpen)
        {
            // The picked shell is already open, so it draws again; this needs at least one shell
            // to be closed.
            OpenShell();
            return;
        }

        // A draw of 1 gives the shell paper; any other value leaves it empty.
        Shells[rand].hasPapper = (shellPaperRandom.getRandom() == 1);
        Shells[rand].OpenShell();
    }

    bool AllMapsCollected()
    {
        foreach(Transform map in Maps)
        {
            if (!map.gameObject.activeSelf)
                return false;
        }

        return true;
    }
}
