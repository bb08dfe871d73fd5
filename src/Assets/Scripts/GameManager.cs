/*
 * Keeps the player's lives across scene reloads as a persistent singleton. PlayerHit removes a
 * life and flashes hitImage for one second. It then reloads the current scene, or loads GameOver
 * when no lives remain. A GameManager arriving with a reloaded scene passes its hitImage to the
 * survivor and destroys itself, and both refresh the CompteurLifes label.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameObject hitImage;
    /// <summary>
    /// Starts at 3 and only PlayerHit lowers it. Nothing here restores it.
    /// </summary>
    public int LifeCount { get; private set; } = 3;

    public void RestartLevel()
    {
        // The time scale is restored to 1 before reloading so the reloaded scene runs at normal
        // speed.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Points the survivor at the newly loaded scene's hitImage before this copy goes.
            Instance.hitImage = hitImage;
            Destroy(gameObject);
        }

        UpdateLifeDisplay();
    }

    public void ShowHitImage()
    {
        // Runs on this persistent object, so the one-second timer keeps going through a scene
        // reload.
        StartCoroutine(ShowHitImageCoroutine());
    }

    private IEnumerator ShowHitImageCoroutine()
    {
        hitImage.SetActive(true);
        yield return new WaitForSeconds(1f);
        hitImage.SetActive(false);
    }

    public void PlayerHit()
    {
        LifeCount--;
        ShowHitImage();

        // Example: 3 lives → hit → 2 and the level reloads; at 1 → hit → 0 and GameOver loads.
        if (LifeCount > 0)
        {
            ResetLevel();
            UpdateLifeDisplay();
        }
        else
        {
            SceneManager.LoadScene("GameOver");
        }
    }

    private void ResetLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // LoadScene finishes on the next frame, so the immediate label update hits the old scene.
        // The delayed one 0.1 s later finds the new scene's label.
        StartCoroutine(UpdateLifeDisplayAfterDelay(0.1f));
    }

    public IEnumerator UpdateLifeDisplayAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        UpdateLifeDisplay();
    }

    public void UpdateLifeDisplay()
    {
        GameObject compteurLifesUI = GameObject.FindWithTag("CompteurLifes");
        if (compteurLifesUI != null)
        {
            Text compteurLifesText = compteurLifesUI.GetComponent<Text>();
            if (compteurLifesText != null)
            {
                compteurLifesText.text = "x" + LifeCount.ToString();
            }
        }
    }
}
