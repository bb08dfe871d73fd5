/*
 * Loops a sprite through animationFrames, advancing one frame each time animationSpeed seconds
 * have built up and wrapping to the start.
 */
using UnityEngine;

public class SimpleCoinAnimation : MonoBehaviour
{
    public Sprite[] animationFrames;
    public float animationSpeed = 0.1f;

    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private float timer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer >= animationSpeed)
        {
            // Reset to zero rather than reduced, so leftover time is dropped.
            timer = 0;
            // Wraps with modulo. The array must hold at least one sprite.
            currentFrame = (currentFrame + 1) % animationFrames.Length;
            spriteRenderer.sprite = animationFrames[currentFrame];
        }
    }
}
