/*
 * Controls an enemy witch. While playing, Start caches the Animator and ScalingBar of its current
 * child and subscribes to bullet triggers and level events. It then tweens to a random witch
 * position before shooting is allowed. Update counts down shootDelay and fires bullet patterns
 * chosen by shootType. Each player bullet or magnet hit pushes the witch left and lowers its life
 * bar. At maxPositionIndex it is marked killed and raises EndLimitAction, so the player throws.
 * The level's KillWitchEvent then plays the defeat, raises LevelDone and deactivates the witch.
 * canShoot gates both firing and being hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Witch shoot game controller
/// </summary>
public class WitchGameControll : ObjectSequence
{
	/// <summary>
	/// Entry point game
	/// </summary>
	public event UnityAction<Transform, WitchGameControll> EndLimitAction;
	public event UnityAction LevelDone;

	public LevelBattleManager Level;

	public float shootDelay;

	public Transform ShootPoint;
	public Transform[] Proiectiles;
	public Transform[] MoveTransforms;
	public Transform witchHeadPosition;

	public float bulletSpeed;
	public ParticleSystemCleaner witchBulletFX;

	Animator witchAnim;

    float startDelay = 0;
	public bool killed = false;

	ScalingBar lifeBar;

	public float decreaseBarValue;
	public float magnetMoveValue;
	public float constantMoveValue;

	public float maxPositionIndex;

	public Rigidbody2D rb;

	public int maxBulletToShoot;

	public Tween tweenAnim;

	public bool canShoot = true;

	/// <summary>
	/// Chose shoot type direction
	/// </summary>
	[Serializable]
    public enum ShootType { SINGLE_SHOOT, ONLY_DIAGONAL, THREE_DIRECTION_SHOOT}
	public ShootType shootType;

	void Start()
    {
        
        if (Application.isPlaying)
        {
            // After each volley the countdown restarts at shootDelay plus maxBulletToShoot
            // seconds. For example, 2 and 3 give 5 s.
            startDelay = shootDelay + maxBulletToShoot;

            witchAnim = CurrentChild.GetComponent<Animator>();
            lifeBar = CurrentChild.GetComponentInChildren<ScalingBar>();
            gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += BulletHit;
            Level.KillWitchEvent += Level_KillWitchEvent;
            Level.TakeLifeEvent += TakeLife;

            canShoot = false;
            // canShoot stays false during the 0.5 s delay and the 1 s move, and DoStart turns it
            // on when the witch arrives.
            transform.DOMove(Level.WitchPositions[Level.PointRandom.getRandom(false)].position, 1f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(DoStart);
        }
    }

	/// <summary>
	/// Resembler anim fps
	/// </summary>
    void WitchTweenAnim() 
	{
		tweenAnim = transform.DOPunchPosition(new Vector3(0, -0.1f), 1).SetEase(Ease.Linear).OnComplete(WitchTweenAnim);
	}

	private void Level_KillWitchEvent()
    {
		// Every witch hears KillWitchEvent. Only a killed witch that is still enabled reacts, so
		// one already defeated does not replay its defeat.
		if (!killed || !enabled)
			return;

		canShoot = false;
		tweenAnim.Kill();
		StartCoroutine(WitchDefeatAnim());
	}

	void DoStart()
    {
		WitchTweenAnim();
        canShoot = true;

		// The damage per hit is computed from the distance left at arrival.
		CalcDecreaseLifeIndex();
    }

	private void BulletHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Bullets are ignored before arrival and after the kill. Only bullets tagged "bullet" are
        // destroyed.
        if (!canShoot || other.tag != "bullet")
            return;
        Destroy(other.gameObject);
        TakeLife(false);
    }

	// Update is called once per frame
	void Update()
	{
        if (Application.isPlaying)
        {
            // This return also skips base.Update, so while playing it runs only when canShoot is
            // true.
            if (!canShoot)
                return;

            if (gameObject == null)
				Debug.Break();

			shootDelay -= Time.deltaTime;
			if (shootDelay <= 0f)
			{
				shootDelay = startDelay;
				DoWitchAnim("bagheta_sus");

				StartCoroutine(ShootAction());
			}
		}
		base.Update();
	}

	public void TakeLife(bool magnet)
	{
		tweenAnim.Kill();
		if (killed)
			return;

        // A magnet hit removes twice the normal amount.
        lifeBar.precentage -= magnet ? decreaseBarValue * 2 : decreaseBarValue;

        // The witch is pushed left by magnetMoveValue or constantMoveValue over 0.5 s, and
        // TweenComplete then checks the limit.
        transform.DOMove(new Vector3(transform.position.x - (magnet ? magnetMoveValue : constantMoveValue), transform.position.y, 0), 0.50f).SetEase(Ease.Linear).OnComplete(TweenComplete);
	}

	void TweenComplete()
    {
		// Each pushback ends here; the bobbing of an earlier one stops, so only one loop runs.
		tweenAnim.Kill();
		WitchTweenAnim();

        // Reaching or passing maxPositionIndex on x marks the kill and stops shooting.
        if (transform.position.x <= maxPositionIndex)
        {
		    killed = true;
		    canShoot = false;

			if (EndLimitAction != null)
				EndLimitAction(witchHeadPosition, this);
        }
	}

	/// <summary>
	/// decide la ce viteza va decrementa valoarea pe scara
	/// </summary>
	public void CalcDecreaseLifeIndex()
	{
		float dist = Vector3.Distance(transform.position, new Vector3(maxPositionIndex, transform.position.y));
		// For example, at x = 6 with maxPositionIndex = -4, the distance is 10, so each normal hit
		// removes 10 from the bar.
		decreaseBarValue = 100 / dist;
	}

	public IEnumerator WitchDefeatAnim()
	{
		DoWitchAnim("lovita_os");

		lifeBar.transform.parent.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
        DoWitchAnim("cade_matura");
		yield return new WaitForSeconds(0.2f);
        DoWitchAnim("cade_single");
        rb.gravityScale = 1;
		yield return new WaitForSeconds(1f);
		// LevelDone fires 1.5 s into the defeat. The witch is disabled right after and deactivated
		// 1 s later, which also stops KillEvent from starting another throw.
		if (LevelDone != null)
			LevelDone();

		enabled = false;

		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}

	IEnumerator ShootAction()
	{

		yield return new WaitForSeconds(0.3f);

		ShootByType();
	}

	void DoWitchAnim(string animName)
    {
        witchAnim.Play(animName);
    }

	void ShootByType()
	{
		switch (shootType)
		{
			case ShootType.SINGLE_SHOOT:
				// SINGLE_SHOOT uses only Proiectiles[0], ONLY_DIAGONAL skips index 0, and
				// THREE_DIRECTION_SHOOT uses every point.
				StartCoroutine(Shoot(0, 1));

				break;
			case ShootType.ONLY_DIAGONAL:

				StartCoroutine(Shoot(1, Proiectiles.Length));

				break;
			case ShootType.THREE_DIRECTION_SHOOT:

				StartCoroutine(Shoot(0, Proiectiles.Length));
				break;
		}
	}

	IEnumerator Shoot(int startIndex, int endIndex)
	{
		for (int i = startIndex; i < endIndex; ++i)
		{
			for (int j = 0; j < maxBulletToShoot; ++j)
			{
				ParticleSystemCleaner bullet = Instantiate(witchBulletFX, Proiectiles[i].position, Quaternion.identity);
				// Each bullet faces the first child of its projectile point and moves to it
				// linearly over bulletSpeed seconds.
				bullet.transform.LookAt2D(Proiectiles[i].transform.GetChild(0).transform);
				bullet.transform.DOMove(Proiectiles[i].transform.GetChild(0).transform.position, bulletSpeed).SetEase(Ease.Linear);
				// Bullets are 0.15 s apart. For example, 3 points with 4 bullets each take 1.8 s.
				yield return new WaitForSeconds(0.15f);
			}
		}
		// This uses integer division: maxBulletToShoot 5 waits 0 s, and 15 waits 2 s.
		yield return new WaitForSeconds(maxBulletToShoot / 10 * 2);
		DoWitchAnim("bagheta_jos");
		yield return new WaitForSeconds(0.35f);

        DoWitchAnim("idle");
	}
}
