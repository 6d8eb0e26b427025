/*
 * Runs one round of the shootout scene. Start resets the shared static state, spawns the ball,
 * sizes the round from MainMenu.curLevel and picks the skybox and light from MainMenu.curruntMode.
 * Each frame, Update refreshes the ball and score labels. Once levelBall is zero or less, Update
 * grades noBallShoot against the level's threshold: a pass adds a bonus, awards a medal and
 * unlocks the next level, and anything else ends the game. Either way a coroutine saves the score
 * through HighScoreManager, waits two seconds, shows a popup and sets timeScale to zero.
 */
using UnityEngine;
using System.Collections;

public class BasketBallShootout : MonoBehaviour
{
    /// <summary>
    /// Static counter, reset to zero in Start, that Update compares with each level's pass
    /// threshold.
    /// </summary>
    public static int
        noBallShoot;

    public GameObject
        pausePopUp;
    public GameObject
        gameOverPopUp;
    public GameObject
        levelClearPopUp;
    public static bool
        isPause;
    public static bool
        isGameOver;

    public Material
        DayMode;
    public Material
        NightMode;

    public GameObject
        directionLight;

    public static int
        playerScore;
    public GameObject
        Ball;
    public UILabel
        curLevelNo;
    public UILabel
        curBallNo;
    public UILabel
        totalBallLevel;
    public UILabel
        curScoreText;
    int
        totalBallLevelCount;

    /// <summary>
    /// Balls left in the round. If curLevel matches none of the three levels, Start leaves this
    /// static value as it was.
    /// </summary>
    public static int
        levelBall = 0;

    public UILabel
        levelClearScore;
    public UILabel
        levelClearHighScore;

    public UISprite
        levelClearMedal;

    public GameObject[]
        startPositions;
    public GameObject[]
        startCamera;
    public static int
        curPosition;
    public static Vector3
        startBallPosition;

    void Start()
    {
        playerScore = 0;

        Instantiate(Ball);

        isPause = isGameOver = false;
        // timeScale is global and survives scene loads, so it is reset here after a round that
        // ended at zero. The WaitForSeconds delays below need it nonzero.
        Time.timeScale = 1;

        pausePopUp.SetActiveRecursively(false);
        gameOverPopUp.SetActiveRecursively(false);
        levelClearPopUp.SetActiveRecursively(false);

        noBallShoot = 0;

        // These strings must match the ones set by MainMenu's level handlers.
        if (MainMenu.curLevel == "Level1")
        {
            levelBall = 5;
            totalBallLevelCount = 5;
            totalBallLevel.text = "5";
            curLevelNo.text = "1";
        }
        else if (MainMenu.curLevel == "Level2")
        {
            levelBall = 10;
            totalBallLevelCount = 10;
            totalBallLevel.text = "10";
            curLevelNo.text = "2";
        }
        else if (MainMenu.curLevel == "Level3")
        {
            levelBall = 15;
            totalBallLevelCount = 15;
            totalBallLevel.text = "15";
            curLevelNo.text = "3";
        }

        // A curruntMode of 0 means day. Any other value gives the night skybox with the
        // directional light off.
        if (MainMenu.curruntMode == 0)
        {
            RenderSettings.skybox = DayMode;
            directionLight.active = true;
        }
        else
        {
            RenderSettings.skybox = NightMode;
            directionLight.active = false;
        }
    }

