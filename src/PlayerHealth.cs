/*
 * Keeps a health value that drains continuously, can be raised by Heal or FullHeal or lowered by
 * TakeDamage, and shows it as the fill of an image. Reaching zero, or touching an object matched
 * by the death rules, calls Die. Die runs once: it freezes time, plays the sound and effect, shows
 * the game-over panel, and disables the controller, animator and collider. After that, isDead
 * blocks every change to health. RestartGame and QuitGame restore the time scale and load a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    [Header("UI элементы")]
    public Image healthBar;
    public GameObject gameOverPanel;
    
    [Header("Настройки здоровья")]
    public float maxHealth = 100f;
    /// <summary>
    /// Health lost per second of scaled time, so the default 2 drains a full 100 in 50 seconds.
    /// </summary>
    public float healthDecreaseRate = 2f;
    /// <summary>
    /// Public, but overwritten with maxHealth in Start.
    /// </summary>
    public float currentHealth;
    
    [Header("Смертельные столкновения")]
    public string deathTag = "Death";
    public LayerMask deathLayer;
    public bool dieOnAnyCollision = false;
    
    [Header("Эффекты")]
    public AudioClip deathSound;
    public ParticleSystem deathEffect;
    
    private AudioSource audioSource;
    private bool isDead = false;

    void Start() 
    {
        currentHealth = maxHealth;
        audioSource = GetComponent<AudioSource>();
        
        if (audioSource == null)
        {
            // Adds an AudioSource when the object has none, so Die can play deathSound.
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        
        if (gameOverPanel != null)
        {
            gameOverPanel.SetActive(false);
        }
        
        UpdateHealthBar();
    }

    void Update()
    {
        if (!isDead)
        {
            currentHealth -= healthDecreaseRate * Time.deltaTime;
            // Keeps health within 0 to maxHealth, so the bar fill stays between 0 and 1.
            currentHealth = Mathf.Clamp(currentHealth, 0f, maxHealth);
            UpdateHealthBar();

            if (currentHealth <= 0)
            {
                Die();
            }
        }
    }
    
    // ОБРАБОТКА ТРИГГЕРОВ
    void OnTriggerEnter2D(Collider2D other)
    {
        // The isDead check stops later contacts from repeating the death sequence.
        if (!isDead && IsDeadlyCollision(other.gameObject))
        {
            InstantDeath();
        }
    }
    
    // ОБРАБОТКА УДАРОВ
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isDead && IsDeadlyCollision(collision.gameObject))
        {
            InstantDeath();
        }
    }
    
    // ПРОВЕРКА СМЕРТЕЛЬНОГО СТОЛКНОВЕНИЯ
    bool IsDeadlyCollision(GameObject otherObject)
    {
        // Проверка по тегу
        if (!string.IsNullOrEmpty(deathTag) && otherObject.CompareTag(deathTag))
        {
            // The tag test is skipped when deathTag is null or empty.
            return true;
        }
        
        // Проверка по слою
        if (deathLayer != 0 && (deathLayer.value & (1 << otherObject.layer)) != 0)
        {
            // Checks whether the other object's layer bit is set in the mask; for example, layer 8
            // tests bit 1 << 8 = 256.
            return true;
        }
        
        // Если включена настройка "любое столкновение - смерть"
        if (dieOnAnyCollision)
        {
            // When this flag is on, every trigger or collision contact counts, whatever its tag or
            // layer.
            return true;
        }
        
        return false;
    }
    
    // МГНОВЕННАЯ СМЕРТЬ
    void InstantDeath()
    {
        // Health is set to zero before Die, so the bar shows empty.
        currentHealth = 0;
        UpdateHealthBar();
        Die();
    }

    public void TakeDamage(float damage)
    {
        if (!isDead)
        {
            currentHealth -= damage;
            currentHealth = Mathf.Clamp(currentHealth, 0f, maxHealth);
            UpdateHealthBar();

            if (currentHealth <= 0)
            {
                Die();
            }
        }
    }

    public void Heal(float amount)
    {
        if (!isDead)
        {
            currentHealth += amount;
            currentHealth = Mathf.Clamp(currentHealth, 0f, maxHealth);
            UpdateHealthBar();
        }
    }
    
    public void FullHeal()
    {
        if (!isDead)
        {
            currentHealth = maxHealth;
            UpdateHealthBar();
            Debug.Log("Здоровье полностью восстановлено!");
        }
    }

    void UpdateHealthBar()
    {
        if (healthBar != null)
        {
            // For example, 25 of 100 health gives a fill of 0.25.
            healthBar.fillAmount = currentHealth / maxHealth;
        }
    }

    void Die()
    {
        // The guard lets Die run its effects only once, even if several paths reach it in the same
        // frame.
        if (!isDead)
        {
            isDead = true;
            Debug.Log("Игрок умер!");
            // Time.timeScale does not affect AudioSource playback, so the death sound still plays
            // while the game is frozen.
            Time.timeScale = 0f;
            
            // Проигрываем звук смерти
            if (deathSound != null && audioSource != null)
            {
                audioSource.PlayOneShot(deathSound);
            }
            
            // Эффект смерти
            if (deathEffect != null)
            {
                Instantiate(deathEffect, transform.position, Quaternion.identity);
            }
            
            // Показываем панель окончания игры
            if (gameOverPanel != null)
            {
                gameOverPanel.SetActive(true);
            }
            
            // Отключаем управление игроком
            PlayerController playerController = GetComponent<PlayerController>();
            if (playerController != null)
            {
                // Disabling the controller stops its Update and FixedUpdate, so movement, jumping
                // and the pause key stop working.
                playerController.enabled = false;
            }
            
            // Отключаем аниматор
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.enabled = false;
            }
            
            // Отключаем физику столкновений
            Collider2D collider = GetComponent<Collider2D>();
            if (collider != null)
            {
                // With the collider off, no further trigger or collision callbacks reach this
                // object.
                collider.enabled = false;
            }
        }
    }

    public void RestartGame()
    {
        Time.timeScale = 1f;
        // The time scale is global and carries over into the reloaded scene, so it must be
        // restored to 1 here.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    public void QuitGame()
    {
        // LoadScene switches scenes after the current frame, so the time scale set on the next
        // line still applies to the new scene.
        SceneManager.LoadScene(3);
        Time.timeScale = 1f;
    }
}
