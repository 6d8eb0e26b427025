// The host's part, which the engine, the scene files and the player do in the game: builds the objects
// of the scenes "MainMenu" and "GamePlay" in code, runs the engine stand-in's frames and feeds the
// player's input from typed commands, one a line (see the README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Before reading any command, Start loads the main menu and runs its first frames, so the first
// command already finds the menu's objects.
Host.Start();
// Reads one command a line until the input ends, when ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null;)
    Host.Run(line);

public static class Host
{
    /// The time of one frame, in seconds.
    public const float Step = 0.1f;
    /// <summary>
    /// Set by each scene builder and cleared by Frame, which then runs one extra engine frame so
    /// that the new scene's scripts start.
    /// </summary>
    static bool loaded;

    public static void Start()
    {
        // Reset empties the scene, coroutines and PlayerPrefs and sets time and the screen back,
        // so calling Start again begins a fresh game.
        Engine.Reset();
        Engine.scenes["MainMenu"] = MainMenuScene;
        Engine.scenes["GamePlay"] = GamePlayScene;
        // LoadLevel only records the name; the Frame below builds the scene at the end of its
        // engine frame and then runs the scene's first frame.
        Application.LoadLevel("MainMenu");
        Frame();
    }

    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        Console.WriteLine("> " + line);
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parsed with the invariant culture, so "0.1" reads as a tenth whatever the machine's
        // locale.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "send": // what an NGUI button does when clicked
                // Calls the method on every script of the first active object with that name, then
                // runs a frame; an inactive or unknown name sends nothing, though the frame still
                // runs.
                Find(words[1])?.SendMessage(words[2]);
                Frame();
                break;
            case "text": // typing into an input field
                var label = Find(words[1])?.GetComponent<UILabel>();
                if (label != null)
                    label.text = line.Split(' ', 3).ElementAtOrDefault(2) ?? "";
                break;
            case "click":
                // A click is a swipe that begins and ends at the same point.
                Swipe(Number(1), Number(2), Number(1), Number(2));
                break;
            case "swipe":
                Swipe(Number(1), Number(2), Number(3), Number(4));
                break;
            case "hit":
                Hit(words[1]);
                Frame();
                break;
            case "wait":
                // Runs the duration divided by the step, rounded: "wait 0.7" runs 7 frames and
                // "wait 1.1" runs 11. A frame that loads a scene counts once but runs twice.
                for (var i = 0; i < Math.Round(Number(1) / Step); i++)
                    Frame();
                break;
            case "show":
                Show();
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.values)
                    Console.WriteLine($"  {pref.Key} = {pref.Value}");
                break;
            default:
                Console.WriteLine("  the commands are send, text, click, swipe, hit, wait, show and prefs");
                break;
        }
    }

    /// One frame; after one that loads a scene, the new scene's first frame too, as the player sees it.
    static void Frame()
    {
        Engine.Frame(Step);
        // After "send MainMenu Level3Click" loads GamePlay, this second engine frame runs the new
        // scene's Start and Update, so the level is already set up when the command returns.
        if (loaded)
        {
            loaded = false;
            Engine.Frame(Step);
        }
    }

    static GameObject Find(string name)
    {
        // Only active objects are found, so a child of a hidden popup cannot take a command.
        var found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("  no active object " + name);
        return found;
    }

    static void Swipe(float fromX, float fromY, float toX, float toY)
    {
        // The press is visible to scripts during the first frame only, because Input.EndFrame
        // clears it. The release, at the end point, is visible during the second frame. Afterwards
        // mousePosition stays at the end point.
        Input.SetButton(true, new Vector3(fromX, fromY, 0));
        Frame();
        Input.SetButton(false, new Vector3(toX, toY, 0));
        Frame();
    }

    /// <summary>
    /// The prefab is kept out of the scene and is never returned. Clones are added in the order
    /// they are made, so the last one is the newest ball; Last throws if no ball is in the scene.
    /// </summary>
    public static GameObject NewestBall() => Engine.scene.Last(o => o.GetComponent<BallScript>() != null);

    /// The physics engine's report that the newest ball touched the object with this tag.
    static void Hit(string tag)
    {
        var ball = NewestBall();
        // Takes the first active object with the tag. The score trigger reaches the ball as a
        // trigger, with its Collider; every other tag arrives as a collision naming the hit
        // object.
        var target = GameObject.FindGameObjectsWithTag(tag).First();
        if (tag == "ScoreTrigger")
            ball.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        else
            ball.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
    }

    static void Show()
    {
        Console.WriteLine($"  scene {Application.loadedLevelName}, timeScale {Time.timeScale}, skybox {RenderSettings.skybox?.name ?? "none"}");
        // Lists only active objects, each with its tag unless it is "Untagged", and the ToString
        // of each component, the Transform's position among them.
        foreach (var shown in Engine.scene.Where(o => o.active))
            Console.WriteLine($"  {shown.name}{(shown.tag == "Untagged" ? "" : $" [{shown.tag}]")}: {string.Join("; ", shown.GetComponents<Component>())}");
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        // The object joins the scene as it is made, so build order is scene order, and that order
        // decides whose Start and Update run first.
        var made = new GameObject(name) { tag = tag };
        // A null parent makes a root object. Setting the parent links the child into the transform
        // tree that SetActiveRecursively and GetComponentsInChildren walk.
        made.transform.parent = parent?.transform;
        return made;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() =>
        Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Each call makes new textures with the same names, so the menu and the ball hold different
    /// objects; the tests compare only their names.
    /// </summary>
    static Texture2D[] BallTextures() => new[] { "ball0", "ball1", "ball2" }.Select(n => new Texture2D { name = n }).ToArray();

    static void MainMenuScene()
    {
        loaded = true;
        // Camera.main finds this camera by its tag, and NGUITools.PlaySound plays its sounds
        // through an AudioSource added here.
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>().depth = -1;
        var ads = Make("AdsObject", null, "soundcontroller");
        ads.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        ads.AddComponent<MyCurAdNetworks>();

        // The settings popup and its buttons come before "MainMenu", so that their Start runs first.
        var settings = Make("Settings_PopUp");
        var soundOn = Make<sound_on>("sound_on", settings);
        var soundOff = Make<sound_off>("sound_off", settings);
        // Each sound button holds the other's object, so either one can hide itself and show its
        // partner.
        soundOn.sound_off = soundOff.gameObject;
        soundOff.sound_on = soundOn.gameObject;
        var dayMode = Make<UISprite>("DayMode", settings);
        var nightMode = Make<UISprite>("NightMode", settings);
        var ballObject = Make<Renderer>("Settings_BallObject", settings).gameObject;
        var viewport = Make<Camera>("BallPreviewCamera", settings).gameObject.AddComponent<UIViewport>();
        (viewport.topLeft = Make("TopLeft", settings).transform).position = new Vector3(100, 700, 0);
        (viewport.bottomRight = Make("BottomRight", settings).transform).position = new Vector3(500, 300, 0);

        var howToPlay = Make("HowToPlay_PopUp");
        var highScore = Make("HighScore_PopUp");
        var playerName = Make<UILabel>("playerName", highScore);
        var playerScore = Make<UILabel>("playerScore", highScore);
        var profile = Make("Profile_PopUp");
        var playGame = Make("PlayGame_PopUp");
        var buttons = Make("Buttons_Panel");
        foreach (var button in new[] { "HowToPlay", "HighScore", "Profile", "PlayGame", "Settings" })
            Make<BoxCollider>(button + "Button", buttons);
        Make<UITiledSprite>("Background").spriteName = "background";

        var menuObject = Make("MainMenu");
        menuObject.AddComponent<AudioSource>().clip = new AudioClip { name = "intro" };
        var menu = menuObject.AddComponent<MainMenu>();
        menu.HowToPlay_PopUp = howToPlay;
        menu.HighScore_PopUp = highScore;
        menu.Profile_PopUp = profile;
        menu.PlayGame_PopUp = playGame;
        menu.Buttons_Panel = buttons;
        menu.Settings_PopUp = settings;
        menu.playerName = playerName;
        menu.playerScore = playerScore;
        menu.playerName_Profile = Make<UILabel>("playerName_Profile", profile);
        menu.player_gold = Make<UILabel>("player_gold", profile);
        menu.player_silver = Make<UILabel>("player_silver", profile);
        menu.player_bronze = Make<UILabel>("player_bronze", profile);
        menu.level2_BC = Make<UIImageButton>("level2_BC", playGame);
        menu.level3_BC = Make<UIImageButton>("level3_BC", playGame);
        menu.settings_Balls = BallTextures();
        menu.Settings_BallObject = ballObject;
        menu.DayMode = dayMode;
        menu.NightMode = nightMode;
        menu.audioTap = new AudioClip { name = "audioTap" };
    }

    static void GamePlayScene()
    {
        loaded = true;
        // Index 0 is the close spot and the default; the tests set BasketBallShootout.curPosition
        // to 1 or 2 to shoot from the left or right.
        var places = new[] { new Vector3(0, 1, 4), new Vector3(-4, 1, 6), new Vector3(4, 1, 6) }; // close, left, right
        var positions = new GameObject[3];
        var cameras = new GameObject[3];
        for (var i = 0; i < 3; i++)
        {
            positions[i] = Make($"StartPosition0{i + 1}");
            positions[i].transform.position = places[i];
            cameras[i] = Make<Camera>($"StartCamera0{i + 1}").gameObject;
            // Only the close spot's camera starts active.
            cameras[i].active = i == 0;
        }

        // The game script sits on StartPosition01, so the pause and end-popup buttons are sent to
        // that object.
        var game = positions[0].AddComponent<BasketBallShootout>();
        game.startPositions = positions;
        game.startCamera = cameras;
        game.pausePopUp = Make("pausePopUp");
        game.gameOverPopUp = Make("gameOverPopUp");
        var levelClear = game.levelClearPopUp = Make("levelClearPopUp");
        game.levelClearScore = Make<UILabel>("levelClearScore", levelClear);
        game.levelClearHighScore = Make<UILabel>("levelClearHighScore", levelClear);
        game.levelClearMedal = Make<UISprite>("levelClearMedal", levelClear);
        game.curLevelNo = Make<UILabel>("curLevelNo");
        game.curBallNo = Make<UILabel>("curBallNo");
        game.totalBallLevel = Make<UILabel>("totalBallLevel");
        game.curScoreText = Make<UILabel>("curScoreText");
        game.DayMode = new Material { name = "DayMode" };
        game.NightMode = new Material { name = "NightMode" };
        game.directionLight = Make("directionLight");
        foreach (var part in new[] { "ScoreTrigger", "HoopBody", "Base" })
            Make(part, null, part).AddComponent<BoxCollider>();

        // Created outside the scene, so its scripts never run. Instantiate copies its components
        // onto each new ball, and those clones are what NewestBall finds.
        var ball = new GameObject("Ball", inScene: false); // the prefab
        ball.transform.position = places[0];
        var ballScript = ball.AddComponent<BallScript>();
        ballScript.Ball = ball;
        ballScript.settings_Balls = BallTextures();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Renderer>();
        ball.AddComponent<AudioSource>().clip = new AudioClip { name = "bounce" };
        game.Ball = ball;
    }
}
