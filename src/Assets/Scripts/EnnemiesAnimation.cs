/*
 * Animates an enemy sprite by cycling its frames every animationSpeed seconds. It mirrors the
 * sprite whenever its x position reverses direction between frames. Facing is inferred from
 * movement, so it works with any mover script.
 */
using UnityEngine;

public class EnnemiesAnimation : MonoBehaviour
{
    public Sprite[] animationFrames;
    public float animationSpeed = 0.1f;
    /// <summary>
    /// Starts false, so the first rightward step triggers a flip. After that, flipX toggles in step
    /// with this flag.
    /// </summary>
    private bool movingRight;

    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private float timer;
    private float lastPositionX;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        lastPositionX = transform.position.x;
    }

    private void Update()
    {
        AnimateSprite();
        CheckDirectionAndFlip();
    }

    private void AnimateSprite()
    {
        timer += Time.deltaTime;

        if (timer >= animationSpeed)
        {
            // Resetting to zero drops leftover time, e.g. a 0.15 s frame with a 0.1 s rate starts
            // the next count at 0, not 0.05.
            timer = 0;
            // The modulo wraps the index, and it needs at least one frame in the array.
            currentFrame = (currentFrame + 1) % animationFrames.Length;
            spriteRenderer.sprite = animationFrames[currentFrame];
        }
    }

    private void CheckDirectionAndFlip()
    {
        if (transform.position.x > lastPositionX && !movingRight)
        {
            FlipSprite();
        }
        else if (transform.position.x < lastPositionX && movingRight)
        {
            FlipSprite();
        }
        // Stored every frame, so a frame without x movement keeps the current facing.
        lastPositionX = transform.position.x;
    }

    private void FlipSprite()
    {
        movingRight = !movingRight;
        spriteRenderer.flipX = !spriteRenderer.flipX;
    }
}
