/*
 * Turns a block into a one-time coin dispenser. On the first player collision it swaps the block
 * sprite and launches a coin upward that is destroyed 0.25 s later. It also plays the coin sound
 * and credits one coin and 100 points to the scene's CollectCoins.
 */
using System.Collections;
using UnityEngine;

public class BlockCoins : MonoBehaviour
{

    private AudioManager audioManager;
    public Sprite newSprite;

    public GameObject coinPrefab;
    /// <summary>
    /// Set on the first hit and never cleared, so later hits do nothing.
    /// </summary>
    private bool isCoinActive;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !isCoinActive)
        {
            GetComponent<SpriteRenderer>().sprite = newSprite;
            isCoinActive = true;

            // Spawned half a unit above the block's pivot.
            GameObject coin = Instantiate(coinPrefab, transform.position + Vector3.up * 0.5f, Quaternion.identity);

            Rigidbody2D rb = coin.AddComponent<Rigidbody2D>();
            rb.gravityScale = 0;
            // With gravity off and 1 unit/s upward, the coin rises about 0.25 units before
            // DisappearAfterDelay removes it.
            rb.velocity = Vector2.up * 1f;

            StartCoroutine(DisappearAfterDelay(coin));

            audioManager.PlaySFX(audioManager.coin);

            // Searched on each hit. If no CollectCoins exists, the coin and sound still appear but
            // nothing is counted.
            CollectCoins collectCoins = FindObjectOfType<CollectCoins>();
            if (collectCoins != null)
            {
                collectCoins.AddCoin();
                collectCoins.AddScore();
            }
        }
    }

    private IEnumerator DisappearAfterDelay(GameObject coin)
    {
        yield return new WaitForSeconds(0.25f);
        Destroy(coin);
    }

}
