/*
 * Lets the player jump with Space while grounded. Grounded status follows collisions with layers
 * in groundLayer. Gravity scale is set each frame from vertical velocity: descentSpeedMultiplier
 * while falling, 2 while rising with Space released, and 1 otherwise. Releasing Space early
 * therefore gives a shorter jump.
 */
using UnityEngine;

public class JumpWithSound : MonoBehaviour
{
    private AudioManager audioManager;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private int jumpPower = 10;
    [SerializeField] private float descentSpeedMultiplier = 2.5f;
    private bool isGrounded;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    void Start()
    {
        // Replaces any Inspector-assigned body with the one on this object.
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            // Sets the whole velocity to straight up, wiping horizontal speed for this frame until
            // other scripts reapply it.
            rb.velocity = Vector2.up * jumpPower;
            // Cleared immediately so a second press while still touching the ground cannot jump
            // again.
            isGrounded = false;
            audioManager.PlaySFX(audioManager.jump);
        }

        AdjustGravityScaleBasedOnVelocity();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Bit test on the layer mask: layer 8 gives 1<<8 = 256, which matches a mask containing
        // layer 8.
        if ((groundLayer.value & (1 << collision.gameObject.layer)) > 0)
        {
            isGrounded = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // Leaving any ground collider clears the flag, even while another one is still being
        // touched.
        if ((groundLayer.value & (1 << collision.gameObject.layer)) > 0)
        {
            isGrounded = false;
        }
    }

    private void AdjustGravityScaleBasedOnVelocity()
    {
        if (rb.velocity.y < 0)
        {
            rb.gravityScale = descentSpeedMultiplier;
        }
        else if (rb.velocity.y > 0 && !Input.GetKey(KeyCode.Space))
        {
            rb.gravityScale = 2f;
        }
        else
        {
            rb.gravityScale = 1f;
        }
    }
}
