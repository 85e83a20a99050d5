/*
 * Handles the match UI beside GameManager on the same object. Awake shows the start screen and
 * splash and hides the countdown and game-over screen. StartGame starts the match in GameManager
 * and runs a 3-2-1-GO countdown that lasts the same 4 seconds as GameManager's wait. GameOver
 * shows the winner's name. Escape or ReloadLevel restarts the current scene at any time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuManager : MonoBehaviour 
{
    private GameManager gm;
    public GameObject startGameUI;
    public GameObject preGameSplashScreen;
    public GameObject countdownImage;
    public GameObject gameOverScreen;
    public Text countdownText;
    public Text gameOverText;

    void Awake () 
    {
        // GameManager must sit on the same GameObject.
        gm = gameObject.GetComponent<GameManager>();

        countdownText.gameObject.SetActive(false);
        countdownImage.SetActive(false);
        gameOverScreen.SetActive(false);

        startGameUI.SetActive(true);
        preGameSplashScreen.SetActive(true);
    }

    void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Reloading the scene resets all match state, including running coroutines.
            Application.LoadLevel(Application.loadedLevel);
        }
        
    }

    public void StartGame() 
    {
        gm.CommenceGame();
        startGameUI.SetActive(false);
        preGameSplashScreen.SetActive(false);
        StartCoroutine(GameCountdownUI());
    }

    IEnumerator GameCountdownUI() 
    {
        countdownText.gameObject.SetActive(true);
        countdownImage.gameObject.SetActive(true);
        int time = 3;
        // Shows 3..., 2..., 1... one second apart, then GO! for one more second before the text is
        // hidden and cleared.
        while (time > 0) 
        {
            countdownText.text = time+"...";
            yield return new WaitForSeconds(1f);
            time--;
        }
        countdownText.text = "GO!";
        yield return new WaitForSeconds(1f);
        countdownImage.gameObject.SetActive(false);
        countdownText.gameObject.SetActive(false);
        countdownText.text = string.Empty;
    }

    public void GameOver(CharacterControl winningPlayer) 
    {
        gameOverScreen.SetActive(true);
        // thisName is the name set by GameManager.SpawnPlayers, for example giving "Player 1
        // wins!!!".
        gameOverText.text = winningPlayer.thisName + " wins!!!";
    }

    public void ReloadLevel() 
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void QuitGame() 
    {
        Application.Quit();
    }
}
