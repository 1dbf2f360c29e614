// One short test for each thing the game does, then the rules those rest on. Each test builds its
// scenes with the example's scene-building code and runs frames on the engine stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine stand-in is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, an emptied preference file and random seed 1, so anything
/// drawn from Random repeats from run to run.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Reset drops the cached preferences first; DeleteAll then empties and rewrites the file,
        // so no high score carries over from an earlier test.
        Engine.Reset(Game.Scenes, Game.Build);
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    // Runs frames at 60 a second with the given axes and keys held.
    static void Run(float seconds, params (string name, float value)[] held)
    {
        Input.axes.Clear();
        Input.keys.Clear();
        foreach (var (name, value) in held)
        {
            // One-letter names are keys such as "f" and "h", and the value given with them is
            // ignored; longer names are axes held at their value.
            if (name.Length == 1)
            {
                Input.keys.Add(name);
            }
            else
            {
                Input.axes[name] = value;
            }
        }
        // The frame count is rounded: 0.25 s gives 15 frames, 1/60 gives 1 and 29.9 gives 1794.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1f / 60);
        }
    }

    // Frames of one physics step each.
    static void Steps(int count)
    {
        // A frame of exactly 0.02 s runs exactly one FixedUpdate and one contact check, ahead of
        // Update.
        for (int i = 0; i < count; i++)
        {
            Engine.Step(Engine.fixedDeltaTime);
        }
    }

    // As a menu button does: the scene loads at the end of the frame.
    static void Load(string scene)
    {
        // The frame run afterwards is what performs the load.
        Object.FindObjectOfType<LevelManager>().loadLevel(scene);
        Run(1f / 60);
    }

    static AudioSource[] Sources(Component owner) => owner.gameObject.GetComponents<AudioSource>();

    /// <summary>
    /// Unlike FindObjectOfType, this gives every match, one per object in creation order, so the
    /// left side's spawner comes before the right's.
    /// </summary>
    static T[] All<T>() => Engine.Live.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    // The craft on a side, with nothing else spawning.
    static dynamic Craft(bool right)
    {
        // Loaded directly, skipping Splash, so no MusicManager exists; the 0.1 s run lets Start
        // run and the craft settle at its held start position.
        Engine.Load("Level1");
        foreach (var spawner in All<Spawner>())
        {
            spawner.spawnThreshold = 1;
        }
        Run(0.1f);
        return right ? Object.FindObjectOfType<RightPlayerController>() : Object.FindObjectOfType<LeftPlayerController>();
    }

    /// <summary>
    /// The copy lands right on the craft, so the next physics step finds the boxes overlapping; the
    /// cast turns the dynamic position into the Vector3 the overload takes.
    /// </summary>
    static GameObject Place(GameObject prefab, dynamic craft) =>
        Object.Instantiate(prefab, (Vector3)craft.transform.position, Quaternion.identity);

    // Music across scenes

    [Fact]
    public void SplashPlaysTheMenuTrackAndTheMainMenuLoadsAfter30Seconds()
    {
        Engine.Load("Splash");
        var music = Object.FindObjectOfType<MusicManager>();
        // 29.9 s is just short of the 30 s wait, and 0.2 s more crosses it.
        Run(29.9f);
        Assert.Equal("Splash", Scene);
        Assert.Equal("Menu", Sources(music)[0].clip.name);
        Assert.True(Sources(music)[0].isPlaying);
        Run(0.2f);
        Assert.Equal("MainMenu", Scene);
        Assert.True(music);
    }

    [Fact]
    public void EachLevelSetsItsMusic()
    {
        Engine.Load("Splash");
        // The same sources are read after every load, so the test expects the manager to give them
        // new clips rather than make new sources.
        var tracks = Sources(Object.FindObjectOfType<MusicManager>());
        Load("Level1");
        Assert.Equal(("Level1", true, true), (tracks[0].clip.name, tracks[0].loop, tracks[0].isPlaying));
        Load("Level2");
        Assert.Equal(new[] { "Level2Left", "Level2Right", "Level2Percussion" }, tracks.Select(t => t.clip.name));
        Assert.Equal(new[] { -1f, 1f, 0f }, tracks.Select(t => t.panStereo));
        Assert.All(tracks, t => Assert.True(t.isPlaying && t.loop && t.volume == 0.5f));
        Load("Level3");
        Assert.Equal(("Level3", 0f, 1f, true), (tracks[0].clip.name, tracks[0].panStereo, tracks[0].volume, tracks[0].isPlaying));
        Assert.False(tracks[1].isPlaying || tracks[2].isPlaying);
    }

    // Stereo crossfade

    [Fact]
    public void InLevel2TheTracksFollowTheSplit()
    {
        Engine.Load("Splash");
        Load("Level2");
        // One second of f moves the split from 0.5 to 0.4; one more frame with nothing held lets
        // the tracks follow it. At 0.4 the first track plays at 0.4 and pans to -0.6, the second
        // at 0.6 and pans to 0.4.
        Run(1, ("f", 0));
        Run(1f / 60);
        var split = Object.FindObjectOfType<ScreenSplitter>().screenSplitRatio;
        var tracks = Sources(Object.FindObjectOfType<MusicManager>());
        Assert.Equal(0.4f, split, 2);
        Assert.Equal((split, 1 - split), (tracks[0].volume, tracks[1].volume));
        Assert.Equal((split - 1, split), (tracks[0].panStereo, tracks[1].panStereo));
    }

    // Volume

    [Fact]
    public void ChangeVolumeSetsTheListenerVolume()
    {
        Engine.Load("Splash");
        Object.FindObjectOfType<MusicManager>().ChangeVolume(0.3f);
        Assert.Equal(0.3f, AudioListener.volume);
    }

    // Scene flow

    [Fact]
    public void LevelManagerLoadsNowAndLaterAndQuits()
    {
        bool quit = false;
        Engine.Load("MainMenu");
        Application.quitting += () => quit = true;
        Object.FindObjectOfType<LevelManager>().loadLevel(1f, "GameOver");
        // At 0.9 s MainMenu is still active; by 1.1 s the one-second delay has passed and GameOver
        // has loaded.
        Run(0.9f);
        Assert.Equal("MainMenu", Scene);
        Run(0.2f);
        Assert.Equal("GameOver", Scene);
        Load("MainMenu");
        Assert.Equal("MainMenu", Scene);
        Object.FindObjectOfType<LevelManager>().quitRequest();
        Assert.True(quit);
    }

    [Fact]
    public void ADelayedLoadDiesWithItsLevelManager()
    {
        Engine.Load("MainMenu");
        Object.FindObjectOfType<LevelManager>().loadLevel(1f, "GameOver");
        // Loading Level1 destroys the MainMenu's LevelManager, the engine drops any coroutine
        // whose owner is gone, and the test expects the pending GameOver load to go with it.
        Load("Level1");
        Run(1.5f);
        Assert.Equal("Level1", Scene);
    }

    // The crafts

    [Fact]
    public void LeftCraftMovesPerFrameInsideItsViewAndShowsItsHealth()
    {
        LeftPlayerController craft = Craft(false);
        // It keeps its start height; the split's edge at x 0, less the padding, holds it at -1.
        Assert.Equal((-1f, -3f), (craft.transform.position.x, craft.transform.position.y));
        craft.health = 42;
        // 15 frames at 0.1 a frame: x goes from -1 to -2.5 and y from -3 to -1.5.
        Run(0.25f, ("HorizontalLeft", -1), ("VerticalLeft", 1));
        Assert.Equal(-2.5f, craft.transform.position.x, 3);
        Assert.Equal(-1.5f, craft.transform.position.y, 3);
        // The left view is x -8 to 0 and y -5 to 5 at the starting split, less the paddings.
        Run(1, ("HorizontalLeft", -1), ("VerticalLeft", -1));
        // Another 60 frames would move 6, but both clamp: x at -7 and y at -3, so the padding is 1
        // at the side edges and 2 at the bottom.
        Assert.Equal(-7f, craft.transform.position.x, 3);
        Assert.Equal(-3f, craft.transform.position.y, 3);
        Assert.Equal("42", craft.healthText.text);
        Assert.Contains(Sources(craft), s => s.clip?.name == "Start" && s.isPlaying);
    }

    [Fact]
    public void RightCraftMovesVerticallyPerSecondInsideItsView()
    {
        RightPlayerController craft = Craft(true);
        // Starts at 101: the right view's left edge at 100, plus a padding of 1.
        Assert.Equal((101f, -3f), (craft.transform.position.x, craft.transform.position.y));
        craft.health = 42;
        Run(0.25f, ("HorizontalRight", 1), ("VerticalRight", 1));
        Assert.Equal(102.5f, craft.transform.position.x, 3);
        Assert.Equal(-1.5f, craft.transform.position.y, 3);
        // 10 frames down at 6 a second take y from -1.5 to -2.5.
        Run(1f / 6, ("VerticalRight", -1));
        Assert.Equal(-2.5f, craft.transform.position.y, 3);
        Run(1, ("HorizontalRight", 1), ("VerticalRight", 1));
        // A second more would give 108.5 and 3.5, clamped to 107 and 3, a padding of 2 below the
        // top edge at 5.
        Assert.Equal((107f, 3f), (craft.transform.position.x, craft.transform.position.y));
        Assert.Equal("42", craft.healthText.text);
    }

    // Damage and game over

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnObstacleHitCostsAPointAndPlaysTheHitClipThenContactCostsOneAStepUntilGameOver(bool right)
    {
        var craft = Craft(right);
        craft.health = 3;
        Place(Object.FindObjectOfType<Spawner>().templates[0], craft);
        // The first step's enter costs 1, taking health from 3 to 2; each later step still in
        // contact costs 1 more, so two steps reach 0. Source 1 holds Hit and source 0 Death, the
        // order of the clips given in BuildLevel.
        Steps(1);
        Assert.Equal(2f, craft.health);
        Assert.Equal(("Hit", true), (Sources(craft)[1].clip.name, Sources(craft)[1].isPlaying));
        Steps(2);
        Assert.Equal(0f, craft.health);
        // Health reached 0 three steps in; GameOver is expected between 50 and 52 steps after
        // that, about a second.
        Steps(50);
        Assert.Equal("Level1", Scene);
        Steps(2);
        Assert.Equal("GameOver", Scene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AtZeroAHitPlaysTheDeathClipAndGameOverLoadsAfterOneSecond(bool right)
    {
        var craft = Craft(right);
        craft.health = 0;
        var obstacle = Place(Object.FindObjectOfType<Spawner>().templates[0], craft);
        Steps(1);
        // Destroyed right after the hit, so no later contact step touches the craft.
        Object.Destroy(obstacle);
        Assert.Equal(("Death", true), (Sources(craft)[0].clip.name, Sources(craft)[0].isPlaying));
        // At 0.95 s Level1 is still active and by 1.05 s GameOver has loaded: the load comes a
        // second after the hit at zero.
        Run(0.95f);
        Assert.Equal("Level1", Scene);
        Run(0.1f);
        Assert.Equal("GameOver", Scene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnObstacleTriggerLoadsGameOverAtOnce(bool right)
    {
        var craft = Craft(right);
        // Hinders have trigger colliders; touching one loads GameOver on the next step, with
        // health left at its start of 100.
        Place(Object.FindObjectOfType<HinderSpawn>().Hinder1, craft);
        Steps(1);
        Assert.Equal("GameOver", Scene);
        Assert.Equal(100f, craft.health);
    }

    // Score and high score

    [Fact]
    public void ScoreRisesEachStepAndTheBestIsShownInTheNextRun()
    {
        Engine.Load("Level1");
        var score = Object.FindObjectOfType<ScoreController>();
        Run(1f / 60);
        Assert.Equal("High: 0", score.highScoreText.text);
        // 60 frames take the clock to about 1.017 s and run 50 physics steps; at 10 points a step
        // that makes 500.
        Run(1);
        Assert.Equal("500", score.scoreText.text);
        Assert.Equal("New highscore!", score.highScoreText.text);
        Assert.Equal((score.scoreColorNewHighScore, score.highScoreColorNewHighScore), (score.scoreText.color, score.highScoreText.color));
        Load("GameOver");
        int best = score.score;

        // A second Reset without DeleteAll reads the preferences from the file again, so the score
        // saved when GameOver loaded comes back as the high score.
        Engine.Reset(Game.Scenes, Game.Build);
        Engine.Load("Level1");
        Run(1f / 60);
        Assert.Equal("High: " + best, Object.FindObjectOfType<ScoreController>().highScoreText.text);
    }

    [Fact]
    public void TheBestIsSavedOnlyOnAStrictRiseOverWhatIsStored()
    {
        Engine.Load("Level1");
        var score = Object.FindObjectOfType<ScoreController>();
        score.save = true;
        // With save on, the first step's 10 points are stored and save is turned off.
        Steps(1);
        Assert.Equal((10, false), (PlayerPrefs.GetInt("highscore"), score.save));
        PlayerPrefs.SetInt("highscore", score.score);
        // A score equal to what is stored is no rise, so nothing is saved and the result is false.
        Assert.False(score.SaveHighScore());
        PlayerPrefs.SetInt("highscore", 1000);
        Load("GameOver");
        Assert.Equal(1000, PlayerPrefs.GetInt("highscore"));
    }

    // Split screen

    [Fact]
    public void HoldingFOrHMovesTheSplitAndEachCameraKeepsItsOuterEdge()
    {
        Engine.Load("Level1");
        var splitter = Object.FindObjectOfType<ScreenSplitter>();
        // At 0.1 a second, 1 s of f takes the split from 0.5 to 0.4. Each camera keeps its outer
        // edge: the left's at x -8, the right's at 108.
        Run(1, ("f", 0));
        Assert.Equal(0.4f, splitter.screenSplitRatio, 3);
        Assert.Equal(0.4f, splitter.leftCamera.rect.width, 3);
        Assert.Equal(0.4f, splitter.rightCamera.rect.x, 3);
        Assert.Equal(0.6f, splitter.rightCamera.rect.width, 3);
        Assert.Equal(-8f, splitter.leftCamera.ViewportToWorldPoint(new Vector3(0, 0)).x, 3);
        Assert.Equal(108f, splitter.rightCamera.ViewportToWorldPoint(new Vector3(1, 0)).x, 3);
        // Two seconds of h at the same speed take the split from 0.4 to 0.6.
        Run(2, ("h", 0));
        Assert.Equal(0.6f, splitter.screenSplitRatio, 3);
    }

    [Fact]
    public void AtEitherEndTheSplitStopsAndTurnsBackAtOnce()
    {
        Engine.Load("Level1");
        var splitter = Object.FindObjectOfType<ScreenSplitter>();
        splitter.splitSpeed = 1;
        // At speed 1, 0.6 s of f would carry the split past 0 from 0.5, so it stops at 0.
        Run(0.6f, ("f", 0));
        Assert.True(splitter.screenSplitRatio == 0 && splitter.leftCamera.rect.width < 0.02f);
        // Three frames of h, 0.05 s at speed 1, widen the left camera to 0.05 at once.
        Run(0.05f, ("h", 0));
        Assert.Equal(0.05f, splitter.leftCamera.rect.width, 3);
        Run(1.1f, ("h", 0));
        Assert.True(splitter.screenSplitRatio == 1 && splitter.leftCamera.rect.width > 0.98f);
        Run(0.05f, ("f", 0));
        Assert.Equal(0.95f, splitter.leftCamera.rect.width, 3);
    }

    // Obstacles

    [Fact]
    public void EachSpawnerFollowsItsPatternFromItsCameraAndItsContainerMovesAndDropsThem()
    {
        Engine.Load("Level1");
        var spawners = All<Spawner>();
        // A threshold of 0 lets every step spawn, so 7 steps give each side 7 obstacles, one per
        // spawn point.
        Array.ForEach(spawners, s => s.spawnThreshold = 0);
        Steps(7);
        Array.ForEach(spawners, s => s.spawnThreshold = 1);
        var obstacles = spawners
            .Select(s => Engine.Live.Where(g => g.transform.parent == s.itemContainer.transform).ToArray())
            .ToArray();
        Assert.Equal(new[] { -6f, -4, -2, 0, 2, 4, 6 }, obstacles[0].Select(g => g.transform.position.x));
        Assert.Equal(new[] { 106f, 104, 102, 100, 98, 96, 94 }, obstacles[1].Select(g => g.transform.position.x));
        Assert.All(obstacles.SelectMany(o => o), g => Assert.Equal(40f, g.transform.position.z));
        float y = obstacles[0][0].transform.position.y;
        // Within their container the obstacles drop 10 in one second.
        Run(1);
        Assert.Equal(y - 10, obstacles[0][0].transform.position.y, 3);
        Run(2);
        // Two seconds later every spawned obstacle has been destroyed.
        Assert.All(obstacles.SelectMany(o => o), g => Assert.False(g));
    }

    // Hinders

    [Fact]
    public void AHinderAppearsEveryTwoSecondsAndIsGoneAfterOne()
    {
        Engine.Load("Level1");
        var spawn = Object.FindObjectOfType<HinderSpawn>();
        // Only copies count: the prefabs have no "(Clone)" in their names.
        Func<GameObject[]> hinders = () => Engine.Live.Where(g => g.name.StartsWith("Hinder") && g.name.EndsWith("(Clone)")).ToArray();
        Run(1f / 60);
        // One frame in, a single hinder sits at the spawn's position (-4, 2); it is gone after
        // about a second and the next comes at two.
        Assert.Equal(spawn.transform.position, Assert.Single(hinders()).transform.position);
        Run(0.95f);
        Assert.Single(hinders());
        Run(0.1f);
        Assert.Empty(hinders());
        Run(1);
        Assert.Single(hinders());
    }

    // Scrolling background

    [Fact]
    public void BackgroundScrollsDownAndJumpsBackKeepingTheOvershoot()
    {
        Engine.Load("Level1");
        var background = Object.FindObjectOfType<Background>();
        // Its collider is 20 high and the view 10: the start is lifted by 5 from the camera's centre.
        Assert.Equal(new Vector3(0, 5, 0), background.transform.position);
        Run(1);
        // At velocity 2, one second lowers y from 5 to 3.
        Assert.Equal(3f, background.transform.position.y, 3);
        Run(4.5f);
        // 5.5 s in all would drop it by 11, to -6; ending at 4 means it jumped 10 with the
        // overshoot kept.
        Assert.Equal(4f, background.transform.position.y, 3);
    }

    // Background loop

    [Fact]
    public void LooperMovesItsBackgroundEachStepAndReplacesItOnceBelow()
    {
        Engine.Load("Level1");
        Steps(1);
        var first = Assert.Single(All<Box>(), b => b.gameObject.name.EndsWith("(Clone)"));
        // It starts a full height above, at y 10, and moves down 0.1 each step.
        Assert.Equal(9.9f, first.transform.position.y, 3);
        // Its top, 5 above its centre, passes the container's bottom at -5 after 200 steps.
        Steps(198);
        Assert.True(first);
        Steps(2);
        Assert.False(first);
        // Exactly one copy again: the old one is gone and a single new one has taken its place.
        Assert.Single(All<Box>(), b => b.gameObject.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void BoxTakesStaticBoundsThenItsColliderThenItsSpriteAndThrowsWithNone()
    {
        var box = new GameObject("Box").AddComponent<Box>();
        // With no static bounds, collider or sprite, reading top throws.
        Assert.Throws<Exception>(() => box.top);
        box.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(new Vector3(0, 0), new Vector3(4, 4)) };
        box.Init();
        // A 4-high sprite at the origin gives a top of 2.
        Assert.Equal(2f, box.top);
        // The sprite's bounds follow the object, as the looper's move needs.
        box.transform.position = new Vector3(0, -1);
        Assert.Equal(1f, box.top);
        box.gameObject.AddComponent<BoxCollider2D>();
        box.Init();
        // After Init the collider wins over the sprite: its default 1 by 1 box at y -1 has its top
        // at -0.5.
        Assert.Equal(-0.5f, box.top);
        box.SetStaticBounds(new Bounds(new Vector3(0, 0), new Vector3(6, 6)));
        // Static bounds win over both: 6 high at the origin gives a top of 3.
        Assert.Equal(3f, box.top);
    }
}
