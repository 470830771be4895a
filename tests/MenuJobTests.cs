/*
 * Covers behaviour outside a round: the save file, main menu, map, tutorial, audio, privacy
 * notice, moving decorations and small helpers. Load mirrors the first steps of StartLevel but
 * gives the target scene only one frame. Buttons are pressed with Host.Click, naming the object,
 * the method and, for some, a string argument. The assertions bear out this scene order: 1 is the
 * main menu, 2 the map, 3 the tutorial, 4 the level StartLevel uses and 5 Level2.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job outside a level's round (shared/JOBS.md), through the example's scenes.
/// </summary>
public class MenuJobTests : GameTest
{
    /// <summary>
    /// Scene 0 first, so that its kept objects exist, then one frame of the requested scene.
    /// </summary>
    static void Load(int buildIndex)
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(buildIndex);
        Host.Step();
    }

    [Fact]
    public void Job09_TheCarrotsAreKeptInPlayerInfoDat()
    {
        // Entering scene 0 with no save file writes the default 100 carrots.
        Host.LoadScene(0);
        Host.Step();
        Assert.Equal("{\"howMuchLifes\":100}", File.ReadAllText(SaveFile));
        // A value written before the level loads is the one the level reads.
        File.WriteAllText(SaveFile, "{\"howMuchLifes\":42}");
        StartLevel();
        Assert.Equal(42, GameManager.howMuchLifes);
        GameManager.howMuchLifes = 7;
        // Pressing Home writes the current count, here 7, back to the file.
        Host.Press(KeyCode.Home);
        Host.Step();
        Assert.Equal("{\"howMuchLifes\":7}", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void Job15_TheMainMenuShowsItsPanelsFlipsItsTogglesAndQuits()
    {
        Load(1);
        // The yes/no prompt replaces the main buttons and their shadows, and No brings them all
        // back.
        Host.Click("Exit", "Show_Yes_No");
        Assert.True(Active("Yes") && Active("No") && Active("AreYouSure"));
        Assert.False(Active("Exit") || Active("Play") || Active("Shadow"));
        Host.Click("No", "Hide_Yes_No");
        Assert.True(Active("Exit") && Active("Play") && Active("Shadow") && Active("Shadow (1)"));
        Assert.False(Active("Yes") || Active("AreYouSure"));

        Host.Click("Options", "ShowOptions");
        Assert.True(Active("OptionsMenu"));
        Assert.False(Active("MainPanel"));
        // Opening the options stops time.
        Assert.Equal(0f, Time.timeScale);
        Host.Click("Music", "MuteMusic");
        Host.Click("Sound", "MuteSound");
        Host.Click("Vibration", "VibrationOnOff");
        // Each toggle turns its flag off, mutes its sounds and makes its button image fully
        // transparent.
        Assert.False(AudioManager.MusicIsOnOFF || AudioManager.SoundIsOnOFF || AudioManager.VibrationIsOn);
        Assert.True(AudioManager.instance.sounds.Where(s => s.m_name == "MainTheme" || s.m_name == "OtherButtons").All(s => s.source.mute));
        Assert.All(new[] { "Music", "Sound", "Vibration" }, n => Assert.Equal(0f, Find<Image>(n).color.a));
        Host.Click("Back", "HideOptions");
        Assert.True(Active("MainPanel"));

        Host.Click("Play", "LoadScene");
        Host.Step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        StartLevel();
        Host.Press(KeyCode.Escape);
        Host.Step();
        // Quitting from the pause menu returns to index 1, and confirming Exit asks the host to
        // quit.
        Host.Click("Quit", "QuitGame");
        Host.Step();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Host.Click("Exit", "Show_Yes_No");
        Host.Click("Yes", "QuitGameToSystem");
        Assert.True(Host.quit);
    }

    [Fact]
    public void Job16_TheMapLocksLevelTwoAndSendsLevelOneToTheTutorial()
    {
        Load(2);
        Assert.True(Active("Lock2"));
        Assert.False(Find<Button>("Level2Button").interactable);
        // A locked Level2 button ignores the click, so the map stays loaded.
        Host.Click("Level2Button", "WhatLevelToLoad", "5");
        Host.Step();
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        // On the first play, Level1 goes through the tutorial.
        Host.Click("Level1Button", "WhatLevelToLoadForMap", "3");
        Host.Step();
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job17_TheTutorialShowsItsHintsThenLoadsLevelOne()
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(3);
        // Waits up to 1800 frames for the first hints; Hint0 and Hint2 show together, and the
        // tutorial is then marked as seen.
        for (int i = 0; i < 1800 && !Active("Hint0"); i++)
            Host.Step();
        Assert.True(Active("Hint0") && Active("Hint2"));
        Assert.False(Active("Hint1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        // Waits up to 600 more frames for Hint1, which replaces the other two; Level1 loads
        // between 3.9 and 4.1 seconds later.
        for (int i = 0; i < 600 && !Active("Hint1"); i++)
            Host.Step();
        Assert.False(Active("Hint0") || Active("Hint2"));
        Host.Run(3.9f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job18_OneAudioManagerPlaysTheThemeAcrossScenesAndTheCameraIsOrthographic()
    {
        var log = Output(() => Load(1));
        // Entering the main menu starts the theme exactly once.
        Assert.Single(log.Split('\n'), l => l.Contains("plays MainTheme"));
        var audio = AudioManager.instance;
        Host.LoadScene(4);
        Host.Step();
        // Loading a level keeps the same AudioManager instance and leaves only one in the scene.
        Assert.Same(audio, AudioManager.instance);
        Assert.Single(Host.objects, g => g.GetComponent<AudioManager>() != null);
        // For an orthographic projection m11 is 1 over the size and m00 is 1 over size times
        // aspect, so these values mean size 5 at an aspect of about 4:3.
        Assert.Equal(1f / (5 * 1.33333f), Camera.main.projectionMatrix.m00, 5);
        Assert.Equal(0.2f, Camera.main.projectionMatrix.m11, 5);
        // The sound list holds JUMP in capitals; asking Play for Jump reports it as not found.
        Assert.Contains("plays JUMP", Output(() => audio.PlayInstance("JUMP", Vector3.zero)));
        Assert.Contains("Sound: Jump not found!", Output(() => audio.Play("Jump")));
    }

    [Fact]
    public void Job19_ThePrivacyNoticeStaysHiddenOnceHidden()
    {
        Host.LoadScene(0);
        Host.Step();
        Host.Click("AcceptPolicy", "HideObj");
        Assert.False(Active("PrivacyNotice"));
        // Restart clears the engine and the static fields but keeps the save folder, so the hidden
        // notice must be stored there to stay hidden.
        Restart();
        Host.LoadScene(0);
        Host.Step();
        Assert.False(Active("PrivacyNotice"));
    }

    [Fact]
    public void Job20_CloudsMoveAndComeBackAndCopiesCanBeGenerated()
    {
        Load(1);
        var cloud = GameObject.Find("Cloud (1)");
        // The cloud starts with a scale between 0.5 and 1 and moves right past x 5 within a
        // second.
        Assert.InRange(cloud.transform.localScale.x, 0.5f, 1f);
        Host.Run(1f);
        Assert.True(cloud.transform.position.x > 5f);
        // Steps up to 900 frames until the cloud wraps; it reappears at exactly -9 with a sprite
        // and keeps moving right.
        for (int i = 0; i < 900 && cloud.transform.position.x > 0; i++)
            Host.Step();
        Assert.Equal(-9f, cloud.transform.position.x);
        Assert.NotNull(cloud.GetComponent<SpriteRenderer>().sprite);
        Host.Run(1f);
        Assert.True(cloud.transform.position.x > -9f);

        // The generator clones each given cloud and keeps the clones in its list.
        var generator = new CloudGenerator();
        generator.GenerateClouds(new[] { cloud });
        Assert.Equal("Cloud (1)(Clone)", generator.clouds.Single().name);
        Assert.Same(generator.clouds[0], GameObject.Find("Cloud (1)(Clone)"));
    }

    [Fact]
    public void Job23_DecorationsMoveAndEffectsAndFallingObjectsAreRemoved()
    {
        Load(1);
        var carrot = GameObject.Find("MenuCarrot").transform;
        Host.Run(0.2f);
        // Within 0.2 seconds the Play button has started scaling; by one second the title has
        // settled at y 3.
        Assert.NotEqual(1f, Find<Transform>("Play").localScale.x);
        Host.Run(0.8f);
        Assert.Equal(3f, Find<Transform>("Title").position.y, 3);
        // The menu carrot falls slowly: it is near -0.5 after one second and near -1 after two.
        Assert.InRange(carrot.position.y, -0.55f, -0.5f);
        Assert.True(Find<Transform>("Sun").rotation.eulerAngles.z > 0f);
        Host.Run(1f);
        Assert.InRange(carrot.position.y, -1f, -0.95f);
        // After about 50 seconds in all, the carrot has turned and grown.
        Host.Run(48.1f);
        Assert.True(carrot.rotation.eulerAngles.z > 0f);
        Assert.True(carrot.localScale.x > 1f);

        var game = StartLevel();
        var rabbits = new[] { Spawn("RabbitThiefSimple"), Spawn("RabbitThiefSimple") };
        rabbits[0].canMove = rabbits[1].canMove = false;
        // Half a second after two spawns no start explosion remains, and a time-out removes both
        // held rabbits within 1.5 seconds.
        Host.Run(0.5f);
        Assert.False(Active("StartExplosion(Clone)"));
        game.gameTimer = -1;
        Host.Run(1.5f);
        Assert.False(rabbits[0] || rabbits[1]);
    }

    [Fact]
    public void Job24_SmallHelpersDoWhatTheySay()
    {
        // Loading the menu resets both score values set here to 5 back to zero.
        GameManager.score = GameManager.HighScore = 5;
        Load(1);
        Assert.Equal(0f, GameManager.score + GameManager.HighScore);
        Time.timeScale = 0f;
        Host.Click("LevelManager", "SetTimeScaleToOne");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(16f / 9f, AspectRatio.GetAspectRatio(16, 9));

        var game = StartLevel();
        int rabbits = 3;
        // CountKillings lowers the counter it is given by one: 3 becomes 2.
        game.GetComponent<MissionManager>().CountKillings(ref rabbits);
        Assert.Equal(2, rabbits);
        // The timer colour lies between white and red, so its green is partly but not fully
        // lowered.
        Object.FindObjectOfType<MoveMission>().ShowTimerFunc(Color.white, Color.red);
        Assert.InRange(game.timerText.color.g, 0.5f, 0.99f);
    }
}
