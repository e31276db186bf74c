// The start: a console host that does the engine's part. It builds each scene the game loads, with the
// fields that the scene would set, blank placeholder sprites and clips named after their roles, and buttons
// wired to the methods their UI calls; then it loads Home and runs the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.Timeline;
using UnityEngine.UI;

public static class Host
{
    private static readonly List<GameObject> panels = new List<GameObject>();
    private static float aspect;
    private static float stick;
    private static GameObject controller;

    public static void Main(string[] args)
    {
        Start(args);
        string line;

        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Options: --screen WxH (default 1920x1080), --prefs FILE (the PlayerPrefs file; none keeps them for the run).
    /// </summary>
    public static void Start(params string[] args)
    {
        string Option(string name, string value) => Array.IndexOf(args, name) is int i && i >= 0 ? args[i + 1] : value;
        int[] screen = Option("--screen", "1920x1080").Split('x').Select(int.Parse).ToArray();
        aspect = (float)screen[0] / screen[1];
        stick = 0;
        Engine.Reset();
        LayerMask.names = new[] { "Default", Tag.fireFloor, Tag.waterFloor, Tag.bothFloor };
        PlayerPrefs.Open(Option("--prefs", null));
        Engine.builder = Build;
        SceneManager.LoadScene("Home");
        Engine.Settle();
    }

    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";

        switch (words[0])
        {
            case "click":
                Button button = Engine.objects.Where(g => g.name == argument && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    Console.WriteLine("no button " + argument);
                    return;
                }

                button.onClick.Invoke();
                break;
            case "move":
                stick = float.Parse(argument);
                return;
            case "key":
                Input.pressed.Add(Enum.Parse<KeyCode>(argument));
                break;
            case "tap":
                Input.pressed.Add(0);
                break;
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(argument) / Engine.frame); i++)
                {
                    Frame();
                }

                return;
            case "net":
                Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return;
            case "load":
                SceneManager.LoadScene(argument);
                Engine.Settle();
                return;
            case "send":
                int split = argument.LastIndexOf(' ');
                foreach (Component component in Find(argument.Substring(0, split))?.GetComponents<MonoBehaviour>() ?? new MonoBehaviour[0])
                {
                    Engine.Send(component, argument.Substring(split + 1));
                }