    void Update()
    {
        if (levelBall > 0)
        {
            // Shows the number of the ball in play. With 10 balls and levelBall at 7, this is 10 -
            // 7 + 1 = 4.
            curBallNo.text = (totalBallLevelCount - levelBall + 1).ToString();
        }

        curScoreText.text = playerScore.ToString();

        // isGameOver keeps this branch from firing again. Each coroutine sets it before its first
        // yield, and StartCoroutine runs up to that yield at once.
        if (levelBall <= 0 && !isGameOver && !isPause)
        {
            if (MainMenu.curLevel == "Level1")
            {
                // Level 1 passes with at least 4 of 5: 5 adds 50 and 4 adds 40. A pass bumps the
                // stored bronze count and unlocks level2.
                if (noBallShoot >= 4)
                {
                    if (noBallShoot == 5)
                        playerScore += 50;
                    else
                        playerScore += 40;

                    levelClearMedal.spriteName = "medal-bronz";

                    PlayerPrefs.SetInt("level2", 1);
                    PlayerPrefs.SetInt("bronze", PlayerPrefs.GetInt("bronze", 0) + 1);
                    StartCoroutine("levelClearScreen");
                }
                else
                {
                    StartCoroutine("waitToShow");
                }
            }
            else if (MainMenu.curLevel == "Level2")
            {
                // Level 2 passes with at least 8: 10 adds 50, 9 adds 40 and 8 adds 30.
                if (noBallShoot >= 8)
                {
                    if (noBallShoot == 10)
                        playerScore += 50;
                    else if (noBallShoot == 9)
                        playerScore += 40;
                    else
                        playerScore += 30;

                    levelClearMedal.spriteName = "medal-silver";

                    PlayerPrefs.SetInt("level3", 1);
                    PlayerPrefs.SetInt("silver", PlayerPrefs.GetInt("silver", 0) + 1);
                    StartCoroutine("levelClearScreen");
                }
                else
                {
                    StartCoroutine("waitToShow");
                }
            }
            else if (MainMenu.curLevel == "Level3")
            {
                // Level 3 passes with at least 12: 15 adds 100, 14 adds 90, 13 adds 70 and 12 adds
                // 50. It counts a gold medal but sets no unlock key.
                if (noBallShoot >= 12)
                {
                    if (noBallShoot == 15)
                        playerScore += 100;
                    else if (noBallShoot == 14)
                        playerScore += 90;
                    else if (noBallShoot == 13)
                        playerScore += 70;
                    else
                        playerScore += 50;

                    levelClearMedal.spriteName = "medal-gold";

                    PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold", 0) + 1);
                    StartCoroutine("levelClearScreen");
                }
                else
                {
                    StartCoroutine("waitToShow");
                }
            }
        }
    }

    void setNewDirection()
    {
        // Picks one spawn point at random, enables only its camera and copies the matching start
        // position. startPositions needs at least as many entries as startCamera.
        curPosition = Random.Range(0, startCamera.Length);

        for (int i = 0; i < startCamera.Length; i++)
        {
            if (i != curPosition)
            {
                startCamera[i].active = false;
            }
            else
            {
                startCamera[i].active = true;

                startBallPosition = startPositions[i].transform.position;
            }
        }
    }

    IEnumerator waitToShow()
    {
        // A failed round still saves the score, after the two-second delay.
        isGameOver = true;
        yield return new WaitForSeconds(2);
        HighScoreManager.saveHighScore(playerScore, PlayerPrefs.GetString("playername", "jhon smith"), MainMenu.leaderBoardName);
        gameOverPopUp.SetActiveRecursively(true);
        Time.timeScale = 0;
    }

    IEnumerator levelClearScreen()
    {
        isGameOver = true;

        // Saving before the delay means curHighScore below already includes this round.
        HighScoreManager.saveHighScore(playerScore, PlayerPrefs.GetString("playername", "jhon smith"), MainMenu.leaderBoardName);
        yield return new WaitForSeconds(2);
        levelClearPopUp.SetActiveRecursively(true);
        levelClearScore.text = playerScore.ToString();
        levelClearHighScore.text = HighScoreManager.curHighScore(MainMenu.leaderBoardName);
        Time.timeScale = 0;
    }

    void PauseClick()
    {
        isPause = true;
        pausePopUp.SetActiveRecursively(true);
        // isPause also keeps Update from ending the round while this popup is open.
        Time.timeScale = 0;
    }
    void PauseResumeClick()
    {
        Time.timeScale = 1;
        isPause = false;
        pausePopUp.SetActiveRecursively(false);
    }
    void PauseMainMenuClick()
    {
        Time.timeScale = 1;
        // Each scene button restores timeScale to 1 first, because a zero value would carry into
        // the loaded scene.
        Application.LoadLevel("MainMenu");
    }

    void GameOverRestart()
    {
        Time.timeScale = 1;
        Application.LoadLevel("GamePlay");
    }
    void GameOverMainMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    void LevelClearRestart()
    {
        Time.timeScale = 1;
        Application.LoadLevel("GamePlay");
    }
    void LevelClearMainMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    void LevelClearNextLevel()
    {
        // Any level other than Level1 goes to Level3, so clearing Level3 replays it.
        if (MainMenu.curLevel == "Level1")
            MainMenu.curLevel = "Level2";
        else
            MainMenu.curLevel = "Level3";

        Application.LoadLevel("GamePlay");
    }
}
