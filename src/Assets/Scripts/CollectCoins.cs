/*
 * Tracks coins and score for the current scene and writes them, with the life count read from
 * GameManager, into UI Text labels found by tag. Touching a Coin-tagged trigger destroys it and
 * adds one coin and 100 points. A Block-tagged trigger adds the same without being destroyed.
 * AddCoin and AddScore let other scripts credit coins, and LoseLife hands damage to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectCoins : MonoBehaviour
{
    private AudioManager audioManager;
    private int coinCount = 0;
    private int lifeCount = 3;
    private int score;

    private Text compteurCoinsText;
    private Text compteurLifesText;
    private Text scoreText;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    void Start()
    {
        // A missing tag gives null, and the matching Update method then silently skips that label.
        GameObject compteurCoinsUI = GameObject.FindWithTag("CompteurCoins");
        GameObject compteurLifesUI = GameObject.FindWithTag("CompteurLifes");
        GameObject mesPoints = GameObject.FindWithTag("Score");

        if (compteurCoinsUI != null)
        {
            compteurCoinsText = compteurCoinsUI.GetComponent<Text>();
        }

        if (compteurLifesUI != null)
        {
            compteurLifesText = compteurLifesUI.GetComponent<Text>();
        }

        if (mesPoints != null)
        {
            scoreText = mesPoints.GetComponent<Text>();
        }

        // Reads GameManager.Instance when a life label exists, so a GameManager must already be in
        // play.
        UpdateLifeCountText();
        UpdateCoinCountText();
        UpdateScoreText();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Coin"))
        {
            coinCount++;
            UpdateCoinCountText();
            Destroy(collision.gameObject);
            audioManager.PlaySFX(audioManager.coin);
            // Each coin is worth 100, e.g. three coins give the score text "Score : 300".
            score += 100;
            UpdateScoreText();
        }
        else if (collision.gameObject.CompareTag("Block"))
        {
            coinCount++;
            score += 100;
            UpdateCoinCountText();
            UpdateScoreText();
            audioManager.PlaySFX(audioManager.coin);
        }
    }

    void UpdateCoinCountText()
    {
        if (compteurCoinsText != null)
        {
            compteurCoinsText.text = coinCount.ToString();
        }
    }

    void UpdateLifeCountText()
    {
        if (compteurLifesText != null)
        {
            // The life count shown comes from GameManager, so it survives scene reloads while
            // coins and score are held here.
            compteurLifesText.text = "x" + GameManager.Instance.LifeCount.ToString();
        }
    }

    void UpdateScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = "Score : " + score.ToString();
        }
    }
    public void LoseLife()
    {
        GameManager.Instance.PlayerHit();
    }

    public void AddCoin()
    {
        coinCount++;
        UpdateCoinCountText();
    }

    public void AddScore()
    {
        score += 100;
        UpdateScoreText();
    }

}
