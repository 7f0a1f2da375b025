/*
 * Reads keyboard input to move a Rigidbody2D sideways, flip the sprite, and jump up to maxJumps
 * times between ground contacts. Ground state comes from overlap circles at groundCheck against
 * two layers. While the circle touches the meteor layer, gravity is turned off and the player is
 * slid downward at a fixed rate instead. jumpCount is reset in several places: on landing in
 * Update, in FixedUpdate, in TryJump, and on upward-facing collision contacts. Escape freezes time
 * and shows the pause panel, and NextGame undoes both.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 5f;
    public float gravitySpeed = 1.7f;
    public float jumpForce = 10f;
    public float checkRadius = 0.2f;
    [Header("Ground Check")]
    public Transform groundCheck;
    public LayerMask groundLayer;
    public LayerMask meteorLayer;
    private int maxJumps = 2;

    private Rigidbody2D rb;
    private bool isGrounded;
    private int jumpCount;
    private bool facingRight = true;
    private float moveInput;
    private bool wasGrounded;

    [Header("Animation")]
    public Animator animator;

    public GameObject PausePanel;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        if (PausePanel != null)
        {
            PausePanel.SetActive(false);
        }
    }

    void Update()
    {
        wasGrounded = isGrounded;
        bool isHangOnMeteor = Physics2D.OverlapCircle(groundCheck.position, checkRadius, meteorLayer);
        // The ground test uses a radius 0.15 larger than the meteor test, so with the default 0.2
        // it reaches 0.35 and detects ground slightly earlier.
        isGrounded = isHangOnMeteor || Physics2D.OverlapCircle(groundCheck.position, checkRadius + 0.15f, groundLayer);

        // Resets only on the frame the player goes from airborne to grounded, using the value
        // saved in wasGrounded.
        if (isGrounded && !wasGrounded)
        {
            jumpCount = 0;
        }



        if (isHangOnMeteor == true)
        {
            // Zero gravity removes physics pull, and MoveTowards moves the player down by
            // gravitySpeed times deltaTime each frame, for example 1.7 × 0.02 = 0.034 units,
            // capped at one unit per frame.
            rb.gravityScale = 0;
            transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.down, gravitySpeed * Time.deltaTime);
        }
        else
        {
            rb.gravityScale = 1;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            TryJump();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A time scale of 0 stops FixedUpdate and scaled motion, but Update still runs, so key
            // input is still read.
            Time.timeScale = 0f;
            PausePanel.SetActive(true);
        }


        UpdateAnimations();
    }

    void FixedUpdate()
    {
        // GetAxisRaw returns -1, 0 or 1 for keys with no smoothing, so horizontal speed is exactly
        // plus or minus moveSpeed, or zero, while vertical velocity is kept.
        moveInput = Input.GetAxisRaw("Horizontal");
        rb.velocity = new Vector2(moveInput * moveSpeed, rb.velocity.y);

        if (moveInput > 0 && !facingRight)
        {
            Flip();
        }
        else if (moveInput < 0 && facingRight)
        {
            Flip();
        }

        // The velocity limit stops this reset from undoing a jump on the step right after takeoff,
        // while the circle still overlaps ground.
        if (Physics2D.OverlapCircle(groundCheck.position, checkRadius, groundLayer) && rb.velocity.y <= 0.1f)
        {
            jumpCount = 0;
        }
    }

    void UpdateAnimations()
    {
        if (animator == null) return;

        // Анимация прыжка (активна когда не на земле)
        animator.SetBool("IsJumping", !isGrounded);
        
    }

    void TryJump()
    {
        // Only groundLayer at the base radius counts here, so standing on a meteor does not reset
        // the count.
        if (Physics2D.OverlapCircle(groundCheck.position, checkRadius, groundLayer))
        {
            jumpCount = 0;
        }

        if (jumpCount < maxJumps)
        {
            // Zeroing vertical velocity first gives every jump the same impulse result, whatever
            // the current fall speed.
            rb.velocity = new Vector2(rb.velocity.x, 0f);
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
            jumpCount++;
            Debug.Log($"Jump! Count: {jumpCount}, Grounded: {isGrounded}");
        }
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }


    void OnDrawGizmosSelected()
    {
        if (groundCheck != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(groundCheck.position, checkRadius);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Сбрасываем прыжки при приземлении на объекты из слоя земли
        if (((1 << collision.gameObject.layer) & groundLayer) != 0)
        {
            foreach (var contact in collision.contacts)
            {
                // Only contacts whose normal has y above 0.7 count as landing, which is within
                // about 45 degrees of straight up, so wall and ceiling hits keep the count.
                if (contact.normal.y > 0.7f)
                {
                    jumpCount = 0;
                    return;
                }
            }
        }
    }

    public void NextGame()
    {
        Time.timeScale = 1f;
        PausePanel.SetActive(false);
    }
}
