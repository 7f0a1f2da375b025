/*
 * Heals a player that enters this object's 2D trigger, either to full health or by a fixed amount,
 * then plays optional pickup effects and destroys itself. The potion is used only when the
 * entering object is tagged "Player" and has a PlayerHealth component; otherwise it stays in
 * place.
 */
using UnityEngine;

public class HealthPotion : MonoBehaviour
{
    [Header("Настройки аптечки")]
    public bool fullHeal = true;
    public float healAmount = 50f; // Используется только если fullHeal = false
    
    [Header("Эффекты")]
    public ParticleSystem collectEffect;
    public AudioClip collectSound;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            UsePotion(other.gameObject);
        }
    }
    
    void UsePotion(GameObject player)
    {
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        
        // If the tagged object has no PlayerHealth, nothing happens and the potion remains
        // available for a later pickup.
        if (playerHealth != null)
        {
            if (fullHeal)
            {
                playerHealth.FullHeal();
            }
            else
            {
                // Heal clamps to maxHealth, so healAmount 50 on a player at 80 of 100 gives 100,
                // not 130.
                playerHealth.Heal(healAmount);
            }
            
            // Эффекты
            PlayCollectEffects();
            
            // Уничтожаем аптечку после использования
            Destroy(gameObject);
        }
    }
    
    void PlayCollectEffects()
    {
        if (collectEffect != null)
        {
            // The effect is spawned as a separate object, so it keeps playing after the potion is
            // destroyed.
            Instantiate(collectEffect, transform.position, Quaternion.identity);
        }
        
        if (collectSound != null)
        {
            // PlayClipAtPoint creates its own temporary audio source, so the sound outlives this
            // object.
            AudioSource.PlayClipAtPoint(collectSound, transform.position);
        }
    }
}
