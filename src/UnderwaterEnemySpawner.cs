/*
 * After a one-second delay, spawns an enemy every spawnRate seconds; each enemy crosses the screen
 * and costs Patrocle a life on contact.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;

public class UnderwaterEnemySpawner : MonoBehaviour
{
    public UnderwaterPatrocle Patrocle;
    public ObjectSequence EnemyPrefab;
    public float spawnRate;

    private void Start()
    {
        InvokeRepeating("SpawnEnemy", 1, spawnRate);
    }

    void SpawnEnemy()
    {
        int plusMin = Random.Range(0, 2);
        Vector3 pos = new Vector3(plusMin == 0 ? -13 : 13, Random.Range(-4f, 4f));
        ObjectSequence enemy = Instantiate(EnemyPrefab, pos, Quaternion.identity);
        var scale = enemy.transform.localScale;
        scale.x = plusMin == 0 ? -1 : 1;
        enemy.transform.localScale = scale;
        enemy.setRandomCurrentChildIndex();

        // The enemy moves to its start point mirrored through the origin, for example from (-13,
        // 2) to (13, -2) in 8 s, and is destroyed just after, at 8.1 s.
        enemy.transform.DOMove(-pos, 8f)
            .SetEase(Ease.Linear);

        enemy.CurrentChild.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += patrocleHit;
        
            Destroy(enemy.gameObject, 8.1f);
    }

    private void patrocleHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        Patrocle.TakeLife();
        // Unsubscribes so one enemy can hit only once.
        eventTarget.TriggerEntered -= patrocleHit;
    }
}
