/*
 * Spawns ghost copies under this object at randomly chosen spawn points. The gap between spawns is
 * a random time from minTime to maxTime seconds. Update checks the time each frame, so at most one
 * ghost spawns per frame.
 */
using UnityEngine;

public class ghost_spawn : MonoBehaviour
{
    public GameObject ghost;
    public Transform[] spawnPoints;

    public float minTime = 5f;
    public float maxTime = 10f;

    private float _nextSpawnTime;

    void Start()
    {
        SetNextSpawnTime();
    }

    void Update()
    {
        if (Time.time >= _nextSpawnTime)
        {
            SpawnGhost();
            SetNextSpawnTime();
        }
    }

    void SpawnGhost()
    {
        // The integer Random.Range excludes its upper bound, so every index is valid. An empty
        // spawnPoints array throws here.
        Transform spawnPosition = spawnPoints[Random.Range(0, spawnPoints.Length)];
        GameObject g = Instantiate(ghost, spawnPosition.position, spawnPosition.rotation);
        // SetParent keeps the world position and rotation the ghost got at Instantiate.
        g.transform.SetParent(transform);
    }

    void SetNextSpawnTime()
    {
        _nextSpawnTime = Time.time + Random.Range(minTime, maxTime);
    }

}
