/*
 * Moves a pooled object straight down each frame at moveSpeed units per second, optionally spins
 * it, and deactivates it once it falls below destroyYPosition. MovingObject creates these objects
 * and links itself in through SetSpawner. It reuses any inactive one on its next spawn, so
 * deactivating is how an object goes back to the pool. SpawnHealthKit parents a kit one unit above
 * the object so the kit rides along. Before the object deactivates, that kit and any HealthPotion
 * children are destroyed.
 */
using UnityEngine;

public class AdvancedObjectSpawner : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 5f;
    public float destroyYPosition = -10f;
    
    [Header("Rotation")]
    public bool randomRotation = true;
    public float rotationSpeed = 45f;
    
    private float currentRotationSpeed;
    private MovingObject spawner;
    private GameObject currentHealthKit;

    void Start()
    {
        if (randomRotation)
        {
            // The spin is picked once per instance in Start, not on each reuse, so a pooled object
            // keeps the same spin every time it falls; with rotationSpeed 45 it lies between -45
            // and 45 degrees per second.
            currentRotationSpeed = Random.Range(-rotationSpeed, rotationSpeed);
        }
    }
    
    public void SetSpawner(MovingObject spawnerRef)
    {
        spawner = spawnerRef;
    }
    
    void Update()
    {
        if (!gameObject.activeInHierarchy) return;

        // Moving toward a point one unit below, with a step of moveSpeed * deltaTime, is a plain
        // downward step: at 5 units/s and a 0.02 s frame the object drops 0.1. MoveTowards never
        // passes its target, so a single frame's drop is capped at one unit.
        transform.position = Vector3.MoveTowards(
            transform.position, 
            transform.position + Vector3.down, 
            moveSpeed * Time.deltaTime
        );
        
        if (randomRotation)
        {
            transform.Rotate(0, 0, currentRotationSpeed * Time.deltaTime);
        }
        
        if (transform.position.y < destroyYPosition)
        {
            ReturnToPool();
        }
    }
    
    public void SpawnHealthKit(GameObject healthKitPrefab)
    {
        // Уничтожаем предыдущую аптечку если есть
        if (currentHealthKit != null)
        {
            Destroy(currentHealthKit);
        }
        
        // Спавним аптечку над объектом
        Vector3 spawnPosition = transform.position + Vector3.up * 1f;
        // Only the latest kit is tracked here, so the check above destroys an earlier one before
        // this replaces the reference.
        currentHealthKit = Instantiate(healthKitPrefab, spawnPosition, Quaternion.identity);
        
        // Делаем аптечку дочерней для объекта, чтобы она двигалась вместе с ним
        currentHealthKit.transform.SetParent(transform);
    }
    
    private void ReturnToPool()
    {
        // Уничтожаем аптечку если есть
        if (currentHealthKit != null)
        {
            Destroy(currentHealthKit);
            currentHealthKit = null;
        }
        
        // И аптечки, которые заспавнил на объекте MovingObject
        foreach (HealthPotion healthKit in GetComponentsInChildren<HealthPotion>())
        {
            Destroy(healthKit.gameObject);
        }
        
        // Возвращаем в пул
        if (spawner != null)
        {
            gameObject.SetActive(false); // Вернется в пул при следующем спавне
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
