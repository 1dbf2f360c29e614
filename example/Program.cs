// The example program does the engine's part for the scripts in src/, on the engine stand-in in
// stubs/UnityEngine, and no more: it builds each scene's objects in code, with the inspector values a
// saved scene would hold, feeds the input read from standard input and runs the frames at 60 a second.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Host for the scripts: Main turns each input line into held input or a button call and runs
/// frames, Build makes a scene's objects whenever the engine loads one, and State prints one status
/// line after each input line.
/// </summary>
public static class Game
{
    /// <summary>
    /// The build list: a scene's build index is its place here, so Splash is 0, Level1 to Level3
    /// are 1 to 3, MainMenu 4 and GameOver 5, and the engine passes that index to OnLevelWasLoaded.
    /// </summary>
    public static readonly string[] Scenes = { "Splash", "Level1", "Level2", "Level3", "MainMenu", "GameOver" };

    // Each input line is "[frames] [Axis=value]... [key]...", "load NAME", "quit" or "volume V".
    public static void Main()
    {
        // Set by the quitting event; both the read loop and the frame loop test it, so no frame
        // runs after a quit.
        bool quit = false;
        // Reset clears the quitting handlers, so the handler below has to be added after it. The
        // callback prints the scene's name and builds its objects on every load.
        Engine.Reset(Scenes, name =>
        {
            Console.WriteLine("scene " + name);
            Build(name);
        });
        Application.quitting += () => quit = true;
        // Loads at once rather than at a frame's end, so the splash scene exists before the first
        // input line is read.
        Engine.Load("Splash");

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Several spaces count as one; an empty line gives no words and so runs one frame with
            // nothing held.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            // Held input lasts for one line only: axes and keys not named again are released.
            Input.axes.Clear();
            Input.keys.Clear();
            if (words.Length == 2 && words[0] == "load")
            {
                // Every scene's build adds a LevelManager, so one is there to find; the frames run
                // below let a pending scene load at a frame's end.
                Object.FindObjectOfType<LevelManager>().loadLevel(words[1]);
            }
            else if (words.Length == 1 && words[0] == "quit")
            {
                Object.FindObjectOfType<LevelManager>().quitRequest();
            }
            else if (words.Length == 2 && words[0] == "volume")
            {
                // Only Splash builds a MusicManager, so before Splash has loaded, FindObjectOfType
                // gives null and this call throws.
                Object.FindObjectOfType<MusicManager>().ChangeVolume(float.Parse(words[1]));
            }
            else
            {
                foreach (var word in words)
                {
                    var axis = word.Split('=');
                    // A bare integer is taken as a frame count before anything else, and the last
                    // one on a line wins; for example, "30 HorizontalLeft=-1 f" holds that axis at
                    // -1 and key f for 30 frames.
                    if (int.TryParse(word, out var count))
                    {
                        frames = count;
                    }
                    else if (axis.Length == 2)
                    {
                        // A word with exactly one '=' is an axis; "a=b=c" splits in three and is
                        // held as a key instead.
                        Input.axes[axis[0]] = float.Parse(axis[1]);
                    }
                    else
                    {
                        Input.keys.Add(word);
                    }
                }
            }
            // A frame is a sixtieth of a second, shorter than the 0.02 s physics step, so a frame
            // runs at most one FixedUpdate: five in every six frames, none in the first.
            for (int i = 0; i < frames && !quit; i++)
            {
                Engine.Step(1f / 60);
            }
            Console.WriteLine(State());
        }
    }

    /// <summary>
    /// Each part is added only when its object exists and isn't destroyed, so a menu scene shows
    /// just time, scene and listener volume.
    /// </summary>
    static string State()
    {
        var left = Object.FindObjectOfType<LeftPlayerController>();
        var right = Object.FindObjectOfType<RightPlayerController>();
        var score = Object.FindObjectOfType<ScoreController>();
        var splitter = Object.FindObjectOfType<ScreenSplitter>();
        var music = Object.FindObjectOfType<MusicManager>();
        // The query is lazy: it runs when the split part is written, over the objects live at that
        // moment.
        var containers = Engine.Live.Select(g => g.GetComponent<MovableItemContainer>()).Where(c => c != null);
        var state = $"t={Time.time:F2} scene={SceneManager.GetActiveScene().name}";
        if (left)
        {
            state += $" left={left.transform.position} health={left.healthText.text}";
        }
        if (right)
        {
            state += $" right={right.transform.position} health={right.healthText.text}";
        }
        if (score)
        {
            state += $" score={score.scoreText.text} high=\"{score.highScoreText.text}\"";
        }
        if (splitter)
        {
            // One count per container, in build order, left side first: the live objects whose
            // parent is that container, as in "3/2".
            state += $" split={splitter.screenSplitRatio:F2} obstacles=" + string.Join("/",
                containers.Select(c => Engine.Live.Count(g => g.transform.parent == c.transform)));
        }
        if (music)
        {
            foreach (var track in music.gameObject.GetComponents<AudioSource>())
            {
                // One bracket per AudioSource on the music object; a source with no clip shows
                // "-".
                state += $" [{track.clip?.name ?? "-"} volume={track.volume:F2} pan={track.panStereo:F2}"
                    + (track.isPlaying ? " playing]" : " stopped]");
            }
        }
        return state + $" listener={AudioListener.volume:F2}";
    }

    // Builds a scene's objects, as the saved scene holds them: every scene has a LevelManager for its
    // buttons, Splash the music and Level1 to Level3 the one play scene.
    public static void Build(string name)
    {
        new GameObject("LevelManager").AddComponent<LevelManager>();
        if (name == "Splash")
        {
            var music = new GameObject("MusicManager").AddComponent<MusicManager>();
            // The clips carry only a name; State and the tests tell tracks apart by it.
            music.levelMusicManagerArray = Clips("Level1", "Level2Left", "Level2Right", "Level2Percussion", "Menu", "Level3");
        }
        else if (name.StartsWith("Level"))
        {
            // Level1, Level2 and Level3 get the same objects; they differ only in scene name and
            // build index.
            BuildLevel();
        }
    }

    // Two cameras look at separate areas: the left side around x 0, the right side around x 100.
    static void BuildLevel()
    {
        // Only the left camera is tagged MainCamera, so Camera.main finds it; the right side sits
        // 100 units away, so its colliders stay apart from the left's.
        var leftCamera = MakeCamera("LeftCamera", 0, "MainCamera");
        var rightCamera = MakeCamera("RightCamera", 100, "Untagged");
        var splitter = new GameObject("ScreenSplitter").AddComponent<ScreenSplitter>();
        splitter.leftCamera = leftCamera;
        splitter.rightCamera = rightCamera;

        // Speeds: the left craft's are per frame, the right one's vertical speed per second.
        var left = MakeObject("LeftCraft", 0, -3, 1, 1, false).AddComponent<LeftPlayerController>();
        left.cam = leftCamera;
        left.soundEffectArray = Clips("Death", "Hit", "Start");
        left.healthText = MakeText("LeftHealth");
        left.turnRate = left.accelerationSpeed = left.breakForce = 0.1f;
        var right = MakeObject("RightCraft", 100, -3, 1, 1, false).AddComponent<RightPlayerController>();
        right.cam = rightCamera;
        right.soundEffectArray = Clips("Death", "Hit");
        right.healthText = MakeText("RightHealth");
        right.turnRate = 0.1f;
        // Both reach 1.5 in a quarter second: 0.1 a frame over 15 frames for the left craft, 6 a
        // second over 0.25 s for the right, as the crafts' tests expect.
        right.accelerationSpeed = right.breakForce = 6f;

        // Both sides share these two solid obstacle templates, 2 by 1 and 1 by 1.
        var templates = new List<GameObject> { MakePrefab("Rock", "Obstacle", 2, 1, false), MakePrefab("Log", "Obstacle", 1, 1, false) };
        // The left side is made first, so FindObjectOfType<Spawner> finds its spawner, and State
        // lists its count first.
        MakeSide(leftCamera, templates, false);
        MakeSide(rightCamera, templates, true);

        var score = new GameObject("Score").AddComponent<ScoreController>();
        score.scoreText = MakeText("ScoreText");
        score.highScoreText = MakeText("HighScoreText");
        score.scoreColor = new Color(1, 1, 1);
        score.scoreColorNewHighScore = new Color(1, 1, 0);
        score.highScoreColor = new Color(0.5f, 0.5f, 0.5f);
        score.highScoreColorNewHighScore = new Color(0, 1, 0);

        // A width of 0 gives this object no collider.
        var hinders = MakeObject("HinderSpawn", -4, 2, 0, 0, true).AddComponent<HinderSpawn>();
        var prefabs = Enumerable.Range(1, 6).Select(i => MakePrefab("Hinder" + i, "Obstacle", 1, 1, true)).ToArray();
        foreach (var prefab in prefabs)
        {
            // The prefab flag is already set, so this component gets no Awake and no messages;
            // each copy made by Instantiate gets its Awake then.
            prefab.AddComponent<TimedDestroyer>().TimeInSeconds = 1f;
        }
        hinders.Hinder1 = prefabs[0];
        hinders.Hinder2 = prefabs[1];
        hinders.Hinder3 = prefabs[2];
        hinders.Hinder4 = prefabs[3];
        hinders.Hinder5 = prefabs[4];
        hinders.Hinder6 = prefabs[5];

        var looper = new GameObject("BackgroundLooper");
        // Fixed bounds 16 by 10 around the origin: x -8 to 8 and y -5 to 5.
        looper.AddComponent<Box>().SetStaticBounds(new Bounds(new Vector3(0, 0), new Vector3(16, 10)));
        var backgrounds = new List<GameObject> { MakePrefab("Clouds", "Untagged", 16, 10, true), MakePrefab("Stars", "Untagged", 16, 10, true) };
        backgrounds.ForEach(b => b.AddComponent<Box>());
        looper.AddComponent<BackgroundLooper>().backgrounds = backgrounds;

        var healthTexts = new GameObject("HealthText").AddComponent<HealthTextController>();
        healthTexts.leftText = left.healthText;
        healthTexts.rightText = right.healthText;
    }

    // A side's obstacles, spawned at seven points across the top of its camera's view, and its
    // scrolling background.
    static void MakeSide(Camera camera, List<GameObject> templates, bool right)
    {
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.cam = camera;
        // Each side has its own container, and State and the tests count a side's obstacles by
        // their parent being that container.
        spawner.itemContainer = new GameObject("Obstacles").AddComponent<MovableItemContainer>();
        spawner.templates = templates;
        spawner.usePatternsRight = right;
        // Offsets x -6 to 6 in steps of 2 at height 6 (i = 0 gives -6, i = 6 gives 6); the spawn
        // test finds the right side's obstacles mirrored, from 106 down to 94.
        spawner.spawnPoints = Enumerable.Range(0, 7).Select(i => new Vector3(2 * i - 6, 6)).ToList();

        // The background is 16 wide and 20 high, twice the view's height, and the background test
        // expects it to start lifted 5 above the camera's centre.
        var background = MakeObject("Background", 0, 0, 16, 20, true).AddComponent<Background>();
        background.cam = camera;
        background.centerToCamera = true;
        background.velocity = 2;
    }

    static Camera MakeCamera(string name, float x, string tag)
    {
        var camera = new GameObject(name) { tag = tag }.AddComponent<Camera>();
        // ViewportToWorldPoint adds the given z to the camera's -10, so a distance of 10 reaches z
        // 0.
        camera.transform.position = new Vector3(x, 0, -10);
        return camera;
    }

    static GameObject MakeObject(string name, float x, float y, float width, float height, bool trigger)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y);
        // A width of 0 or less leaves the object without a collider.
        if (width > 0)
        {
            var collider = made.AddComponent<BoxCollider2D>();
            collider.size = new Vector3(width, height);
            collider.isTrigger = trigger;
        }
        return made;
    }

    static GameObject MakePrefab(string name, string tag, float width, float height, bool trigger)
    {
        var prefab = MakeObject(name, 0, 0, width, height, trigger);
        // Set after MakeObject has added the collider, and from then on it keeps the whole object
        // out of Live, messages and contacts.
        prefab.prefab = true;
        prefab.tag = tag;
        return prefab;
    }

    static Text MakeText(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>
    /// Each call makes new clip objects, so the two crafts' "Death" clips are different objects
    /// with the same name.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();
}
