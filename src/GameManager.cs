/*
 * Holds the level's state flags and the in-game menus. Other components set gameCompleted or
 * gameOver and read gamePaused. Update turns each of those flags into a single menu call, guarded
 * by the check flags, and otherwise updates the progress slider. Button handlers pause, resume,
 * restart, return to the menu or advance the level, saving progress in PlayerPrefs and showing an
 * ad unless the "showads" preference is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool gamePaused;
    public bool gameCompleted;
    public bool gameOver;
    public bool checkGameCompleted;
    public bool checkGameOver;
    public GameObject ready;
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject gameCompleteMenu;
    public Slider levelCompletionSlider;
    public Text level;
    public AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        ready.SetActive(true);
        // Starts paused and clears the pause 0.05 seconds later, so the player and enemies stay
        // still for the first few frames, while the ready banner stays up for 1.1 seconds.
        gamePaused = true;
        Invoke("StartingGamePause", 0.05f);
        Invoke("ReadyDisable", 1.1f);
        pauseMenu.SetActive(false);
        gameCompleteMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        checkGameCompleted = false;
        checkGameOver = false;
        levelCompletionSlider.value = 0;
        level.text = "LEVEL - " + PlayerPrefs.GetInt("Level", 1);
        
        if(PlayerPrefs.GetInt("Sound",1) == 1)
        {
            audio.Play();
            audio.mute = false;
        }
        else
        {
            audio.mute = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Read again every frame so a sound setting changed elsewhere takes effect without
        // reloading.
        if(PlayerPrefs.GetInt("Sound",1) == 1)
        {
            audio.mute = false;
        }
        else
        {
            audio.mute = true;
        }

        if (gameCompleted)
        {
            // The check flags make GameCompleted and GameOver run once each, even though
            // gameCompleted or gameOver stays set on later frames.
            if (checkGameCompleted == false)
            {
                GameCompleted();
                checkGameCompleted = true;
            }
        }
        if (gameOver)
        {
            if (checkGameOver == false)
            {
                GameOver();
                checkGameOver = true;
            }
        }
        if ((!gameCompleted) && (!gameOver))
        {
            float playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position.z;
            float finishPosition = GameObject.Find("Points Generation").GetComponent<PointsGeneration>().finishLinePosition;
            // Progress is the player's z over the finish line's position as a percentage; for
            // example z 150 with the finish at 600 gives 25.
            levelCompletionSlider.value = (playerPosition / finishPosition) * 100;
        }
    }

    public void StartingGamePause()
    {
        gamePaused = false;
    }

    public void GamePause()
    {
        gamePaused = true;
        gameCompleted = false;
        gameOver = false;
        pauseMenu.SetActive(true);
        gameCompleteMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
    }

    public void Back()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        gamePaused = false;
        gameCompleted = false;
        gameOver = false;
        pauseMenu.SetActive(false);
    }

    public void ReadyDisable()
    {
        ready.SetActive(false);
    }

    public void GameOver()
    {
        PlayerPrefs.SetInt("Restart", 1);
        gameOverMenu.SetActive(true);
        pauseMenu.SetActive(false);
        gameCompleteMenu.SetActive(false);
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
    }

    public void Restart()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        PlayerPrefs.SetInt("Restart", 1);
        // Reloads scene 1, the scene MenuManager.Play also opens. The Restart preference is set to
        // 1 here and on game over, and to 0 on completion.
        SceneManager.LoadScene(1);
    }

    public void MainMenu()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        PlayerPrefs.SetInt("Restart", 1);
        SceneManager.LoadScene(0);
    }

    public void GameCompleted()
    {
        PlayerPrefs.SetInt("Restart", 0);
        gameOverMenu.SetActive(false);
        pauseMenu.SetActive(false);
        gameCompleteMenu.SetActive(true);
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
    }

    public void NextLevel()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        PlayerPrefs.SetInt("Restart", 0);
        // Every tenth level sets Difficulty to the level divided by 10 before the level number
        // increments, so finishing level 20 sets Difficulty 2 and then Level 21.
        if (PlayerPrefs.GetInt("Level",1) % 10 == 0)
        {
            PlayerPrefs.SetInt("Difficulty", PlayerPrefs.GetInt("Level",1)/10);
        }
        int nextLevel = PlayerPrefs.GetInt("Level", 1);
        nextLevel = nextLevel + 1;
        PlayerPrefs.SetInt("Level", nextLevel);
        SceneManager.LoadScene(1);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
