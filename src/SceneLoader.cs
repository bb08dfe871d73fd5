/*
 * Public methods that load the Game or Start scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public GameObject objectToToggle;
    public void LoadGameScene()
    {
        SceneManager.LoadScene("Game");
    }
   public void QuitGame()
    {
        Application.Quit();
    }
     public void LoadMenu()
    {
        SceneManager.LoadScene("Start");
        // Resets the global time scale so a paused state does not carry into the menu.
        Time.timeScale = 1f; 
    }
}
