/*
 * Removes the bee with a particle effect when taylor raises BeeHitAction while within minDistance.
 * Update refreshes the distance every frame for that check.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class HoneyBeeAction : MonoBehaviour
{
    #region Inspector
    public TailorBodyController taylor;
    public ParticleSystemCleaner poofFX;
    [ReadOnly] public float currentDistance;
     public float minDistance;
    #endregion
    public bool wasHit;

    #region unity methods
    void Start()
    {
        taylor.BeeHitAction += beeHit;
    }

    void beeHit()
    {
        // wasHit lets only the first qualifying hit schedule DoBeeHit.
        if (currentDistance <= minDistance && !wasHit)
        {
            wasHit = true;
            Invoke("DoBeeHit", 0.75f);
        }
    }

    void Update()
    {
        currentDistance = Vector3.Distance(taylor.transform.position, transform.position);
    }
    #endregion
    #region private methods
    void DoBeeHit()
    {
        Instantiate(poofFX, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }
    #endregion
}
