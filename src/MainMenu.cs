/*
 * Drives the main menu scene. Start sets up ads, keeps one sound controller, hides every popup and
 * fills the labels from PlayerPrefs. Five flags make the popups mutually exclusive: each click
 * handler opens its popup only when all five are false and disables the button panel's colliders,
 * and CloseButtonClick clears them all. The level handlers set the static curLevel and load the
 * game scene, where BasketBallShootout reads curLevel and curruntMode. The ball and day/night
 * handlers save their choices in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    bool
        isHowToPlay;
    bool
        isHighScore;
    bool
        isProfile;
    bool
        isPlayGame;
    bool
        isSettings;

    /// <summary>
    /// Leaderboard name used for HighScoreManager keys; the game scene saves scores under the same
    /// name.
    /// </summary>
    public static string
        leaderBoardName = "BasketballShootOut";

    /// <summary>
    /// Read by the game scene to size and grade the round; empty until a level is picked.
    /// </summary>
    public static string
        curLevel = string.Empty;

    GameObject[]
        soundObjects;

    public GameObject
        HowToPlay_PopUp;
    public GameObject
        HighScore_PopUp;
    public GameObject
        Profile_PopUp;
    public GameObject
        PlayGame_PopUp;
    public GameObject
        Buttons_Panel;
    public GameObject
        Settings_PopUp;
    public UILabel
        playerName;
    public UILabel
        playerScore;
    public UILabel
        playerName_Profile;

    public UILabel
        player_gold;
    public UILabel
        player_silver;
    public UILabel
        player_bronze;
    public UIImageButton
        level2_BC;
    public UIImageButton
        level3_BC;

    public Texture2D[]
        settings_Balls;
    public GameObject
        Settings_BallObject;
    /// <summary>
    /// Index into settings_Balls, saved as CurBall.
    /// </summary>
    public static int
        curruntBall;
    /// <summary>
    /// 0 means day and 1 night. It is saved as CurMode and drives the game scene's skybox and
    /// light.
    /// </summary>
    public static int
        curruntMode;

    public UISprite
        DayMode;
    public UISprite
        NightMode;

    public AudioClip audioTap;
    public float volume = 1.0f;
    public float pitch = 1.0f;

    void Start()
    {
        // Sets up the ad SDKs and shows an interstitial as soon as the menu starts.
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
        AppLovin.ShowInterstitial();
        AdmobAd.Instance().LoadInterstitialAd();
        soundObjects = GameObject.FindGameObjectsWithTag("soundcontroller");
        // Starts at 1, so the first object found stays and any extra objects tagged
        // soundcontroller are destroyed.
        for (int i = 1; i < soundObjects.Length; i++)
        {
            Destroy(soundObjects[i]);
        }
        isHowToPlay =
        isHighScore =
        isProfile =
        isPlayGame =
        isSettings = false;

        HowToPlay_PopUp.SetActiveRecursively(false);
        HighScore_PopUp.SetActiveRecursively(false);
        Profile_PopUp.SetActiveRecursively(false);
        PlayGame_PopUp.SetActiveRecursively(false);
        Settings_PopUp.SetActiveRecursively(false);

        // Shows defaults when no name or medal counts have been stored yet.
        playerName_Profile.text = PlayerPrefs.GetString("playername", "Jhon Smith");
        player_bronze.text = "# " + PlayerPrefs.GetInt("bronze", 0).ToString();
        player_silver.text = "# " + PlayerPrefs.GetInt("silver", 0).ToString();
        player_gold.text = "# " + PlayerPrefs.GetInt("gold", 0).ToString();

        curruntBall = PlayerPrefs.GetInt("CurBall", 0);
        // CurBall defaults to 0, so settings_Balls needs at least one texture.
        Settings_BallObject.renderer.material.mainTexture = settings_Balls[curruntBall];

        curruntMode = PlayerPrefs.GetInt("CurMode", 0);
        if (curruntMode == 0)
        {
            DayMode.spriteName = "day-active";
            NightMode.spriteName = "night";
        }
        else
        {
            NightMode.spriteName = "night-active";
            DayMode.spriteName = "day";
        }

        StartCoroutine("AnimationSoundPlay");
        
    }

    void Update()
    {
        // The how-to-play popup closes on any left click or tap, not only its close button.
        if (isHowToPlay && Input.GetMouseButtonDown(0))
        {
            CloseButtonClick();
        }
    }

    public IEnumerator AnimationSoundPlay()
    {

       // After 2.1 seconds, plays this object's AudioSource, but only if the sound pref is
       // nonzero. An unset pref reads as 0.
       yield return new WaitForSeconds(2.1f);
       if (PlayerPrefs.GetInt("sound") != 0)
       {
          audio.Play();
       }

    }



    void DisableButtons()
    {
        // With the colliders under Buttons_Panel off, the menu buttons take no clicks while a
        // popup is open.
        BoxCollider[] boxColliders = Buttons_Panel.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in boxColliders)
        {
            item.enabled = false;
        }
    }
    void EnableButtons()
    {
        BoxCollider[] boxColliders = Buttons_Panel.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in boxColliders)
        {
            item.enabled = true;
        }
    }

    void HowToPlayClick()
    {
        if (!isHowToPlay && !isHighScore && !isProfile && !isPlayGame && !isSettings)
        {
            isHowToPlay = true;

            // Set back to -1 by CloseButtonClick.
            Camera.mainCamera.depth = 1;

            HighScore_PopUp.SetActiveRecursively(false);
            Profile_PopUp.SetActiveRecursively(false);
            PlayGame_PopUp.SetActiveRecursively(false);
            HowToPlay_PopUp.SetActiveRecursively(true);
            Settings_PopUp.SetActiveRecursively(false);

            DisableButtons();
        }
    }
    void HighScoreClick()
    {
        if (!isHowToPlay && !isHighScore && !isProfile && !isPlayGame && !isSettings)
        {
            isHighScore = true;

            HowToPlay_PopUp.SetActiveRecursively(false);
            Settings_PopUp.SetActiveRecursively(false);
            Profile_PopUp.SetActiveRecursively(false);
            PlayGame_PopUp.SetActiveRecursively(false);
            HighScore_PopUp.SetActiveRecursively(true);

            DisableButtons();

            string[] st = { string.Empty, string.Empty };
            // displayHighScore returns two columns, names then scores, which go to separate
            // labels.
            if (HighScoreManager.displayHighScore(leaderBoardName) != null)
            {
                st = HighScoreManager.displayHighScore(leaderBoardName);
            }
            playerName.text = st[0];
            playerScore.text = st[1];
        }
    }
    void ProfileClick()
    {
        if (!isHowToPlay && !isHighScore && !isProfile && !isPlayGame && !isSettings)
        {
            isProfile = true;

            // Re-read on each open from the medal counts that the game scene increments.
            player_bronze.text = "# " + PlayerPrefs.GetInt("bronze", 0).ToString();
            player_silver.text = "# " + PlayerPrefs.GetInt("silver", 0).ToString();
            player_gold.text = "# " + PlayerPrefs.GetInt("gold", 0).ToString();

            HowToPlay_PopUp.SetActiveRecursively(false);
            HighScore_PopUp.SetActiveRecursively(false);
            PlayGame_PopUp.SetActiveRecursively(false);
            Profile_PopUp.SetActiveRecursively(true);
            Settings_PopUp.SetActiveRecursively(false);

            DisableButtons();
        }
    }
    void PlayGameClick()
    {
        if (!isHowToPlay && !isHighScore && !isProfile && !isPlayGame && !isSettings)
        {
            isPlayGame = true;

            HowToPlay_PopUp.SetActiveRecursively(false);
            HighScore_PopUp.SetActiveRecursively(false);
            Profile_PopUp.SetActiveRecursively(false);
            Settings_PopUp.SetActiveRecursively(false);

            DisableButtons();

            // The game scene sets level2 and level3 to 1 when Level 1 and Level 2 are cleared. A
            // value of 0 shows the lock sprite for every button state.
            if (PlayerPrefs.GetInt("level2", 0) == 0)
                level2_BC.normalSprite = "level2lock";
            if (PlayerPrefs.GetInt("level3", 0) == 0)
                level3_BC.normalSprite = "level3lock";

            PlayGame_PopUp.SetActiveRecursively(true);

            if (PlayerPrefs.GetInt("level2", 0) == 0)
            {
                level2_BC.normalSprite = "level2lock";
                level2_BC.hoverSprite = "level2lock";
                level2_BC.pressedSprite = "level2lock";
                      
            }
            else
            {
                level2_BC.normalSprite = "level2";
                level2_BC.hoverSprite = "level2active";
                level2_BC.pressedSprite = "level2active";
            }

            if (PlayerPrefs.GetInt("level3", 0) == 0)
            {
                level3_BC.normalSprite = "level3lock";
                level3_BC.hoverSprite = "level3lock";
                level3_BC.pressedSprite = "level3lock";
            }
            else
            {
                level3_BC.normalSprite = "level3";
                level3_BC.hoverSprite = "level3active";
                level3_BC.pressedSprite = "level3active";
            }
        }
    }
    void SettingsClick()
    {
        if (!isHowToPlay && !isHighScore && !isProfile && !isPlayGame && !isSettings)
        {
            if (curruntMode == 0)
            {
                DayMode.spriteName = "day-active";
                NightMode.spriteName = "night";
            }
            else
            {
                NightMode.spriteName = "night-active";
                DayMode.spriteName = "day";
            }

            isSettings = true;

            HowToPlay_PopUp.SetActiveRecursively(false);
            HighScore_PopUp.SetActiveRecursively(false);
            Profile_PopUp.SetActiveRecursively(false);
            PlayGame_PopUp.SetActiveRecursively(false);
            DisableButtons();

            Settings_PopUp.SetActiveRecursively(true);
            // These are static calls that rely on objectThis, so both sound toggles must have run
            // Start before this point.
            sound_on.onEnableAgain();
            sound_off.onEnableAgain();
        }
    }

    void CloseButtonClick()
    {
        HowToPlay_PopUp.SetActiveRecursively(false);
        HighScore_PopUp.SetActiveRecursively(false);
        Profile_PopUp.SetActiveRecursively(false);
        PlayGame_PopUp.SetActiveRecursively(false);
        Settings_PopUp.SetActiveRecursively(false);

        // Clearing every flag lets any menu button open a popup again.
        isHowToPlay = isHighScore = isProfile = isPlayGame = isSettings = false;

        Camera.mainCamera.depth = -1;

        EnableButtons();
    }

    void OnSubmitProfileName()
    {
        // An empty label keeps the stored name. Otherwise every underscore is removed and the
        // result is saved as playername, which the game scene submits with high scores.
        if (playerName_Profile.text != string.Empty)
        {
            playerName_Profile.text = playerName_Profile.text.Replace("_", string.Empty);
            PlayerPrefs.SetString("playername", playerName_Profile.text);
        }
    }

    void Level1Click()
    {
        curLevel = "Level1";
        Application.LoadLevel("GamePlay");
    }
    void Level2Click()
    {
        // Only a stored value of exactly 1 unlocks the level; otherwise the click does nothing.
        if (PlayerPrefs.GetInt("level2", 0) == 1)
        {
            curLevel = "Level2";
            if (PlayerPrefs.GetInt("sound") != 0)
            {
                NGUITools.PlaySound(audioTap, volume, pitch);
            }
            Application.LoadLevel("GamePlay");
        }
    }
    void Level3Click()
    {
        if (PlayerPrefs.GetInt("level3", 0) == 1)
        {
            curLevel = "Level3";
            if (PlayerPrefs.GetInt("sound") != 0)
            {
                NGUITools.PlaySound(audioTap, volume, pitch);
            }
            Application.LoadLevel("GamePlay");
        }
    }


    void NextBallClick()
    {
        curruntBall++;
        // Wraps around: with three balls, Next from index 2 goes to 0, and Prev from 0 goes to 2.
        if (curruntBall >= settings_Balls.Length)
            curruntBall = 0;

        Settings_BallObject.renderer.material.mainTexture = settings_Balls[curruntBall];
        PlayerPrefs.SetInt("CurBall", curruntBall);
    }
    void PrevBallClick()
    {
        curruntBall--;
        if (curruntBall < 0)
            curruntBall = settings_Balls.Length - 1;

        Settings_BallObject.renderer.material.mainTexture = settings_Balls[curruntBall];
        PlayerPrefs.SetInt("CurBall", curruntBall);
    }


    void DayClick()
    {
        curruntMode = 0;
        // Saved at once, so the game scene and later menu visits read the same mode.
        PlayerPrefs.SetInt("CurMode", curruntMode);

        DayMode.spriteName = "day-active";
        NightMode.spriteName = "night";
    }
    void NightClick()
    {
        curruntMode = 1;
        PlayerPrefs.SetInt("CurMode", curruntMode);

        DayMode.spriteName = "day";
        NightMode.spriteName = "night-active";
    }
    void OnGUI()
    {
    }
}