                break;
            case "state":
                State();
                return;
            default:
                Console.WriteLine("commands: click NAME, move X, key Escape|Q, tap, wait S, net on|off, load NAME, send OBJECT METHOD, state");
                return;
        }

        Frame();
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    // The on-screen stick gives its value each frame while the controls are shown.
    private static void Frame()
    {
        if (GameManagement.instance)
        {
            GameManagement.instance.Horizontal(controller && controller.activeInHierarchy ? stick : 0);
        }

        Engine.Frame();
    }

    private static void State()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}, camera size {Camera.main?.orthographicSize}");

        foreach (GameObject shown in new[] { Tag.fireBoy, Tag.waterGirl, "FireBoyFlag(Clone)", "WaterGirlFlag(Clone)", "Ghost", "Ghost2", "Torch", "PhysicsTest", "Player", "Camera" }.Select(Find).Where(h => h))
        {
            Animator animator = shown.GetComponentInChildren<Animator>();
            string animation = animator == null ? "-" : animator.enabled ? $"{animator.state ?? "playing"} at speed {animator.speed:F2}" : "stopped";
            Console.WriteLine($"{shown.name} at {shown.transform.position}, {animation}, "
                + $"{shown.GetComponentInChildren<SpriteRenderer>()?.sortingLayerName ?? "-"}, parent {(shown.transform.parent ? shown.transform.parent.name : "none")}");
        }

        Console.WriteLine("shown: " + string.Join(", ", panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
        Console.WriteLine("texts: " + string.Join(", ", Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "").Select(t => $"{t.name} = {t.text}")));
        Console.WriteLine($"saved: unlocked {PlayerPrefs.GetInt(Config.unlockLevel)}, skip count {PlayerPrefs.GetInt(Config.skipCount)}");
    }

    private static void Build(string scene)
    {
        panels.Clear();
        controller = null;
        Transform canvas = Make("Canvas").transform;

        switch (scene)
        {
            case "Home":
                Home(canvas);
                break;
            case "Menu":
                Menu(canvas);
                break;
            case "Level 0":
                Intro();
                break;
            case "Cutscene":
                Cutscene(canvas);
                break;
            case "Physics":
                Physics();
                break;
            default:
                if (scene.StartsWith("Level ") && int.TryParse(scene.Substring("Level ".Length), out int number))
                {
                    Level(number, canvas);
                }
                else
                {
                    Debug.Log("no scene named " + scene);
                }

                break;
        }
    }

    private static void Home(Transform canvas)
    {
        GameObject audio = Make("AudioManagement");
        Set(audio.AddComponent(new AudioManagement()), "musicSource", Make("Music", audio.transform).AddComponent(new AudioSource()), "soundSource", Make("Sound", audio.transform).AddComponent(new AudioSource()));
        Make("DataManagement").AddComponent(new DataManagement());
        Make("SceneNavigation").AddComponent(new SceneNavigation());
        Set(Make("MyAdvertisement").AddComponent(new MyAdvertisement()), "interstitialId", "interstitial", "rewardedId", "rewarded", "retryDelay", 10f);
        Make("GoogleAnalyticsV3").AddComponent(new GoogleAnalyticsV3());
        ClickSFX click = Make("ClickSFX").AddComponent(new ClickSFX());
        AddButton("Play", canvas, () =>
        {
            click.PlaySound(Sound("ClickSFX"));
            SceneNavigation.instance.LoadScene("Menu");
        });
    }

    private static void Menu(Transform canvas)
    {
        GameObject comingSoon = Panel(new GameObject("ComingSoon", true));
        Button[] levels = Enumerable.Range(1, 32).Select(i => AddButton(i.ToString(), canvas, null).GetComponent<Button>()).ToArray();
        LevelManagement levelManagement = Set(Make("LevelManagement").AddComponent(new LevelManagement()), "unlockSprite", Art("Unlocked"), "currentSprite", Art("Current"),
            "clickSFX", Sound("ClickSFX"), "textColor", new Color(1, 0.8f, 0), "comingSoon", comingSoon, "levelButton", levels);
        AddButton("Back", canvas, levelManagement.Back);
    }

    private static void Intro()
    {
        TimelineAsset timeline = Timeline(7);
        Make("SpineTest").AddComponent(new SpineTest
        {
            timeAsset = timeline,
            direct = Make("Director").AddComponent(new PlayableDirector { playableAsset = timeline }),
            animFireboy = Make(Tag.fireBoy).AddComponent(new Animator()),
            animWaterboy = Make(Tag.waterGirl).AddComponent(new Animator()),
        });
    }

    private static void Cutscene(Transform canvas)
    {
        TimelineAsset timeline = Timeline(3);
        GameObject cutscene = Panel(Make("Cutscene", canvas), true);
        cutscene.AddComponent(new TimelineCutScence
        {
            timeAsset = timeline,
            direct = cutscene.AddComponent(new PlayableDirector { playableAsset = timeline }),
            canvasGroup = cutscene.AddComponent(new CanvasGroup()),
        });
    }

    private static void Physics()
    {
        GameObject body = Make("PhysicsTest");
        body.AddComponent(new Rigidbody2D { gravityScale = 0 });
        body.AddComponent(new BoxCollider2D());
        body.AddComponent(new PhysicsTest { target = Make("Target", null, 10, 0).transform, speed = 2 });
        Make("Wall", null, 5, 0).AddComponent(new BoxCollider2D { size = new Vector2(1, 4) });
        GameObject player = Make("Player", null, 0, 10);
        player.AddComponent(new Rigidbody2D { gravityScale = 0 });
        player.AddComponent(new BoxCollider2D());
        player.AddComponent(new SpriteRenderer());
        player.AddComponent(new Animator());
        player.AddComponent(new PlayerPlatformerController { target = Make("PlayerTarget", null, 10, 10).transform });
    }

    /// <summary>
    /// One layout for every level, left to right: dead zone, exit, WaterGirl's heart, the spawn points,
    /// FireBoy's heart, checkpoint, moving platform, a patrolling ghost, and a ghost that patrols across
    /// a BothObstacle. Level 1 has the help panel and no heart condition.
    /// </summary>
    private static void Level(int number, Transform canvas)
    {
        foreach (string floor in new[] { Tag.fireFloor, Tag.waterFloor })
        {
            GameObject tiles = Make(floor, null, 10, -0.5f, floor);
            tiles.layer = LayerMask.NameToLayer(floor);
            tiles.AddComponent(new Tilemap());
            tiles.AddComponent(new TilemapRenderer());
            tiles.AddComponent(new BoxCollider2D { size = new Vector2(60, 1) });
        }

        Make("FireBoySpawn", null, 0, 0.5f).AddComponent(new CharacterPosition { character = Character.FireBoy });
        Make("WaterGirlSpawn", null, -2, 0.5f).AddComponent(new CharacterPosition { character = Character.WaterGirl });

        GameObject[] flags = new GameObject[2];

        foreach (Character character in new[] { Character.FireBoy, Character.WaterGirl })
        {
            string name = character.ToString();
            GameObject hero = Make(name, null, 0, 3, name);
            hero.AddComponent(new Rigidbody2D());
            hero.AddComponent(new BoxCollider2D());
            GameObject sprite = Make(name + "Sprite", hero.transform);
            sprite.AddComponent(new SpriteRenderer());
            sprite.AddComponent(new Animator());
            Set(hero.AddComponent(new PlayerController()), "character", character, "speed", 5f, "jumpSpeed", 7f, "groundDistance", 0.6f);

            GameObject obstacles = Make(name + "Obstacles", null, 0, 0, name == Tag.fireBoy ? Tag.fireObstacleParent : Tag.waterObstacleParent);
            GameObject heart = Trigger(Make(name + "Heart", obstacles.transform, name == Tag.fireBoy ? 3 : -4, 0.5f, Tag.heart), 1, 1);
            heart.AddComponent(new SpriteRenderer());
            Set(heart.AddComponent(new Heart { character = character }), "particle", Make(name + "HeartParticle", heart.transform), "pickUpFX", Prefab("HeartEffect"), "pickUpSFX", Sound("PickUpSFX"));

            flags[(int)character] = Prefab(name + "Flag");
            flags[(int)character].AddComponent(new Flag());
            Make(name + "Background", null, 0, 0, name + "Background");
        }

        Trigger(Make(Tag.deadZone, null, -13, 0.5f, Tag.deadZone), 1, 1);
        GameObject goal = Trigger(Make("Goal", null, -8, 1), 4, 2);
        Set(goal.AddComponent(new Goal()), "fireBoyPosition", Make("FireBoyMark", goal.transform, -1, -0.5f).transform, "waterGirlPosition", Make("WaterGirlMark", goal.transform, 1, -0.5f).transform,
            "particle", Make("GoalParticles", goal.transform).AddComponent(new ParticleSystem()));
        Trigger(Make("Checkpoint", null, 6, 1), 1, 2).AddComponent(new Checkpoint());

        GameObject platform = Make("Platform", null, 9, 0.25f);
        platform.layer = LayerMask.NameToLayer(Tag.bothFloor);
        platform.AddComponent(new BoxCollider2D { size = new Vector2(2, 0.5f) });
        platform.AddComponent(new BoxCollider2D { size = new Vector2(2, 0.5f), offset = new Vector2(0, 0.5f), isTrigger = true });
        platform.AddComponent(new Interactive());

        foreach ((string name, float from, float to) in new[] { ("Ghost", 14f, 18f), ("Ghost2", 22f, 28f) })
        {
            GameObject ghost = Trigger(Make(name, null, from + 1, 0.5f, Tag.deadZone), 1, 1);
            Make(name + "Sprite", ghost.transform).AddComponent(new SpriteRenderer());
            Set(ghost.AddComponent(new Ghost()), "movementSpeed", 2f, "sourcePosition", Make(name + "Source", null, from, 0.5f).transform,
                "finishPosition", Make(name + "Finish", null, to, 0.5f).transform, "deadEffect", Prefab("GhostDeadEffect"));
        }

        Trigger(Make(Tag.bothObstacle, null, 25, 0.5f, Tag.bothObstacle), 1, 1);

        GameObject camera = Make("Camera", null, 0, 3, "MainCamera");
        camera.AddComponent(new Camera { aspect = aspect });
        Set(camera.AddComponent(new CameraController()), "shakeTime", 0.5f, "shakeAmount", 0.3f);
        GameObject torch = Make("Torch", null, 2, 2);
        torch.AddComponent(new Animator());
        torch.AddComponent(new RandomSpeedAnimation { minSpeed = 0.5f, maxSpeed = 1.5f });

        GameManagement gameManagement = Make("GameManagement").AddComponent(new GameManagement());
        controller = Panel(Make("Controller", canvas), true);
        AddButton("Jump", controller.transform, gameManagement.Jump);
        AddButton("Swap", controller.transform, gameManagement.SwapController);
        AddButton("Pause", canvas, gameManagement.PauseGame);
        AddButton("Again", canvas, gameManagement.Again);
        AddButton("Menu", canvas, gameManagement.GoMenu);
        GameObject levelLabel = Make("LevelLabel", canvas);
        GameObject help = number == 1 ? Panel(Make("Help", canvas)) : null;

        if (help)
        {
            AddButton("CloseHelp", help.transform, gameManagement.CancelHelp);
        }

        Set(Make(Tag.stage, null, 0, 0, Tag.stage).AddComponent(new Stage()), "condition", number != 1,
            "fireBoyHeart", Panel(Make("FireBoyHeartIcon", canvas)), "waterGirlHeart", Panel(Make("WaterGirlHeartIcon", canvas)));
        GameObject skip = AddButton("Skip", canvas, gameManagement.SkipButtonClick);
        GameObject revive = AddButton("Revive", canvas, gameManagement.RevivalButtonClick);
        GameObject feedback = AddButton("Feedback", canvas, gameManagement.FeedbackButtonClick);
        Set(gameManagement, "character", Character.WaterGirl, "controller", controller, "delayToHideLabel", 2f, "delayToNextLevel", 3f, "delayToReplayLevel", 2f,
            "enableAlpha", 1f, "disableAlpha", 0.5f, "fireBoyFlag", flags[0], "waterGirlFlag", flags[1],
            "soundOn", Art("SoundOn"), "soundOff", Art("SoundOff"), "soundIcon", AddButton("Mute", canvas, gameManagement.Mute).GetComponent<Image>(),
            "levelText", levelLabel.AddComponent(new Text()), "levelLabelAnimator", levelLabel.AddComponent(new Animator()),
            "skipCountDownText", skip.GetComponentInChildren<Text>(), "reviveCountDownText", revive.GetComponentInChildren<Text>(), "feedbackCountDownText", feedback.GetComponentInChildren<Text>(),
            "skipButton", Panel(skip), "reviveButton", Panel(revive), "feedbackButton", Panel(feedback), "blackOverlay", Panel(Make("BlackOverlay", canvas)), "help", help,
            "defeatSFX", Sound("DefeatSFX"), "victorySFX", Sound("VictorySFX"));
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    // A prefab is an object that the scene does not hold; Instantiate copies it into the scene.
    private static GameObject Prefab(string name)
    {
        GameObject prefab = Make(name);
        prefab.AddComponent(new SpriteRenderer());
        Engine.objects.Remove(prefab);
        return prefab;
    }

    private static GameObject Trigger(GameObject gameObject, float width, float height)
    {
        gameObject.AddComponent(new BoxCollider2D { size = new Vector2(width, height), isTrigger = true });
        return gameObject;
    }

    private static GameObject Panel(GameObject panel, bool shown = false)
    {
        panels.Add(panel);
        if (!shown)
        {
            panel.SetActive(false);
        }

        return panel;
    }

    private static GameObject AddButton(string name, Transform parent, UnityAction action)
    {
        GameObject button = Make(name, parent);
        button.AddComponent(new Image());
        button.AddComponent(new Button()).onClick.AddListener(action);
        Make(name, button.transform).AddComponent(new Text());
        return button;
    }

    private static TimelineAsset Timeline(int tracks) => new TimelineAsset
    {
        tracks = Enumerable.Range(0, tracks).Select(i => new TrackAsset { clips = { new TimelineClip { start = i + 0.5, duration = 1 } } }).ToList(),
    };

    private static Sprite Art(string name) => new Sprite { name = name };

    private static AudioClip Sound(string name) => new AudioClip { name = name };

    // Sets serialized fields by name, as a scene file would.
    private static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }

        return component;
    }
}
