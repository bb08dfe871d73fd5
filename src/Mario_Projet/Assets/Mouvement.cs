/*
 * Moves a character horizontally with the arrow keys and animates it. FixedUpdate sets x velocity
 * to ±speed and keeps y velocity, with Right winning when both keys are held. Update cycles the
 * running sprites while an arrow is held, shows idleSprite otherwise and mirrors the sprite to
 * face the key. Falling below yThreshold moves the character to fixed coordinates and costs a life
 * through CollectCoins and GameManager.
 */
using UnityEngine;

public class Mouvement : MonoBehaviour
{
    public float speed = 5.0f;
    private SpriteRenderer mySpriteRenderer;
    private Rigidbody2D rb;
    public Sprite[] runningSprites;
    public Sprite idleSprite;
    private int currentSpriteIndex = 0;
    private float spriteChangeRate = 0.1f;
    private float timeSinceLastChange = 0f;
    public GameObject hitImage;
    public float yThreshold = -10f; // Seuil Y pour la réinitialisation

    void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        bool isMoving = false;
if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
{
    isMoving = true;
    // The timer advances only while a key is held and keeps its value between presses.
    timeSinceLastChange += Time.deltaTime;
    if (timeSinceLastChange >= spriteChangeRate)
    {
        timeSinceLastChange = 0f;
        // Wraps through runningSprites, which must not be empty.
        currentSpriteIndex = (currentSpriteIndex + 1) % runningSprites.Length;
        mySpriteRenderer.sprite = runningSprites[currentSpriteIndex];
    }
}
else
{
    isMoving = false;
}

// Restores the idle sprite as soon as no arrow is held.
if (!isMoving && mySpriteRenderer.sprite != idleSprite)
{
    mySpriteRenderer.sprite = idleSprite;
}

        if (Input.GetKey(KeyCode.RightArrow))
        {
            mySpriteRenderer.flipX = false; // Tourner le sprite pour aller à droite
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            mySpriteRenderer.flipX = true; // Tourner le sprite pour aller à gauche
        }

        // Vérifiez si Mario est tombé en dessous du seuil défini
        if (transform.position.y < yThreshold)
        {
            // After the move, y is 0, above the default threshold of -10, so one fall triggers one
            // life loss.
            ResetMarioPosition();
        }
    }

    void FixedUpdate()
    {
        float horizontalMovement = 0;

        if (Input.GetKey(KeyCode.RightArrow))
        {
            horizontalMovement = speed;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            horizontalMovement = -speed;
        }

        // Keeping the current y velocity leaves jumps and gravity from other scripts intact.
        // Example: speed 5 gives 5 units per second sideways.
        Vector2 movement = new Vector2(horizontalMovement, rb.velocity.y);
        rb.velocity = movement;
    }

    void ResetMarioPosition()
    {
        transform.position = new Vector2(-0.71f, 0f); // Remettre Mario à la position initiale

        CollectCoins collectCoins = FindObjectOfType<CollectCoins>();
        if (collectCoins != null)
        {
            collectCoins.LoseLife(); // Décrémenter le compteur de vie
        }
    }
}
