/*
 * Keeps a list-based pool of falling objects made from random prefabs. A coroutine repeatedly
 * waits a random or fixed delay, then activates the first inactive object at a random X on
 * spawnYPosition, and grows the pool when all objects are in use. Each pooled object gets an
 * AdvancedObjectSpawner, which moves it and deactivates it to return it. Health kits come in two
 * ways: each spawn rolls healthKitSpawnChance, and Update places one on a random active object
 * every healthKitSpawnInterval seconds. Kits are parented to their object so they fall with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingObject : MonoBehaviour
{
    [Header("Spawn Settings")]
    public GameObject[] objectPrefabs;
    public int poolSize = 10;
    public float spawnRate = 2f;
    public float minSpawnX = -5f;
    public float maxSpawnX = 5f;
    public float spawnYPosition = 10f;
    
    [Header("Health Kit Spawn")]
    public GameObject healthKitPrefab;
    [Header("Randomization")]
    public bool randomizeSpawnRate = true;
    public float minSpawnRate = 1f;
    public float maxSpawnRate = 3f;
    
    /// <summary>
    /// Each spawn compares Random.Range(0f, 1f) against this with &lt;=, so at 0.3 about three
    /// spawns in ten get a kit, and a value of 1 or more gives a kit every time.
    /// </summary>
    public float healthKitSpawnChance = 0.3f;
    public float healthKitSpawnInterval = 15f; // Каждые 15 секунд гарантированно

    private List<GameObject> objectPool;
    private bool isSpawning = true;
    private float healthKitTimer = 0f;

    void Start()
    {
        InitializeObjectPool();
        StartCoroutine(SpawnObjects());
        
        // Запускаем таймер для гарантированных аптечек
        healthKitTimer = 0f;
    }
    
    void Update()
    {
        // Таймер для гарантированного спавна аптечек
        healthKitTimer += Time.deltaTime;
        
        if (healthKitTimer >= healthKitSpawnInterval)
        {
            SpawnGuaranteedHealthKit();
            // The timer resets even when no object is active and no kit was placed, so the next
            // try comes a full interval later; with 15 seconds that is the 30-second mark.
            healthKitTimer = 0f; // Сбрасываем таймер
        }
    }

    void InitializeObjectPool()
    {
        objectPool = new List<GameObject>();
        // Filling the pool before the coroutine starts lets early spawns reuse objects; with an
        // empty objectPrefabs array each call only logs a warning and the list stays empty.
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
        
        GameObject prefab = objectPrefabs[Random.Range(0, objectPrefabs.Length)];
        // New objects are created inactive at the origin, so they neither run Update nor appear
        // until SpawnFromPool positions and activates them.
        GameObject newObj = Instantiate(prefab, Vector2.zero, Quaternion.identity);
        newObj.SetActive(false);

        // The mover is added when the prefab lacks one, so every pooled object can fall and
        // deactivate itself; SetSpawner then links it back to this pool.
        AdvancedObjectSpawner mover = newObj.GetComponent<AdvancedObjectSpawner>();
        if (mover == null)
        {
            mover = newObj.AddComponent<AdvancedObjectSpawner>();
        }
        mover.SetSpawner(this);
        
        objectPool.Add(newObj);
        return newObj;
    }

    System.Collections.IEnumerator SpawnObjects()
    {
        while (isSpawning)
        {
            // A fresh delay is drawn before every spawn, and the first spawn waits too; with the
            // defaults each wait lies between 1 and 3 seconds.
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
        
        // The first inactive entry is reused. Null entries, left by destroyed objects, are skipped
        // but stay in the list.
        foreach (GameObject poolObj in objectPool)
        {
            if (poolObj != null && !poolObj.activeInHierarchy)
            {
                obj = poolObj;
                break;
            }
        }
        
        if (obj == null)
        {
            obj = AddObjectToPool();
            // The method gives up only when no prefab is assigned, since AddObjectToPool returns
            // null just in that case.
            if (obj == null) return;
        }
        
        float randomX = Random.Range(minSpawnX, maxSpawnX);
        
        // The position is set while the object is still inactive, so its first visible frame is
        // already at the new spot.
        obj.transform.position = new Vector2(randomX, spawnYPosition);
        obj.SetActive(true);
        
        // Пытаемся заспавнить аптечку на объекте (но не гарантируем)
        TrySpawnHealthKitOnObject(obj);
    }
    
    void TrySpawnHealthKitOnObject(GameObject obj)
    {
        if (healthKitPrefab == null) return;
        
        // Шанс 30% что аптечка появится на объекте
        if (Random.Range(0f, 1f) <= healthKitSpawnChance)
        {
            SpawnHealthKitOnObject(obj);
        }
    }
    
    void SpawnGuaranteedHealthKit()
    {
        if (healthKitPrefab == null) return;
        
        // Ищем любой активный объект на сцене для спавна аптечки
        List<GameObject> activeObjects = new List<GameObject>();
        
        foreach (GameObject obj in objectPool)
        {
            if (obj != null && obj.activeInHierarchy)
            {
                activeObjects.Add(obj);
            }
        }
        
        if (activeObjects.Count > 0)
        {
            // Выбираем случайный активный объект
            GameObject targetObject = activeObjects[Random.Range(0, activeObjects.Count)];
            SpawnHealthKitOnObject(targetObject);
            Debug.Log("Гарантированная аптечка заспавнена!");
        }
    }
    
    void SpawnHealthKitOnObject(GameObject obj)
    {
        // Ищем точку спавна для аптечки на объекте
        Transform spawnPoint = obj.transform.Find("HealthKitSpawnPoint");
        
        Vector3 spawnPosition;
        if (spawnPoint != null)
        {
            spawnPosition = spawnPoint.position;
        }
        else
        {
            spawnPosition = obj.transform.position + Vector3.up * 1.5f;
        }
        
        GameObject healthKitObj = Instantiate(healthKitPrefab, spawnPosition, Quaternion.identity);
        // SetParent keeps the kit's world position by default, and from then on the kit falls and
        // spins with the object until AdvancedObjectSpawner destroys HealthPotion children on the
        // way back to the pool.
        healthKitObj.transform.SetParent(obj.transform);
    }

    /// <summary>
    /// Deactivating is all it takes to return an object, because SpawnFromPool reuses any inactive
    /// entry.
    /// </summary>
    public void ReturnToPool(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
}
