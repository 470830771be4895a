/*
 * Drives each behaviour of a level's round through the scene host. Most tests call StartLevel to
 * get past the intro with spawning off, then place characters by hand with Spawn and advance
 * simulated time with Host.Run or Host.Step. They check static GameManager and WaveSpawner fields,
 * PlayerPrefs, the save file, which named objects are active, and console text captured by Output.
 * Because GameTest puts the static fields and a fresh save folder back before each test, every
 * test starts from the same stock: the carrot sums below begin at 100.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of a level (shared/JOBS.md), through the example's scenes.
/// </summary>
public class LevelJobTests : GameTest
{
    /// <summary>
    /// Keeps only the host's live objects that carry a Movement, so characters can be counted
    /// whatever their names.
    /// </summary>
    static Movement[] Characters() { return Host.objects.Select(g => g.GetComponent<Movement>()).Where(m => m != null).ToArray(); }

    /// <summary>
    /// Repeats StartLevel's steps by hand so that it can look inside the intro before spawning is
    /// turned off.
    /// </summary>
    [Fact]
    public void Job01_ARoundOpensWithTheIntroThenCountsDownWhileCharactersSpawnFallAndJump()
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(4);
        // Five seconds into the intro, time runs at 0.3, the spawn countdown is held at 1 and no
        // character exists yet.
        Host.Run(5f);
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(1f, Object.FindObjectOfType<WaveSpawner>().rabbitCountDown);
        Assert.Empty(Characters());

        // After 5.5 more seconds the total reaches 10.5, the point where StartLevel stops, and
        // time is back at full speed.
        Host.Run(5.5f);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(6f);
        // The three leading spaces are part of the text the timer shows.
        Assert.Equal("   00:54", Find<Text>("Timer").text);
        var characters = Characters();
        Assert.NotEmpty(characters);
        // Every spawned character stands on one of the four spawn columns.
        Assert.All(characters, c => Assert.Contains(c.transform.position.x, new[] { -4.5f, -1.5f, 1.5f, 4.5f }));
        Assert.Contains(characters, c => c.howManyJumps > 0);
        bool landed = false;
        // The increment both counts and steps, so the check runs before each of up to 60 frames;
        // landing means not falling and resting exactly at y -3.
        for (int i = 0; i < 60 && !landed; i++, Host.Step())
            landed = Characters().Any(c => !c.isFalling && c.transform.position.y == -3f);
        Assert.True(landed);
    }

    [Fact]
    public void Job02_TappingARabbitScoresAndLowersItsQuota()
    {
        var game = StartLevel();
        var mission = game.GetComponent<MissionManager>();
        var first = Spawn("RabbitThiefSimple");
        Host.Run(0.5f);
        // Only the first tap's console output is kept, to find the death sound.
        var log = Output(() => Tap(first));
        var second = Spawn("RabbitThiefSimple");
        Host.Run(0.5f);
        Tap(second);
        // A destroyed Unity object converts to false, which is how removal is checked here and
        // below.
        Assert.False(first);
        Assert.Contains("plays BunnyDeath", log);
        Assert.True(Active("Explosion(Clone)") && (Active("CatcherLeft(Clone)") || Active("CatcherRight(Clone)")));
        // The first kill scores 1 and the second scores 2, because the multiplier grows with each
        // kill, so the total is 3; two kills also empty the simple-rabbit quota of this level.
        Assert.Equal(3f, GameManager.score, 3);
        Assert.Equal(0, mission.howMuchSimpleRabbits);

        // Within half a second of the quota reaching zero, the count label hides, its child images
        // show, and the mission sound plays exactly once.
        log = Output(() => Host.Run(0.5f));
        Assert.False(mission.howManyRabbitsLeftSimple.enabled);
        Assert.All(mission.howManyRabbitsLeftSimple.GetComponentsInChildren<Image>(), i => Assert.True(i.enabled));
        Assert.Single(log.Split('\n'), l => l.Contains("plays MissionDone"));
    }

    [Fact]
    public void Job03_ARabbitThatJumpsIntoTheAfterJumpTriggerStealsACarrot()
    {
        StartLevel();
        var mission = Object.FindObjectOfType<MissionManager>();
        // Starting the multiplier at 0.5 lets the test see the steal reset it to 0.1.
        mission.p_multiplier = 0.5f;
        var rabbit = Spawn("RabbitThiefSimple");
        // A fixed jump height of 5 and a one-second jump wait make the rabbit jump into the
        // trigger within the four seconds run below.
        rabbit.jumpHeightMin = rabbit.jumpHeightMax = 5f;
        rabbit.jumpTimerMax = 1f;
        var animator = rabbit.GetComponentInChildren<Animator>();
        var log = Output(() => Host.Run(4f));
        Assert.Contains("Jumping", animator.triggers);
        Assert.False(rabbit);
        // The steal costs one of the 100 carrots and vibrates for 3 ms.
        Assert.Equal(99, GameManager.howMuchLifes);
        Assert.Equal(0.1f, mission.p_multiplier);
        Assert.Contains("Vibration: 3 ms", log);
    }

    [Fact]
    public void Job04_AWinUnlocksTheNextLevelFreezesTimeAndRemovesTheCharacters()
    {
        var game = StartLevel();
        var mission = game.GetComponent<MissionManager>();
        var rabbit = Spawn("RabbitThiefSimple");
        Host.Run(0.5f);
        // Zeroing these four quotas, with a score of 20 and a negative timer, ends the round as a
        // win on the next frames.
        mission.howMuchSimpleRabbits = mission.howMuchLongRabbits = mission.howMuchFatRabbits = mission.howMuchThrowRabbits = 0;
        GameManager.score = 20;
        game.gameTimer = -1;
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.True(Active("WinPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(20f, PlayerPrefs.GetFloat("LastGameHighScore"));
        Assert.False(rabbit);
        // Two seconds later the win panel still stands and neither losing panel has appeared.
        Host.Run(2f);
        Assert.True(Active("WinPanel") && Active("NextButton") && Active("Ground"));
        Assert.False(Active("GameOverPanel") || Active("TimeIsOverPanel"));

        // Pressing Escape twice, a frame apart, after a win must leave time frozen and movement
        // off.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Host.Press(KeyCode.Escape);
        Host.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Movement.movementEverywhere);
    }

    [Fact]
    public void Job05_TimeRunningOutWithAQuotaLeftLosesTheLevel()
    {
        var game = StartLevel();
        // A negative timer with the quotas still unmet loses on the very next frame.
        game.gameTimer = -1;
        Host.Step();
        Assert.True(Active("TimeIsOverPanel") && Active("GameOverPanel") && Active("DestroyAnyCollider"));
        Assert.False(Active("Ground") || Active("CarrotsAreOverPanel") || Active("WinPanel"));
    }

    [Fact]
    public void Job06_ThePauseMenuStopsTheGameAndClosingItEasesTimeBack()
    {
        var game = StartLevel();
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.True(Active("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(WaveSpawner.spawnIsActive || Movement.movementEverywhere);
        Assert.Equal("Close", game.menuSP.sprite.name);

        // The camera is moved off centre so the test can see that closing the menu puts it back at
        // the origin.
        Camera.main.transform.position = new Vector3(0.2f, 0.1f, -10f);
        Host.Click("MenuButton", "ShowHideMenu");
        Assert.False(Active("PauseMenu"));
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Host.Run(0.5f);
        // Time eases back up: it is between 0.5 and 0.7 after half a second and at full speed
        // after one second.
        Assert.InRange(Time.timeScale, 0.5f, 0.7f);
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(WaveSpawner.spawnIsActive && Movement.movementEverywhere);
    }

    [Fact]
    public void Job07_AfterGameOverTheBuyMenuResumesTheRoundAndRestartReloads()
    {
        var game = StartLevel();
        // No carrots left means game over on the next frame.
        GameManager.howMuchLifes = 0;
        Host.Step();
        Host.Click("BuyMenuButton", "BuyButtonInMenu");
        Assert.True(Active("BuyMenu"));
        Assert.False(Active("GameOverPanel") || Active("CarrotsAreOverPanel"));
        // The purchase adds 25 to the 0 carrots, but the label still reads 0 until a second after
        // resuming.
        Host.Click("Store", "BuyCarrotsFunction");
        Host.Click("ResumeButton", "NextButtonAfterBuying");
        Assert.Equal("0", game.m_howMuchLives.text);
        Host.Run(1f);
        Assert.True(Active("Ground") && Active("Timer") && Active("Score") && Find<BoxCollider2D>("AfterJumpDeath").enabled);
        Assert.False(Active("BuyMenu") || Active("GameOverPanel") || Active("DestroyAnyCollider"));
        Assert.Equal("25", game.m_howMuchLives.text);

        // Reopening the buy menu and backing out returns to the game-over panel with the timer and
        // score hidden.
        Host.Click("GameManager", "BuyButtonInMenu");
        Host.Click("BackButton", "RestartTheGameAfterBuying");
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("Timer") || Active("Score") || Active("BuyMenu"));
        // The restart reloads the scene and writes the current 30 carrots to the save file as a
        // one-field JSON object.
        GameManager.howMuchLifes = 30;
        Host.Click("RestartButton", "RestartTheScene");
        Host.Step();
        Assert.NotSame(game, Object.FindObjectOfType<GameManager>());
        Assert.Equal("{\"howMuchLifes\":30}", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void Job08_TheNextOrTheSameSceneLoads()
    {
        // From scene 0 the next scene is the main menu.
        Host.LoadScene(0);
        Host.Click("Continue", "LoadNextLevel");
        Host.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        StartLevel();
        // From the level at index 4 the next scene is Level2 at index 5, and restarting there
        // reloads index 5 with a new GameManager.
        Host.Click("GameManager", "LoadNextScene");
        Host.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        var game = Object.FindObjectOfType<GameManager>();
        Host.Press(KeyCode.Escape);
        Host.Step();
        Host.Click("Restart", "LoadCurentScene");
        Host.Step();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(game, Object.FindObjectOfType<GameManager>());

        // The pause menu's own next-scene button also goes from index 4 to 5.
        Host.LoadScene(4);
        Host.Press(KeyCode.Escape);
        Host.Step();
        Host.Click("PauseMenu", "LoadNextScene");
        Host.Step();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Job10_FreeCarrotsAreAddedOnceAndLockTheBuyButton()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        // The second click with the same amount adds nothing: 100 plus 30 gives 130 once, and the
        // button stays locked.
        Host.Click("BuyButton", "AddFreeCarrots", "30");
        Host.Click("BuyButton", "AddFreeCarrots", "30");
        Assert.Equal(130, GameManager.howMuchLifes);
        Assert.Equal("{\"howMuchLifes\":130}", File.ReadAllText(SaveFile));
        Assert.True(Active("CarrotAddEffect(Clone)"));
        Assert.False(Find<Button>("BuyButton").interactable);
    }

    [Fact]
    public void Job11_AFinishedAdAddsTheCarrots()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        // A finished ad adds its 20 carrots: 100 becomes 120, which is also saved.
        Host.Click("AdvertButton", "AddAnyNumberOfCarrots", "20");
        Assert.Equal(120, GameManager.howMuchLifes);
        Assert.Equal("{\"howMuchLifes\":120}", File.ReadAllText(SaveFile));
        Assert.True(Active("CarrotAddEffect(Clone)"));
    }

    [Fact]
    public void Job12_TheStoreAnswersUnpaidAndAddsNothing()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        // The store's test answer declines payment, so the stock stays at 100.
        var log = Output(() => Host.Click("Store", "Buy50"));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '50carrots', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(100, GameManager.howMuchLifes);
    }

    [Fact]
    public void Job13_PlusTwentyFiveCarrotsAreAddedAndSaved()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        Host.Click("Store", "BuyCarrotsFunction");
        Assert.Equal(125, GameManager.howMuchLifes);
        Assert.Equal("{\"howMuchLifes\":125}", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void Job14_TheHighScoreKeepsTheLargerScore()
    {
        var game = StartLevel();
        // A score of 30 in the first level sets the high score; the lower 10 in the next level
        // leaves both the shown and the stored high score at 30.
        GameManager.score = 30;
        game.WonFunction("Level2");
        Assert.Equal("30", game.highScoreText.text);
        Host.Click("NextButton", "LoadNextScene");
        Host.Step();
        game = Object.FindObjectOfType<GameManager>();
        GameManager.score = 10;
        game.WonFunction("Level3");
        Assert.Equal("30", game.highScoreText.text);
        Assert.Equal(30f, PlayerPrefs.GetFloat("LastGameHighScore"));
        Assert.Equal(30f, PlayerPrefs.GetFloat("LastScore"));
    }

    [Fact]
    public void Job21_TheGrowingBarLightsASegment()
    {
        StartLevel();
        string log = "";
        // Five simple-rabbit kills, each given one frame before its tap, fill the bar far enough
        // to light the first segment but not the second.
        for (int i = 0; i < 5; i++)
        {
            var rabbit = Spawn("RabbitThiefSimple");
            Host.Step();
            log += Output(() => Tap(rabbit));
        }
        // The extra frame after the last tap is when the segment, its shine and the explosion
        // appear.
        log += Output(() => Host.Step());
        Assert.True(Active("Part0") && Active("Shine") && Active("ExplosionForSlider(Clone)"));
        Assert.False(Active("Part1"));
        Assert.Contains("plays SliderBarSound", log);
    }

    [Fact]
    public void Job22_TheThrowerThrowsATomatoThatCostsACarrot()
    {
        StartLevel();
        var thrower = Spawn("RabbitThiefThrower");
        // The thrower is held in place so the tomato's x can be compared with its own.
        thrower.canMove = false;
        // Within 2.05 seconds a tomato is thrown straight above the thrower; in the next second it
        // costs a carrot with a 2 ms vibration, and half a second later it is gone.
        Host.Run(2.05f);
        var tomato = GameObject.Find("Tomato(Clone)");
        Assert.Equal(thrower.transform.position.x, tomato.transform.position.x);
        var log = Output(() => Host.Run(1f));
        Assert.Equal(99, GameManager.howMuchLifes);
        Assert.Contains("Vibration: 2 ms", log);
        Host.Run(0.5f);
        Assert.False(tomato);
    }
}
