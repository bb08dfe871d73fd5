/*
 * Collects a big coin. When the player enters its trigger, it swaps a UI Image to newSprite and
 * plays the big-coin sound, then destroys this pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeBigCoinUIImageOnCollision : MonoBehaviour
{
    public Image bigCoinImage;
    private AudioManager audioManager;

    public Sprite newSprite;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Without an assigned image, the sound is skipped too, but the pickup is still
            // removed.
            if (bigCoinImage != null)
            {
                bigCoinImage.sprite = newSprite;
                audioManager.PlaySFX(audioManager.bigcoin);
            }

            Destroy(gameObject);
        }
    }
}
