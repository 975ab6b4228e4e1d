/*
 * Writes PlayerManager.score into the final-score text every frame, which keeps working while time
 * is frozen, and loads the main menu or quits on request.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    [SerializeField]
    private TMP_Text finalScore;

    private void Update()
    {
        finalScore.SetText("Final Score: " + PlayerManager.score.ToString());
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
