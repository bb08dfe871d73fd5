/*
 * Resolves contact between this enemy and the player by height. When the enemy's pivot plus 0.5 is
 * below the player's pivot, it counts as a stomp: the sound plays, the player gets an upward
 * impulse and the enemy is destroyed. Any other contact calls GameManager.PlayerHit. Start needs
 * hitImage assigned, since it hides it right away.
 */
using System.Collections;
using UnityEngine;

public class Goomba : MonoBehaviour
{
    private AudioManager audioManager;

    public Sprite marioSmallIdleSprite;
    public Sprite marioLargeIdleSprite;
    public Vector2 marioSmallColliderSize;
    public Vector2 marioSmallColliderOffset;
    public float bounceForce = 1f;

    public GameObject hitImage;

    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    void Start()
    {
        hitImage.SetActive(false);

        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            float collisionThreshold = 0.5f;

            // Pivots are compared, not contact points: enemy at y 0 and player at 0.6 is a stomp,
            // while a player at 0.4 takes a hit.
            if (transform.position.y + collisionThreshold < collision.transform.position.y)
            {
                Rigidbody2D playerRb = collision.gameObject.GetComponent<Rigidbody2D>();
                // The sound and bounce need the player's Rigidbody2D, but the enemy is destroyed
                // either way.
                if (playerRb != null)
                {
                    audioManager.PlaySFX(audioManager.goomba);
                    playerRb.AddForce(new Vector2(0, bounceForce), ForceMode2D.Impulse);
                }

                Destroy(gameObject);
            }
            else
            {
                GameManager.Instance.PlayerHit();
            }
        }
    }

    /// <summary>
    /// Shows hitImage for one second and then hides it.
    /// </summary>
    private IEnumerator ShowHitImage()
    {
        hitImage.SetActive(true);
        yield return new WaitForSeconds(1f);
        hitImage.SetActive(false);
    }

    /// <summary>
    /// Moves the given object to fixed coordinates and removes a life through
    /// CollectCoins.LoseLife, which calls GameManager.PlayerHit.
    /// </summary>
    private void ResetMarioPosition(GameObject mario)
    {
        mario.transform.position = new Vector2(-0.71f, 0f);

        CollectCoins collectCoins = FindObjectOfType<CollectCoins>();
        if (collectCoins != null)
        {
            collectCoins.LoseLife();
        }
    }

    /// <summary>
    /// Cycles sprites every speed seconds and loops until stopped. An empty array ends it at once.
    /// </summary>
    private IEnumerator PlayAnimation(Sprite[] sprites, float speed)
    {
        int index = 0;
        while (true)
        {
            if (sprites.Length == 0) break;
            spriteRenderer.sprite = sprites[index];
            index = (index + 1) % sprites.Length;
            yield return new WaitForSeconds(speed);
        }
    }
}
