/*
 * Plays the game through Host.Run as a player would, then checks the scene's objects, labels,
 * sprites, the game's static fields and PlayerPrefs. Each test starts from a fresh host at the
 * main menu. Helpers find the newest object of a name, open a level with every level unlocked, and
 * shoot a number of baskets and misses. Waits are counted in 0.1-second frames, so the timings
 * asserted here, such as the next ball 1.1 s after a basket, are exact frame counts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Plays the game through the example host as a player would, then reads the objects and PlayerPrefs.
public class GameTests
{
    /// Each test is a new start of the game: a new process's statics, empty PlayerPrefs, the main menu.
    public GameTests()
    {
        // Neither field is cleared by Engine.Reset, so both are set back here; otherwise a spot or
        // record limit left by one test would carry into the next.
        BasketBallShootout.curPosition = 0;
        HighScoreManager.setMaxNoOfRecords(5);
        Host.Start();
    }

    static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Host.Run(command);
    }

    static string Output(string command)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Play(command); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Takes the last object with the name, which is the newest after a reload or a clone, and
    /// finds inactive objects too, unlike Shown.
    /// </summary>
    static GameObject Named(string name) => Engine.scene.Last(o => o.name == name);
    /// <summary>
    /// GameObject.Find sees only active objects, so this tells whether a popup is on screen.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    static string Label(string name) => Named(name).GetComponent<UILabel>().text;
    static string Sprite(string name) => Named(name).GetComponent<UISprite>().spriteName;
    static GameObject Ball() => Host.NewestBall();

    static void AssertButtonsEnabled(bool enabled) =>
        Assert.All(Named("Buttons_Panel").GetComponentsInChildren<BoxCollider>(), c => Assert.Equal(enabled, c.enabled));

    static void StartLevel(string level)
    {
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("level3", 1);
        // With both levels unlocked, the level's button loads GamePlay during the send, and the
        // wait adds one more frame in the level.
        Play("send MainMenu PlayGameClick", $"send MainMenu {level}Click", "wait 0.1");
    }

    /// The level's balls: the first ones baskets, the others misses.
    static void Shoot(int baskets, int balls)
    {
        for (var i = 0; i < balls; i++)
            Play(i < baskets ? "hit ScoreTrigger" : "hit Base", i < baskets ? "wait 1.1" : "");
    }

    static void AssertVelocity(float x, float y, float z)
    {
        var velocity = Ball().GetComponent<Rigidbody>().velocity;
        // Each component is compared to three decimal places.
        Assert.Equal(x, velocity.x, 3);
        Assert.Equal(y, velocity.y, 3);
        Assert.Equal(z, velocity.z, 3);
    }

    [Fact]
    public void MainMenuOpensWithTheSavedMedalsBallAndMode()
    {
        // Saved before the menu is loaded again, so its Start reads a silver count of 2, ball 2
        // and night mode.
        PlayerPrefs.SetInt("silver", 2);
        PlayerPrefs.SetInt("CurBall", 2);
        PlayerPrefs.SetInt("CurMode", 1);
        AppLovin.asked.Clear();
        AdmobAd.asked.Clear();
        var menu = Engine.scenes["MainMenu"];
        // With an AdsObject carried over from an earlier scene: the menu keeps the first one only.
        Engine.scenes["MainMenu"] = () => { menu(); new GameObject("AdsObject") { tag = "soundcontroller" }; };
        Application.LoadLevel("MainMenu");
        Play("wait 0.1");

        Assert.All(new[] { "HowToPlay_PopUp", "HighScore_PopUp", "Profile_PopUp", "PlayGame_PopUp", "Settings_PopUp" },
            popup => Assert.False(Shown(popup)));
        Assert.Equal("Jhon Smith", Label("playerName_Profile"));
        Assert.Equal("# 2", Label("player_silver"));
        Assert.Equal("# 0", Label("player_gold"));
        Assert.Equal("ball2", Named("Settings_BallObject").renderer.material.mainTexture.name);
        Assert.Equal("day", Sprite("DayMode"));
        Assert.Equal("night-active", Sprite("NightMode"));
        Assert.Equal(2, AppLovin.asked.Count(a => a == "SDK key YOUR_APPLOVIN_SDK_KEY"));
        Assert.Equal(2, AdmobAd.asked.Count);
        Assert.Single(GameObject.FindGameObjectsWithTag("soundcontroller"));
        Play("wait 3");
        // The sound setting is unset and counts as off, so even 3 s later the intro has not
        // played.
        Assert.Equal(0, Named("MainMenu").GetComponent<AudioSource>().plays); // no intro sound while sound is off
    }

    [Fact]
    public void HowToPlayOpensAndAnyClickClosesIt()
    {
        Play("send MainMenu HowToPlayClick");
        Assert.True(Shown("HowToPlay_PopUp"));
        // An open popup puts the main camera at depth 1 and disables the menu buttons; any click
        // closes How To Play and restores both.
        Assert.Equal(1, Camera.mainCamera.depth);
        AssertButtonsEnabled(false);

        Play("click 10 990");
        Assert.False(Shown("HowToPlay_PopUp"));
        Assert.Equal(-1, Camera.mainCamera.depth);
        AssertButtonsEnabled(true);
    }

    [Fact]
    public void HighScoresShowTheSavedScoresBestFirst()
    {
        Play("send MainMenu HighScoreClick");
        Assert.Equal("", Label("playerName"));
        Assert.Equal("", Label("playerScore"));

        HighScoreManager.saveHighScore(30, "Bo", MainMenu.leaderBoardName);
        HighScoreManager.saveHighScore(50, "Al", MainMenu.leaderBoardName);
        // The scores were saved with the popup open, so it is closed and reopened to refresh its
        // labels.
        Play("send MainMenu CloseButtonClick", "send MainMenu HighScoreClick");
        Assert.Equal("1. Al\n2. Bo\n", Label("playerName"));
        Assert.Equal("50\n30\n", Label("playerScore"));
    }

    [Fact]
    public void ProfileShowsTheMedalsAndSavesATypedName()
    {
        PlayerPrefs.SetInt("gold", 3);
        Play("send MainMenu ProfileClick", "text playerName_Profile Ann_Lee", "send MainMenu OnSubmitProfileName");
        Assert.Equal("# 3", Label("player_gold"));
        // The underscore typed in the name is not kept in the saved name.
        Assert.Equal("AnnLee", PlayerPrefs.GetString("playername"));

        // Submitting empty text keeps the name saved before.
        Play("text playerName_Profile", "send MainMenu OnSubmitProfileName");
        Assert.Equal("AnnLee", PlayerPrefs.GetString("playername"));
    }

    [Fact]
    public void LockedLevelsDoNothingAndAnUnlockedOneLoadsWithTheTapSound()
    {
        Play("send MainMenu PlayGameClick", "send MainMenu Level3Click");
        Assert.Equal("level2lock", Named("level2_BC").GetComponent<UIImageButton>().normalSprite);
        Assert.Equal("level3lock", Named("level3_BC").GetComponent<UIImageButton>().normalSprite);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        PlayerPrefs.SetInt("level3", 1);
        PlayerPrefs.SetInt("sound", 1);
        Play("send MainMenu CloseButtonClick", "send MainMenu PlayGameClick");
        Assert.Equal("level3", Named("level3_BC").GetComponent<UIImageButton>().normalSprite);
        Assert.Contains("plays audioTap", Output("send MainMenu Level3Click"));
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal("Level3", MainMenu.curLevel);
    }

    [Fact]
    public void SettingsCycleTheBallsSaveTheModeAndPlaceThePreview()
    {
        var preview = Named("Settings_BallObject").renderer.material;
        Play("send MainMenu SettingsClick", "send MainMenu PrevBallClick");
        // Previous wraps from ball 0 to ball 2, and next wraps from ball 2 back to ball 0.
        Assert.Equal(2, PlayerPrefs.GetInt("CurBall"));
        Assert.Equal("ball2", preview.mainTexture.name);
        Play("send MainMenu NextBallClick");
        Assert.Equal(0, PlayerPrefs.GetInt("CurBall"));
        Assert.Equal("ball0", preview.mainTexture.name);

        Play("send MainMenu NightClick");
        Assert.Equal(1, PlayerPrefs.GetInt("CurMode"));
        Assert.Equal(("day", "night-active"), (Sprite("DayMode"), Sprite("NightMode")));
        Play("send MainMenu DayClick");
        Assert.Equal(0, PlayerPrefs.GetInt("CurMode"));
        Assert.Equal(("day-active", "night"), (Sprite("DayMode"), Sprite("NightMode")));

        var camera = Named("BallPreviewCamera").GetComponent<Camera>();
        // From the corners: x 100/1000 = 0.1, y 300/1000 = 0.3, width (500 − 100)/1000 = 0.4,
        // height (700 − 300)/1000 = 0.4.
        Assert.Equal(new Rect(0.1f, 0.3f, 0.4f, 0.4f), camera.rect);
        Named("TopLeft").transform.position = new Vector3(0, 1000, 0);
        Play("wait 0.1");
        // With the top-left corner at (0, 1000), the rect is recomputed in the next frame: width
        // 500/1000 = 0.5 and height (1000 − 300)/1000 = 0.7.
        Assert.Equal(new Rect(0, 0.3f, 0.5f, 0.7f), camera.rect);
    }

    [Fact]
    public void CloseShutsTheOpenPopupWhileTheOtherButtonsWait()
    {
        // While Profile is open, the Settings and High Score buttons open nothing.
        Play("send MainMenu ProfileClick", "send MainMenu SettingsClick", "send MainMenu HighScoreClick");
        Assert.True(Shown("Profile_PopUp"));
        Assert.False(Shown("Settings_PopUp"));
        Assert.False(Shown("HighScore_PopUp"));

        Play("send MainMenu CloseButtonClick");
        Assert.False(Shown("Profile_PopUp"));
        AssertButtonsEnabled(true);
        Play("send MainMenu SettingsClick");
        Assert.True(Shown("Settings_PopUp"));
    }

    [Fact]
    public void SoundButtonsSwitchSaveMuteTheMusicAndShowRightOnReopening()
    {
        var music = Named("AdsObject").GetComponent<AudioSource>();
        // With the sound setting unset, the menu mutes the music when it starts.
        Assert.True(music.mute);
        Play("send MainMenu SettingsClick");
        Assert.True(Shown("sound_off"));
        Assert.False(Shown("sound_on"));
        // Switching the sound on saves 1, unmutes the music, and within 3 s the intro plays once.
        Play("send sound_off OnClick", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.False(music.mute);
        Assert.Equal(1, Named("MainMenu").GetComponent<AudioSource>().plays); // the intro sound

        Play("send MainMenu CloseButtonClick", "send MainMenu SettingsClick");
        Assert.True(Shown("sound_on"));
        Assert.False(Shown("sound_off"));
        Play("send sound_on OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.True(music.mute);
        Assert.True(Shown("sound_off"));
        Assert.False(Shown("sound_on"));
    }

    [Theory]
    [InlineData("Level1", 5, "DayClick")]
    [InlineData("Level2", 10, "NightClick")]
    [InlineData("Level3", 15, "DayClick")]
    public void ALevelStartsWithItsBallsModeAndChosenBall(string level, int balls, string mode)
    {
        // Next from the default ball 0 picks ball1, which the level's ball must wear.
        Play("send MainMenu SettingsClick", "send MainMenu NextBallClick", $"send MainMenu {mode}", "send MainMenu CloseButtonClick");
        StartLevel(level);

        Assert.Equal(balls, BasketBallShootout.levelBall);
        // "Level2".Substring(5) gives "2", the number shown on the label.
        Assert.Equal(level.Substring(5), Label("curLevelNo"));
        Assert.Equal(balls.ToString(), Label("totalBallLevel"));
        Assert.Equal("1", Label("curBallNo"));
        var day = mode == "DayClick";
        Assert.Equal(day ? "DayMode" : "NightMode", RenderSettings.skybox.name);
        Assert.Equal(day, Named("directionLight").active);
        Assert.Equal("ball1", Ball().renderer.material.mainTexture.name);
        Assert.False(Ball().GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void OnlyAnUpwardSwipeWhileNotPausedThrowsAndOnlyOnce()
    {
        StartLevel("Level1");
        // A downward swipe, and an upward one while paused, must throw nothing.
        Play("swipe 500 500 500 100", "send StartPosition01 PauseClick", "swipe 500 100 500 500");
        Assert.False(Ball().GetComponent<Rigidbody>().useGravity);
        AssertVelocity(0, 0, 0);

        // The first upward swipe after resuming throws; the second swipe must leave that velocity
        // unchanged.
        Play("send StartPosition01 PauseResumeClick", "swipe 500 100 500 500", "swipe 500 100 600 900");
        Assert.True(Ball().GetComponent<Rigidbody>().useGravity);
        AssertVelocity(0, 12, 7.4f);
    }

    [Theory]
    [InlineData("Level1", 0, 100, 800, 2, 12, 11.84f)] // above 0.2-0.6: forward speed times 2y
    [InlineData("Level2", 1, 0, 300, 5.05f, 13, 4.68f)] // left, below 0.4-0.55
    [InlineData("Level2", 2, 0, 520, -5.05f, 13, 7.8f)] // right, inside
    [InlineData("Level3", 0, 0, 450, 0, 12, 7.4f)] // inside 0.4-0.5
    [InlineData("Level3", 0, 0, 520, 0, 12, 7.696f)] // above
    public void TheThrowFollowsTheLevelsBandAndTheSpot(string level, int spot, int right, int up, float x, float y, float z)
    {
        StartLevel(level);
        // Set after the level has started and before the swipe, so the throw uses this spot.
        BasketBallShootout.curPosition = spot;
        Play($"swipe 500 100 {500 + right} {100 + up}");
        AssertVelocity(x, y, z);
    }

    [Fact]
    public void ABasketCountsOnceAndTheNextBallComesFromANewSpot()
    {
        StartLevel("Level1");
        PlayerPrefs.SetInt("sound", 1);
        var first = Ball();
        // The second trigger hit and the rim hit add nothing; 0.7 s after the basket the same ball
        // is still in play.
        Play("swipe 500 100 500 500", "hit ScoreTrigger", "hit ScoreTrigger", "hit HoopBody", "wait 0.7");
        Assert.Equal(10, BasketBallShootout.playerScore);
        Assert.Equal(1, BasketBallShootout.noBallShoot);
        Assert.Equal(1, first.GetComponent<AudioSource>().plays);
        Assert.Same(first, Ball());

        Play("wait 0.1"); // 1.1 s after the basket
        var second = Ball();
        Assert.NotSame(first, second);
        var spot = BasketBallShootout.curPosition;
        Assert.Equal(Named($"StartPosition0{spot + 1}").transform.position, second.transform.position);
        // Only the camera of the spot the new ball came from is active.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == spot), Enumerable.Range(1, 3).Select(i => Named($"StartCamera0{i}").active));

        // A miss brings the next ball at once, without a score.
        Play("hit Base");
        Assert.Equal(10, BasketBallShootout.playerScore);
        Assert.Equal(1, BasketBallShootout.noBallShoot);
        Assert.Equal(1, second.GetComponent<AudioSource>().plays);
        Assert.NotSame(second, Ball());

        Play("wait 2.8");
        Assert.Contains(first, Engine.scene);
        // The second ball came at the wait before the Base hit; that frame, the hit's frame, 2.8 s
        // and this 0.1 s add up to 3 s.
        Play("wait 0.1"); // 3 s after the next ball came
        Assert.DoesNotContain(first, Engine.scene);
    }

    [Fact]
    public void ALevelEndsInAClearOrAGameOverAndSavesTheScore()
    {
        StartLevel("Level1");
        Shoot(4, 5);
        // After 2 s the result is already saved, but the popup appears only in the next frame,
        // with time stopped.
        Play("wait 2");
        Assert.Equal("medal-bronz", Sprite("levelClearMedal"));
        Assert.Equal(1, PlayerPrefs.GetInt("level2"));
        Assert.Equal(1, PlayerPrefs.GetInt("bronze"));
        Assert.Equal("80", HighScoreManager.curHighScore(MainMenu.leaderBoardName));
        Assert.False(Shown("levelClearPopUp"));
        Play("wait 0.1");
        Assert.True(Shown("levelClearPopUp"));
        Assert.Equal(("80", "80"), (Label("levelClearScore"), Label("levelClearHighScore")));
        Assert.Equal(0, Time.timeScale);

        Play("send StartPosition01 LevelClearRestart");
        // A restart with 3 baskets ends the game, and its 30 joins the board below the earlier 80.
        Shoot(3, 5);
        Play("wait 2");
        Assert.False(Shown("gameOverPopUp"));
        Play("wait 0.1");
        Assert.True(Shown("gameOverPopUp"));
        Assert.Equal("80\n30\n", HighScoreManager.displayHighScore(MainMenu.leaderBoardName)[1]);
        Assert.Equal(0, Time.timeScale);
    }

    [Theory]
    [InlineData("Level1", 5, 50, "medal-bronz")]
    [InlineData("Level2", 10, 50, "medal-silver")]
    [InlineData("Level2", 9, 40, "medal-silver")]
    [InlineData("Level2", 8, 30, "medal-silver")]
    [InlineData("Level2", 7, 0, null)]
    [InlineData("Level3", 15, 100, "medal-gold")]
    [InlineData("Level3", 14, 90, "medal-gold")]
    [InlineData("Level3", 13, 70, "medal-gold")]
    [InlineData("Level3", 12, 50, "medal-gold")]
    [InlineData("Level3", 11, 0, null)]
    public void EachLevelPaysTheBonusOfItsBasketCount(string level, int baskets, int bonus, string medal)
    {
        StartLevel(level);
        Shoot(baskets, BasketBallShootout.levelBall);
        Play("wait 2.1");
        // For example, Level3 with 13 baskets scores 13 × 10 + 70 = 200.
        Assert.Equal(baskets * 10 + bonus, BasketBallShootout.playerScore);
        Assert.Equal(medal, Sprite("levelClearMedal"));
        // A level with no medal ends in the game-over popup.
        Assert.Equal(medal == null, Shown("gameOverPopUp"));
    }

    [Fact]
    public void PauseHoldsTheGameUntilResumeOrMainMenu()
    {
        StartLevel("Level1");
        Play("send StartPosition01 PauseClick");
        Assert.True(Shown("pausePopUp"));
        Assert.True(BasketBallShootout.isPause);
        Play("send StartPosition01 PauseResumeClick");
        Assert.False(Shown("pausePopUp"));
        Assert.False(BasketBallShootout.isPause);

        Play("send StartPosition01 PauseClick", "send StartPosition01 PauseMainMenuClick");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(0, "GameOverRestart", "GamePlay", "Level1")]
    [InlineData(0, "GameOverMainMenu", "MainMenu", "Level1")]
    [InlineData(5, "LevelClearRestart", "GamePlay", "Level1")]
    [InlineData(5, "LevelClearMainMenu", "MainMenu", "Level1")]
    [InlineData(5, "LevelClearNextLevel", "GamePlay", "Level2")]
    public void TheEndPopupsButtonsLeadOn(int baskets, string button, string scene, string level)
    {
        StartLevel("Level1");
        Shoot(baskets, 5);
        // Waiting 2.1 s lets the end popup appear before its button is pressed; leaving it must
        // put time back to 1.
        Play("wait 2.1", $"send StartPosition01 {button}");
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(level, MainMenu.curLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheLeaderboardKeepsTheBestScoresFirstUnderItsName()
    {
        // Keeps only two records, so the lowest of the three scores saved to "Cup", 20, is
        // dropped.
        HighScoreManager.setMaxNoOfRecords(2);
        HighScoreManager.saveHighScore(20, "Al", "Cup");
        // Saved without a name, so its line reads "1. " with nothing after it.
        HighScoreManager.saveHighScore(40, "Cup");
        HighScoreManager.saveHighScore(30, "Bo", "Cup");
        // Under an empty board name, nothing is shown afterwards.
        HighScoreManager.saveHighScore(90, "Zed", "");

        Assert.Equal(new[] { "1. \n2. Bo\n", "40\n30\n" }, HighScoreManager.displayHighScore("Cup"));
        Assert.Equal("40", HighScoreManager.curHighScore("Cup"));
        Assert.Equal(new[] { "", "" }, HighScoreManager.displayHighScore(""));
        Assert.Equal("", HighScoreManager.curHighScore(""));

        HighScoreManager.resetHighScore("Cup");
        Assert.Equal(new[] { "", "" }, HighScoreManager.displayHighScore("Cup"));
        // Resetting "Cup" leaves no key at all, so the empty board name stored nothing either.
        Assert.Empty(PlayerPrefs.values);
    }
}
