/*
 * Pools objects for a stream that enters at spawnXPosition (-15 by default) and travels right.
 * Start fills the pool with poolSize instances of random prefabs and gives each a
 * MovingObjectRight linked back here. A coroutine then waits a random or fixed delay and activates
 * the first inactive object at a random Y between minSpawnY and maxSpawnY, growing the pool when
 * all objects are in use. Movers call ReturnObjectToPool to deactivate an object for reuse.
 * StopSpawning and StartSpawning switch the loop off and on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSpawnerRight : MonoBehaviour
{
    [Header("Spawn Settings")]
    public GameObject[] objectPrefabs;
    public int poolSize = 10;
    public float spawnRate = 2f;
    public float spawnXPosition = -15f;
    public float minSpawnY = -3f;
    public float maxSpawnY = 3f;
    
    [Header("Randomization")]
    public bool randomizeSpawnRate = true;
    public float minSpawnRate = 1f;
    public float maxSpawnRate = 3f;

    private List<GameObject> objectPool;
    private bool isSpawning = true;

    void Start()
    {
        InitializeObjectPool();
        StartCoroutine(SpawnObjects());
    }

    void InitializeObjectPool()
    {
        objectPool = new List<GameObject>();
        for (int i = 0; i < poolSize; i++)
        {
            AddObjectToPool();
        }
    }
    
    GameObject AddObjectToPool()
    {
        if (objectPrefabs.Length == 0)
        {
            Debug.LogWarning("No prefabs assigned to spawner!");
            return null;
        }
        
        // The prefab is chosen at random once per pooled object; reuse keeps that same prefab.
        GameObject prefab = objectPrefabs[Random.Range(0, objectPrefabs.Length)];
        GameObject newObj = Instantiate(prefab, Vector2.zero, Quaternion.identity);
        // Kept inactive so it stays hidden and idle until SpawnFromPool places it.
        newObj.SetActive(false);

        // Назначаем правильный скрипт для Right спавнера
        MovingObjectRight mover = newObj.GetComponent<MovingObjectRight>();
        if (mover == null)
        {
            mover = newObj.AddComponent<MovingObjectRight>();
        }
        
        // Связываем объект с правым спавнером
        mover.SetSpawner(this);
        objectPool.Add(newObj);
        return newObj;
    }

    System.Collections.IEnumerator SpawnObjects()
    {
        while (isSpawning)
        {
            // With the defaults, Random.Range might give 2.4 here, so the spawn comes 2.4 s later,
            // and a new delay is drawn after it.
            float currentSpawnRate = randomizeSpawnRate 
                ? Random.Range(minSpawnRate, maxSpawnRate) 
                : spawnRate;
            
            yield return new WaitForSeconds(currentSpawnRate);
            SpawnFromPool();
        }
    }

    void SpawnFromPool()
    {
        GameObject obj = null;
        
        // Ищем объект в пуле
        foreach (GameObject poolObj in objectPool)
        {
            // The first inactive, non-null entry wins; destroyed objects stay in the list as nulls
            // and are skipped.
            if (poolObj != null && !poolObj.activeInHierarchy)
            {
                obj = poolObj;
                break;
            }
        }
        
        // Если не нашли свободный объект, создаем новый
        if (obj == null)
        {
            obj = AddObjectToPool();
            // The method returns without spawning only when objectPrefabs is empty.
            if (obj == null) return;
        }
        
        // Рандомная позиция по Y в пределах указанного диапазона
        float randomY = Random.Range(minSpawnY, maxSpawnY);
        
        // Активируем и позиционируем объект
        obj.transform.position = new Vector2(spawnXPosition, randomY);
        // The position is set while the object is still inactive, so it first appears at its new
        // spot.
        obj.SetActive(true);
    }

    /// <summary>
    /// Deactivating is all a return takes, since SpawnFromPool reuses any inactive entry; a null
    /// argument is ignored.
    /// </summary>
    public void ReturnObjectToPool(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    public void StopSpawning()
    {
        // The loop checks this flag only after its current wait, so one more spawn still happens
        // after stopping.
        isSpawning = false;
    }

    public void StartSpawning()
    {
        isSpawning = true;
        // Each call starts its own loop, which begins with a fresh wait before the first spawn.
        StartCoroutine(SpawnObjects());
    }
}
