/*
 * Holds the run's shared state in static fields that the player and orb scripts read and write,
 * and mirrors score and charges into HUD texts every frame. Start resets all of it, since statics
 * survive reloading the scene.
 */
using TMPro;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static bool gameOver; 
    public GameObject gameOverPanel;
    public GameObject gameHUD;
    
    public static int score;
    [SerializeField]
    private TMP_Text scoreText;
    [SerializeField]
    private TMP_Text blueScore;
    [SerializeField]
    private TMP_Text redScore;
    [SerializeField]
    private TMP_Text greenScore;
    
    public static int bluePoints;
    public static int redPoints;
    public static int greenPoints;

    public static bool red;
    public static bool green;
    public static bool blue;
    public static bool multiplier;
    
    void Start()
    {
        gameOver = false;        
        // timeScale is global, so a run started after a game over or pause would otherwise stay
        // frozen.
        Time.timeScale = 1;
        score = 0;        
        bluePoints = 0;
        redPoints = 0;
        greenPoints = 0;
        red = false;
        green = false;
        blue = false;
        multiplier = false;
    }
    private void Update()
    {
        if (gameOver)
        {
            // This is reapplied every frame while gameOver is set; only Start clears that flag
            // here.
            Time.timeScale = 0;
            gameOverPanel.SetActive(true);
            gameHUD.SetActive(false);
        }

        scoreText.SetText("Score:" + score.ToString());
        blueScore.SetText("Blue:" + bluePoints.ToString());
        redScore.SetText("Red:" + redPoints.ToString());
        greenScore.SetText("Green:" + greenPoints.ToString());

    }
}
