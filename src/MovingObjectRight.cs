/*
 * Moves a pooled object right in world space and hands it back to its ObjectSpawnerRight once its
 * x passes destroyXPosition. Each time it is enabled it gets a new speed between minSpeed and
 * maxSpeed and an optional spin. Without a spawner, it deactivates itself.
 */
using UnityEngine;

public class MovingObjectRight : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 5f;
    public float destroyXPosition = 15f;
    
    [Header("Randomization")]
    public float minSpeed = 3f;
    public float maxSpeed = 8f;
    public bool randomRotation = true;
    public float rotationSpeed = 45f;
    
    private float currentRotationSpeed;
    private ObjectSpawnerRight spawner;

    void OnEnable()
    {
        // OnEnable runs on every activation from the pool, so each reuse gets a fresh speed, for
        // example 3 to 8 units/s by default; any moveSpeed set in the Inspector is overwritten.
        moveSpeed = Random.Range(minSpeed, maxSpeed);
        if (randomRotation)
        {
            currentRotationSpeed = Random.Range(-rotationSpeed, rotationSpeed);
        }
    }
    
    public void SetSpawner(ObjectSpawnerRight spawnerRef)
    {
        spawner = spawnerRef;
    }
    
    void Update()
    {
        if (!gameObject.activeInHierarchy) return;

        // Space.World keeps the path horizontal while the object spins about Z; a local-space move
        // would follow the rotation.
        transform.Translate(Vector2.right * moveSpeed * Time.deltaTime, Space.World);
        
        if (randomRotation)
        {
            transform.Rotate(0, 0, currentRotationSpeed * Time.deltaTime);
        }
        
        if (transform.position.x > destroyXPosition)
        {
            ReturnToPool();
        }
    }
    
    private void ReturnToPool()
    {
        if (spawner != null)
        {
            spawner.ReturnObjectToPool(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
