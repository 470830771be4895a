/*
 * Checks the rules the jobs rest on by forcing edge states directly: setting static fields,
 * zeroing quotas, swapping components, and setting the ad and store answers. Each test then steps
 * the host and checks the outcome, often also that Host.exceptions stays empty. TappedOnce is the
 * common building block: it spawns a character, holds it still, runs 0.2 seconds and taps it once,
 * then returns it so the caller can tap again or check whether it was destroyed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    static Movement TappedOnce(string kind)
    {
        var character = Spawn(kind);
        // Held still, the character stays under the tap point.
        character.canMove = false;
        Host.Run(0.2f);
        Tap(character);
        return character;
    }

    [Fact]
    public void TheMultiplierCountsOneTwoThreeAndAnimalsResetItAndCostCarrots()
    {
        var game = StartLevel();
        var bar = GameObject.FindGameObjectWithTag("BarSlider").transform;
        // Trace: the simple rabbit scores 1; the fat one needs a second tap and scores 2, giving
        // 3; the bar grows 0.25 per kill from 1 to 1.5; the next rabbit scores 3, giving 6.
        TappedOnce("RabbitThiefSimple");
        Tap(TappedOnce("RabbitThiefFat"));
        Assert.Equal(3f, GameManager.score, 3);
        Assert.Equal(1.5f, bar.localScale.x);
        TappedOnce("RabbitThiefSimple");
        Assert.Equal(6f, GameManager.score, 3);

        // A dog costs one carrot, sets the bar back to 1 and resets the multiplier, so the long
        // rabbit then scores only 1 for 7 and gives back a carrot, 99 to 100.
        TappedOnce("Dog");
        Assert.Equal(99, GameManager.howMuchLifes);
        Assert.Equal(1f, bar.localScale.x);
        Assert.True(Active("MinusOne(Clone)"));
        TappedOnce("RabbitThiefLong");
        Assert.Equal(7f, GameManager.score, 3);
        Assert.Equal(100, GameManager.howMuchLifes);

        // A bear survives one tap; the second kills it at a cost of two carrots, 100 to 98, and
        // sets the multiplier to 0.1.
        var bear = TappedOnce("Bear");
        Assert.True(bear);
        Tap(bear);
        Assert.False(bear);
        Assert.Equal(98, GameManager.howMuchLifes);
        Assert.True(Active("Minus2Effect(Clone)"));
        Assert.Equal(0.1f, game.GetComponent<MissionManager>().p_multiplier);
    }

    [Fact]
    public void WithoutTheSliderRabbitsStillScoreAndAnimalsStillCost()
    {
        StartLevel();
        var original = Find<TouchController>("TouchController");
        var touch = new GameObject("TouchWithoutSlider").AddComponent<TouchController>();
        // Copies every public field onto a new controller, turns the slider off, empties both part
        // arrays and hides the original, so only the copy handles taps.
        foreach (var field in typeof(TouchController).GetFields())
            field.SetValue(touch, field.GetValue(original));
        touch.useSlider = false;
        touch.sliderBarParts = touch.sliderBarPartsGlow = new GameObject[0];
        original.gameObject.SetActive(false);
        Object.Instantiate(Host.Prefab(touch.gameObject));
        Assert.False(TappedOnce("RabbitThiefSimple"));
        Assert.False(TappedOnce("Dog"));
        Assert.Empty(Host.exceptions);
        // Without the slider, a rabbit still scores 1, a dog still costs a carrot, and nothing
        // throws.
        Assert.Equal(1f, GameManager.score, 3);
        Assert.Equal(99, GameManager.howMuchLifes);
    }

    [Fact]
    public void ALevelWithoutOneQuotaLabelRunsOn()
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(4);
        // One quota label is cleared during the intro, and a second of running must raise no
        // exception.
        Find<MissionManager>("GameManager").howManyRabbitsLeftThrower = null;
        Host.Run(1f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ASpawnPointRestsFromWhenItWasUsedAndTheNextSpawnAvoidsOnlyTheLastUsedPoint()
    {
        StartLevel();
        var spawner = Object.FindObjectOfType<WaveSpawner>();
        var last = spawner.spawnPoints[3].GetComponent<spawnPointActiveTime>();
        // A point marked as used stays inactive after 1.5 seconds and is active again by 2.1
        // seconds.
        last.isSpawnPointActive = false;
        Host.Run(1.5f);
        Assert.False(last.isSpawnPointActive);
        Host.Run(0.6f);
        Assert.True(last.isSpawnPointActive);

        // With spawning on, point 0 is used within 0.3 seconds.
        WaveSpawner.spawnIsActive = true;
        Host.Run(0.3f);
        Assert.False(spawner.spawnPoints[0].GetComponent<spawnPointActiveTime>().isSpawnPointActive);
        // The other three points are made to rest for 100 seconds, so the next spawn can only use
        // point 3; the last point used was 0, so point 3 is allowed.
        for (int i = 0; i < 3; i++)
        {
            var point = spawner.spawnPoints[i].GetComponent<spawnPointActiveTime>();
            point.isSpawnPointActive = false;
            point.howLongIsNotActive = 100f;
        }
        Host.Run(1.1f);
        Assert.False(last.isSpawnPointActive);
    }

    [Fact]
    public void TheBarStopsGrowingPastItsLimitAndLoopsItsEffect()
    {
        StartLevel();
        var bar = GameObject.FindGameObjectWithTag("BarSlider").transform;
        var effect = GameObject.FindGameObjectWithTag("UISLIDEREFFECT").GetComponent<ParticleSystem>();
        // At 11 a kill grows the bar to 11.25 without the effect; a further kill leaves it at
        // 11.25 and sets the effect playing in a loop.
        bar.localScale = new Vector3(11f, 1f, 1f);
        TappedOnce("RabbitThiefSimple");
        Assert.Equal(11.25f, bar.localScale.x);
        Assert.False(effect.isPlaying);
        TappedOnce("RabbitThiefSimple");
        Assert.Equal(11.25f, bar.localScale.x);
        Assert.True(effect.isPlaying && effect.loop);
    }

    [Fact]
    public void AWinNeedsEveryQuotaAtZero()
    {
        var game = StartLevel();
        var mission = game.GetComponent<MissionManager>();
        // The thrower quota is left unmet, so the time-out loses instead of winning.
        mission.howMuchSimpleRabbits = mission.howMuchLongRabbits = mission.howMuchFatRabbits = 0;
        game.gameTimer = -1;
        Host.Step();
        Assert.False(Active("WinPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level2"));
        Assert.True(Active("TimeIsOverPanel"));
    }

    [Fact]
    public void RunningOutOfCarrotsShowsItsOwnPanelAndHidesTheInterfaceButTimeOutComesFirst()
    {
        var game = StartLevel();
        GameManager.howMuchLifes = 0;
        Host.Step();
        Assert.True(Active("CarrotsAreOverPanel") && Active("GameOverPanel") && Active("DestroyAnyCollider"));
        Assert.False(Active("TimeIsOverPanel") || Active("Score") || Active("Timer") || Active("Ground"));

        // Rewriting 100 carrots gives the second round a known stock whatever the first round
        // saved.
        File.WriteAllText(SaveFile, "{\"howMuchLifes\":100}");
        game = StartLevel();
        GameManager.howMuchLifes = 0;
        // When both losing conditions hold in the same frame, the time-out panel is the one shown.
        game.gameTimer = -1;
        Host.Step();
        Assert.True(Active("TimeIsOverPanel"));
        Assert.False(Active("CarrotsAreOverPanel"));
    }

    [Fact]
    public void TheTimerShowsMinutesAndSecondsAnimatesInTheLastTenAndTheCarrotLabelTurnsRedAtThree()
    {
        var game = StartLevel();
        var animator = Find<Animator>("Timer");
        // 125.7 seconds shows as 02:05, because the fraction is dropped and 125 is 2 minutes and 5
        // seconds; the timer animation stays off above ten seconds.
        game.gameTimer = 125.7f;
        Host.Step();
        Assert.Equal("   02:05", game.timerText.text);
        Assert.False(animator.enabled);
        game.gameTimer = 10;
        // Three carrots turn the label red and four turn it white again.
        GameManager.howMuchLifes = 3;
        Host.Run(0.05f);
        Assert.True(animator.enabled);
        Assert.Equal(Color.red, game.m_howMuchLives.color);
        GameManager.howMuchLifes = 4;
        Host.Run(0.05f);
        Assert.Equal(Color.white, game.m_howMuchLives.color);
    }

    [Fact]
    public void TheSpawnCountdownStandsStillWhilePausedAndDropsOnceAFrame()
    {
        StartLevel();
        var spawner = Object.FindObjectOfType<WaveSpawner>();
        // While the pause flag is set, a second of running leaves 5; after it is cleared, one
        // second lowers the countdown to 4.
        spawner.rabbitCountDown = 5f;
        WaveSpawner.putTimerOnPause = true;
        Host.Run(1f);
        Assert.Equal(5f, spawner.rabbitCountDown);
        WaveSpawner.putTimerOnPause = false;
        Host.Run(1f);
        Assert.Equal(4f, spawner.rabbitCountDown, 3);
    }

    [Fact]
    public void EachFingerIsHandledOnceAndAMissKeepsTheOtherFingersTap()
    {
        StartLevel();
        var bear = Spawn("Bear", -1.5f);
        var rabbit = Spawn("RabbitThiefSimple", 1.5f);
        bear.canMove = rabbit.canMove = false;
        Host.Run(0.2f);
        // Both taps land in the same frame, and each is handled once: the bear drops to one life
        // and the rabbit dies.
        Host.Tap(bear.transform.position);
        Host.Tap(rabbit.transform.position);
        Host.Step();
        Assert.Equal(1, bear.rabbitLife);
        Assert.False(rabbit);

        var second = Spawn("RabbitThiefSimple", 1.5f);
        second.canMove = false;
        Host.Run(0.2f);
        // A tap on empty sky in the same frame does not stop the other finger's tap from killing.
        Host.Tap(new Vector2(-5f, 3f));
        Host.Tap(second.transform.position);
        Host.Step();
        Assert.False(second);

        // A tap on an object with a 3D collider and no character must not throw.
        var post = new GameObject("Post");
        post.AddComponent<Collider>();
        post.transform.position = new Vector3(5f, 0f, 0f);
        Host.Tap(new Vector2(5f, 0f));
        Host.Step();
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheFreeCarrotsUnlockAfterSixHundredSecondsOfGameTime()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        Host.Click("BuyButton", "AddFreeCarrots", "30");
        // At 100 times speed, 5.9 seconds is 590 seconds of game time, so the button is still
        // locked; 6.1 seconds is 610, so it unlocks and a second claim makes 160.
        Time.timeScale = 100f;
        Host.Run(5.9f);
        Assert.False(Find<Button>("BuyButton").interactable);
        Host.Run(0.2f);
        Assert.True(Find<Button>("BuyButton").interactable);
        Host.Click("BuyButton", "AddFreeCarrots", "30");
        Assert.Equal(160, GameManager.howMuchLifes);
    }

    [Fact]
    public void ASkippedOrFailedAdAddsNothingAndNoAdDisablesTheButton()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        // Skipped and failed ads add nothing, and an ad that is not ready disables its button.
        Advertisement.result = ShowResult.Skipped;
        Host.Click("AdvertButton", "AddAnyNumberOfCarrots", "20");
        Advertisement.result = ShowResult.Failed;
        Host.Click("AdvertButton", "AddAnyNumberOfCarrots", "20");
        Assert.Equal(100, GameManager.howMuchLifes);
        Advertisement.ready = false;
        Host.Click("AdvertButton", "AddAnyNumberOfCarrots", "20");
        Assert.False(Find<Button>("AdvertButton").interactable);
        Assert.Equal(100, GameManager.howMuchLifes);
    }

    [Fact]
    public void APaidAnswerAddsEachProductsCarrotsAndAnUnknownProductNone()
    {
        StartLevel();
        Host.Click("GameManager", "BuyButtonInMenu");
        // Each paid answer adds that product's carrots to the running total: 100 plus 50, plus
        // 150, plus 300 gives 600.
        foreach (var (method, total) in new[] { ("Buy50", 150), ("Buy150", 300), ("Buy300", 600) })
        {
            UnityPurchasing.AnswerPaidOnce();
            Host.Click("Store", method);
            Assert.Equal(total, GameManager.howMuchLifes);
        }
        Assert.Equal("{\"howMuchLifes\":600}", File.ReadAllText(SaveFile));
        // A product id the purchaser does not know is logged as a failure and adds no carrots.
        var unknown = new Product { definition = new ProductDefinition { id = "1000carrots" } };
        var log = Output(() => Purchaser.Instance.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = unknown }));
        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: '1000carrots'", log);
        Assert.Equal(600, GameManager.howMuchLifes);
    }

    [Fact]
    public void CarrotsAreAddedOnlyWhenTheSaveFileExists()
    {
        // No scene has run yet, so the fresh folder has no save file: the 25 carrots are not added
        // and no file is created.
        GameManager.LoadFromDiskAddCarrots(25);
        Assert.Equal(100, GameManager.howMuchLifes);
        Assert.False(File.Exists(SaveFile));
    }

    [Fact]
    public void AWonLevelUnlocksItsMapButtonAndASeenTutorialIsSkipped()
    {
        var game = StartLevel();
        // Winning unlocks Level2 and the tutorial is marked as seen; both survive Restart.
        game.WonFunction("Level2");
        PlayerPrefs.SetInt("Tutorial", 1);
        Restart();
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(2);
        // With the tutorial seen, Level1 loads directly.
        Host.Click("Level1Button", "WhatLevelToLoadForMap", "3");
        Host.Step();
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);

        Host.LoadScene(2);
        Host.Click("Level2Button", "WhatLevelToLoad", "5");
        Host.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // On a fresh map the lock is gone, the arrow points at (3, 0, 0), and Escape goes back to
        // the main menu.
        Host.LoadScene(2);
        Host.Step();
        Assert.False(Active("Lock2"));
        Assert.Equal(new Vector3(3, 0, 0), Find<Transform>("Arrow").position);
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MutedSoundsStaySilentAndTogglingTwiceRestoresThem()
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(1);
        Host.Step();
        var audio = AudioManager.instance;
        Host.Click("Options", "ShowOptions");
        Host.Click("Sound", "MuteSound");
        // A muted sound plays nothing and writes nothing to the console.
        Assert.Equal("", Output(() => audio.Play("MissionDone")));
        // Toggling sound and music twice each restores both flags and their sounds.
        Host.Click("Sound", "MuteSound");
        Host.Click("Music", "MuteMusic");
        Host.Click("Music", "MuteMusic");
        Assert.True(AudioManager.SoundIsOnOFF && AudioManager.MusicIsOnOFF);
        Assert.Contains("plays MainTheme", Output(() => audio.Play("MainTheme")));
        Assert.Contains("plays OtherButtons", Output(() => audio.Play("OtherButtons")));
    }
}
