/*
 * When the player first collides with the block, it swaps its sprite, plays a sound and spawns a
 * champiPrefab instance with a new Rigidbody2D launched upward. FixedUpdate marks the instance
 * grounded once its vertical speed reaches zero and starts it moving along x. Update then flips
 * its horizontal direction whenever it comes within 0.1 units of pointA or pointB.
 */
using UnityEngine;

public class MysteryBlock : MonoBehaviour
{
    
    public Sprite newSprite;
    public GameObject champiPrefab;
    public Transform pointA;
    public Transform pointB;
    public float emergeSpeed = 1f;
    public float moveSpeed = 2f; 

    private GameObject champiInstance;
    private Rigidbody2D champiRb;
    private bool isChampiActive = false;
    private bool isChampiGrounded = false; 
    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // isChampiActive is set here and never cleared, so only the first player hit spawns
        // anything.
        if (collision.gameObject.tag == "Player" && !isChampiActive)
        {
           
            GetComponent<SpriteRenderer>().sprite = newSprite;
            isChampiActive = true;

            
            champiInstance = Instantiate(champiPrefab, transform.position + Vector3.up * 0.5f, Quaternion.identity);
            champiRb = champiInstance.AddComponent<Rigidbody2D>();
            // Gravity brings it back down after the upward launch of emergeSpeed units per second.
            champiRb.gravityScale = 1f; 
            champiRb.velocity = Vector2.up * emergeSpeed; 
            audioManager.PlaySFX(audioManager.champi);
        }
    }

    private void Update()
    {
        if (champiInstance != null && isChampiGrounded)
        {
           
            // Between the two points nothing changes, so the speed set on landing carries it until
            // it reaches one. With moveSpeed 2, it heads right at 2 until near pointB, then left
            // at 2.
            if (Vector2.Distance(champiInstance.transform.position, pointA.position) < 0.1f)
            {
                champiRb.velocity = new Vector2(Mathf.Abs(moveSpeed), champiRb.velocity.y); 
            }
            else if (Vector2.Distance(champiInstance.transform.position, pointB.position) < 0.1f)
            {
                champiRb.velocity = new Vector2(-Mathf.Abs(moveSpeed), champiRb.velocity.y); 
            }
        }
    }

    private void FixedUpdate()
    {
        // An exact zero vertical speed counts as landing. This runs once, because isChampiGrounded
        // then stays true.
        if (champiInstance != null && !isChampiGrounded && champiRb.velocity.y == 0)
        {
            isChampiGrounded = true;
            champiRb.velocity = new Vector2(moveSpeed, champiRb.velocity.y); 
        }
    }
}
