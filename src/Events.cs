/*
 * Handles the pause menu and in-game navigation. Escape swaps the background track for the pause
 * track, shows pauseMenu and sets timeScale to 0, and resumeGame undoes each of those steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Events : MonoBehaviour
{
    public GameObject pauseMenu;

    void Update()
    {        
        if (Input.GetKeyDown(KeyCode.Escape))
        {  
            FindObjectOfType<AudioManager>().StopSound("background");
            FindObjectOfType<AudioManager>().PlaySound("pause");
            pauseGame();
        }
    }

    public void ReplayGame()
    {
        // Reloading the level relies on PlayerManager.Start to reset score, charges and timeScale.
        SceneManager.LoadScene("Level");
        print("Replay");
    }

    public void pauseGame()
    {
        pauseMenu.SetActive(true);            
        // Update still runs at timeScale 0, so Escape is still read while paused.
        Time.timeScale = 0f;
    }

    public void resumeGame()
    {
        FindObjectOfType<AudioManager>().StopSound("pause");
        FindObjectOfType<AudioManager>().PlaySound("background");
        pauseMenu.SetActive(false);            
        Time.timeScale = 1f;
    }

    public void MainMenu()
    {
        FindObjectOfType<AudioManager>().StopSound("background");
        SceneManager.LoadScene("MainMenu");
            
    }

    public void QuitGame()
    {
        print("Quit");
        Application.Quit();
    }
}
