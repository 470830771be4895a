// The game's scenes in build order, made in code as the Unity editor would lay them out: the game's own
// components with their names, tags and Inspector values, blank art (empty sprites, clips that are only
// names), and prefabs and Resources entries made outside the scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before any scene builder below: MainCamera reads audioManager, and Level and
/// Tutorial read characters and snatcher. All three are set only in Register and are null until it
/// runs.
/// </summary>
public static class Scenes
{
    static readonly string[] soundNames = { "MainTheme", "OtherButtons", "MissionDone", "StartMission", "SliderBarSound", "BunnyDeath",
        "DogDeath", "PigDeath", "ChickDeath", "CatDeath", "JUMP", "RandomRabbSounds" };
    /// <summary>
    /// These are the level spawn columns, 3 apart and centred on 0. Level turns each one into a
    /// SpawnPoint at y -2, so a level gets four, at x -4.5, -1.5, 1.5 and 4.5.
    /// </summary>
    static readonly float[] spawnX = { -4.5f, -1.5f, 1.5f, 4.5f };

    static GameObject audioManager, snatcher;
    static GameObject[] characters;

    public static void Register()
    {
        audioManager = Make("AudioManager");
        // Each name gives one Sound whose clip carries that same name, at volume 1 and pitch 1.
        // Only MainTheme loops.
        audioManager.AddComponent<AudioManager>().sounds = soundNames.Select(n => new Sound
        {
            m_name = n, clip = new AudioClip { name = n }, volume = 1f, pitch = 1f, loop = n == "MainTheme"
        }).ToArray();
        Host.Prefab(audioManager);

        // The seven effects are stored under the path "prefabs/" plus their name, for example
        // "prefabs/CarrotAddEffect". A script reaches them only through Resources.Load with that
        // exact string, because no scene field holds them.
        foreach (var name in new[] { "CarrotAddEffect", "Minus2Effect", "ExplosionForSlider", "ExplosionForSlider1",
            "ExplosionForSlider2", "ExplosionForSlider3", "ExplosionForSlider4" })
            Host.AddResource("prefabs/" + name, Effect(name));

        var tomato = Make("Tomato");
        tomato.AddComponent<TomatoAction>();
        // timeOfDestroy is set equal to the 1.5 s clip length given to the Animator below.
        tomato.AddComponent<DestroySomeObject>().timeOfDestroy = 1.5f;
        var hit = tomato.AddComponent<Animator>();
        // With these values the Animator sends TakeHealthBack to the tomato's behaviours when its
        // clip time first passes 1 s of the 1.5 s loop.
        hit.clipEvent = "TakeHealthBack";
        hit.eventTime = 1f;
        hit.clipLength = 1.5f;
        Host.Prefab(tomato);

        // The order matters: index 2 (RabbitThiefLong) and index 3 (RabbitThiefThrower) are
        // changed below, and the whole array becomes each level's AllCharacters. The second
        // argument is rabbitLife, so only the Fat rabbit and the Bear get 2.
        characters = new[] { Character("RabbitThiefSimple", 1), Character("RabbitThiefFat", 2), Character("RabbitThiefLong", 1),
            Character("RabbitThiefThrower", 1), Character("Dog", 1), Character("Pig", 1), Character("Chick", 1), Character("Cat", 1),
            Character("Bear", 2) };
        characters[2].GetComponent<Movement>().isItMorcovPlus = true;
        var thrower = characters[3].transform.GetChild(0).gameObject;
        var throwing = thrower.AddComponent<InstantiateTomato>();
        throwing.m_Tomato = tomato;
        throwing.spawnPosition = thrower.transform;
        var throwClip = thrower.GetComponent<Animator>();
        throwClip.clipEvent = "TomatoThrow";
        // In the 3 s loop, TomatoThrow fires each time the clip passes 2 s, that is at 2, 5, 8 s
        // and so on after the thrower starts updating.
        throwClip.eventTime = 2f;
        throwClip.clipLength = 3f;
        // The tutorial character is kept out of characters, so only the Tutorial scene, through
        // Level, can spawn it.
        snatcher = Character("SnatcherForTutorial", 1);

        // The builders are passed as delegates and are not called here. Index 0 is the scene the
        // host loads first.
        Host.AddScene(0, "Start", StartScene);
        Host.AddScene(1, "MainMenu", MainMenu);
        Host.AddScene(2, "Map", Map);
        Host.AddScene(3, "Tutorial", Tutorial);
        Host.AddScene(4, "Level1", () => Level("Level2", new[] { 2, 1, 1, 1 }, characters, spawnX));
        Host.AddScene(5, "Level2", () => Level("Level3", new[] { 3, 2, 2, 1 }, characters, spawnX));
    }

    /// <summary>
    /// An object with its tag, at (x, y) in its parent, with a box of w by h where w is above 0, and a
    /// Button whose On Click goes to click where that is given.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null,
        float w = 0, float h = 0, bool trigger = false, GameObject click = null, bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root. Because the position is set afterwards as
        // localPosition, x and y are relative to the parent whenever one is given.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        // Only w decides whether a BoxCollider2D is added. An h of 0 with w above 0 still gives a
        // box, just one of zero height.
        if (w > 0)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
        }
        if (click != null)
            go.AddComponent<Button>().onClickTarget = click;
        // Activity is set last, so an object made inactive already carries all its components and
        // its Button.
        go.SetActive(active);
        return go;
    }

    static GameObject Effect(string name)
    {
        var go = Make(name);
        // Every effect gets a ParticleSystem and is given a 1 s timeOfDestroy. The same helper
        // serves both the Resources entries and the effect fields set in Level.
        go.AddComponent<ParticleSystem>();
        go.AddComponent<DestroySomeObject>().timeOfDestroy = 1f;
        return Host.Prefab(go);
    }

    /// <summary>
    /// A character: the parent falls and jumps, its child takes the taps.
    /// </summary>
    static GameObject Character(string kind, int life)
    {
        // Both the parent and its Body child are tagged with the kind itself, for example "Dog". A
        // tag comparison therefore tells the species, whichever of the two objects is hit.
        var go = Make(kind, kind, w: 1, h: 1);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = kind };
        var move = go.AddComponent<Movement>();
        move.rabbitLife = life;
        // These values allow up to 3 jumps, with heights between 2 and 5 and jumpTimerMax 4. By
        // the Level note, only jumps of 3.75 or more reach the after-jump trigger.
        move.maxJumps = 3;
        move.jumpHeightMin = 2f;
        move.jumpHeightMax = 5f;
        move.jumpTimerMax = 4f;
        move.jumpDuration = 1.5f;
        var body = Make(kind + "Body", kind, parent: go);
        // The Body collider is 1.4 by 1.4, larger than the parent's 1 by 1 box, so the area that
        // takes a tap reaches beyond the body that falls.
        body.AddComponent<Collider>().size = new Vector3(1.4f, 1.4f, 1f);
        body.AddComponent<Animator>();
        return Host.Prefab(go);
    }

    static GameObject[] Toggles(GameObject parent, GameObject click, bool active = true)
    {
        // Index i gives x = 2i - 2, so Music, Sound and Vibration sit at -2, 0 and 2. With a null
        // click, as Map passes, the toggles get no Button.
        var toggles = new[] { "Music", "Sound", "Vibration" }.Select((n, i) => Make(n, x: 2 * i - 2, parent: parent, click: click, active: active)).ToArray();
        foreach (var toggle in toggles)
            toggle.AddComponent<Image>();
        return toggles;
    }

    static void MainCamera()
    {
        // The MainCamera tag is what Camera.main searches for. At z -10, ScreenPointToRay starts
        // its rays there and points them forward through the scene at z 0.
        var go = Make("Main Camera", "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        var scale = go.AddComponent<CameraScaleScript>();
        scale.camera = go.AddComponent<Camera>();
        scale.AudioManager = audioManager;
    }

    static void StartScene()
    {
        MainCamera();
        Make("AdManager").AddComponent<AdManager>();
        var notice = Make("PrivacyNotice", y: 1);
        // AcceptPolicy is a child at local y -2, so it sits at world y -1. Its someObj is its own
        // parent notice.
        Make("AcceptPolicy", y: -2, parent: notice).AddComponent<HidePolicy>().someObj = notice;
        Make("Continue", y: -4).AddComponent<LoadNextScene>();
    }

    static void MainMenu()
    {
        MainCamera();
        var menu = Make("LevelManager");
        var level = menu.AddComponent<LevelManager>();
        menu.AddComponent<MakeCurrentScoreZero>();
        menu.AddComponent<SetTimeScale>();
        level.mainMenu = Make("MainPanel");
        // Play, Options, Exit, Yes, No, Back and the toggles all click through to the LevelManager
        // object, so their On Click calls go to that one component set.
        level.restart = Make("Play", parent: level.mainMenu, click: menu);
        level.restart.AddComponent<UIITween>();
        level.options = Make("Options", y: -1.5f, parent: level.mainMenu, click: menu);
        level.exit_But = Make("Exit", y: -3, parent: level.mainMenu, click: menu);
        // The two Shadow objects are at the root, not under MainPanel.
        level.hideShadows = new[] { Make("Shadow", x: -3, y: -4), Make("Shadow (1)", x: 3, y: -4) };
        level.areUsurePanel = Make("AreYouSure", active: false);
        // Yes and No start inactive at the root, not under AreYouSure, so showing the panel does
        // not by that alone show them.
        level.yes_no_but = new[] { Make("Yes", x: -1, y: -1, click: menu, active: false), Make("No", x: 1, y: -1, click: menu, active: false) };
        level.optionsMenu = Make("OptionsMenu", active: false);
        level.active_Notactive_Button = Toggles(level.optionsMenu, menu);
        // Two sprites here, Active at index 0 and NotActive at index 1, while the pause menu in
        // Level gets only Active.
        level.buttonsSprites = new[] { new Sprite { name = "Active" }, new Sprite { name = "NotActive" } };
        Make("Back", y: -3, parent: level.optionsMenu, click: menu);

        var target = Make("CloudTarget", x: 9, y: 2.75f);
        // The starter at x -9 and the teleporter at x 8 are 4-high triggers across the cloud row
        // at y 2.75. The target sits further out at x 9.
        Make("CloudStarter", "CloudStarter", -9, 2.75f, w: 1, h: 4, trigger: true);
        Make("CloudTeleporter", "CloudTeleporter", 8, 2.75f, w: 1, h: 4, trigger: true);
        foreach (var (name, x) in new[] { ("Cloud", -3f), ("Cloud (1)", 5f) })
        {
            var cloud = Make(name, x: x, y: 2.75f, w: 2, h: 1);
            cloud.AddComponent<SpriteRenderer>();
            // gravityScale 0 keeps the Rigidbody2D from dropping the cloud. The body is there for
            // the trigger contacts.
            cloud.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var moving = cloud.AddComponent<ItWeenMovingClouds>();
            moving.cloudTarget = target.transform;
            moving.cloudSprites = new[] { new Sprite { name = "Cloud1" }, new Sprite { name = "Cloud2" } };
            // neededStartPos matches the starter's position (-9, 2.75).
            moving.neededStartPos = new Vector3(-9, 2.75f, 0);
            moving.timeOfMove = 12f;
        }
        // The title starts off screen at y 7 and is set to reach TitleTarget at y 3 in 1 s.
        var title = Make("Title", y: 7).AddComponent<iTweenMoveTo>();
        title.moveToPosition = Make("TitleTarget", y: 3).transform;
        title.time = 1f;
        title.toMove = true;
        Make("Sun", x: -5, y: 4).AddComponent<RotationScript>().rotationVector = new Vector3(0, 0, 10);
        var carrot = Make("MenuCarrot", x: 4, y: -1).AddComponent<iTweenMoveTo>();
        // The carrot's target is only 0.5 above it, at (4, -0.5). It is also set to loop, rotate
        // and scale.
        carrot.moveToPosition = Make("MenuCarrotTarget", x: 4, y: -0.5f).transform;
        carrot.time = 1f;
        carrot.toLoop = carrot.toRotate = carrot.toScale = true;
    }

    static void Map()
    {
        MainCamera();
        var handler = Make("MapMenu");
        // Here the toggles start inactive and have no Button, because the click target is null.
        handler.AddComponent<LevelManager>().active_Notactive_Button = Toggles(handler, null, false);
        handler.AddComponent<LoadMainMenuBackButton>();
        var locking = Make("MapLocking").AddComponent<MapLocking>();
        locking.arrowPosition = Make("Arrow", x: -3, y: 1);
        // The four MapLocking arrays are matched by index. Entry 0 is level "Level2", its lock
        // image Lock2 and its button Level2Button, both at x 3, and it starts not unlocked.
        locking.whatLevelToUnlock = new[] { "Level2" };
        locking.levelUnlocked = new bool[1];
        locking.locksImages = new[] { Make("Lock2", x: 3) };
        var level2 = Make("Level2Button", x: 3, click: handler).GetComponent<Button>();
        // The Level2 button starts non-interactable, and MapLocking holds it in onOffButtons.
        level2.interactable = false;
        locking.onOffButtons = new[] { level2 };
        // Level1Button has no Button of its own, because no click is given.
        Make("Level1Button", x: -3).AddComponent<TagOfTutorialLock>().whatLevelToLock = "Tutorial";
    }

    static void Tutorial()
    {
        // The quotas are all zero, the only kind is the tutorial snatcher and the only spawn point
        // is x 0. The unlock name is "Tutorial" itself.
        Level("Tutorial", new int[4], new[] { snatcher }, new[] { 0f });
        var trigger = Make("TutorialTrigger", y: -3, w: 2, h: 1.2f, trigger: true).AddComponent<TutorialTriggerScript>();
        // The three hints start inactive, and the trigger is at y -3, just above the ground's top
        // at -3.5.
        trigger.tutorialHint = new[] { Make("Hint0", active: false), Make("Hint1", active: false), Make("Hint2", active: false) };
        Make("TutorialLock").AddComponent<CheckIfWasInTutorial>().whatTutorialToLock = "Tutorial";
    }

    /// <summary>
    /// A level: characters spawn above the ground at y -3.5, rest there, and jump up through EnableDeath
    /// (y -1); jumps of 3.75 or more reach the after-jump trigger (y 1.5).
    /// </summary>
    static void Level(string unlock, int[] quotas, GameObject[] kinds, float[] spawnPoints)
    {
        MainCamera();
        // The ground is centred at y -4 and is 1 high, so its top is at -3.5, where characters
        // rest.
        Make("Ground", "Ground", 0, -4, w: 14, h: 1);
        // At 30 wide the destroy trigger at y -7 is more than twice the ground's 14, so it catches
        // anything that falls off the ground's ends.
        Make("DestroyAnyCollider", "DestroyAnyCol", 0, -7, w: 30, h: 1, trigger: true).AddComponent<DestroyAnyObject>();
        Make("EnableDeath", "EnableDeath", 0, -1, w: 14, h: 0.5f, trigger: true).AddComponent<EnableDeath>();
        var afterJump = Make("AfterJumpDeath", "AfterJumpDeathTrigger", 0, 1.5f, w: 14, h: 0.5f, trigger: true).AddComponent<AFterJumpDeath>();
        afterJump.morcovMinus = Effect("MorcovMinus");

        var manager = Make("GameManager", "GameManager");
        var game = manager.AddComponent<GameManager>();
        var mission = manager.AddComponent<MissionManager>();
        game.gameTimer = 60f;
        game.levelName = Make("LevelName", y: 4.5f).AddComponent<Text>();
        game.m_scoreText = Make("Score", "InterfaceElement", -3, 4.5f).AddComponent<Text>();
        game.m_howMuchLives = Make("Carrots", "InterfaceElement", 4, 4.5f).AddComponent<Text>();
        // textMorcov and morcovObject are the same object. Its transform is also where the
        // after-jump and touch minus effects are placed.
        game.textMorcov = game.morcovObject = Make("Morcov", "InterfaceElement", 5, 4.5f);
        afterJump.effectPosition = game.textMorcov.transform;
        // MenuButton clicks go to GameManager, and menuSprites holds Menu at index 0 and Close at
        // index 1.
        game.menuSP = Make("MenuButton", "InterfaceElement", 6, 4.5f, click: manager).AddComponent<Image>();
        game.menuSprites = new[] { new Sprite { name = "Menu" }, new Sprite { name = "Close" } };
        var timer = Make("Timer", "Timer", 0, 3.5f);
        timer.AddComponent<RectTransform>();
        game.timerText = timer.AddComponent<Text>();
        // The timer's Animator is added disabled.
        timer.AddComponent<Animator>().enabled = false;

        game.m_Menu = Make("PauseMenu", active: false);
        var pause = game.m_Menu.AddComponent<LevelManager>();
        // The pause toggles, Restart and Quit click through to PauseMenu's own LevelManager, while
        // Resume goes to GameManager.
        pause.active_Notactive_Button = Toggles(game.m_Menu, game.m_Menu);
        pause.buttonsSprites = new[] { new Sprite { name = "Active" } };
        Make("Resume", y: -2, parent: game.m_Menu, click: manager);
        Make("Restart", y: -3, parent: game.m_Menu, click: game.m_Menu);
        Make("Quit", y: -4, parent: game.m_Menu, click: game.m_Menu);
        game.m_gameOverpanel = Make("GameOverPanel", active: false);
        Make("BuyMenuButton", y: -1, parent: game.m_gameOverpanel, click: manager);
        Make("RestartButton", y: -2, parent: game.m_gameOverpanel, click: manager);
        game.showWinPanel = Make("WinPanel", active: false);
        game.highScoreText = Make("HighScore", y: 1, parent: game.showWinPanel).AddComponent<Text>();
        Make("NextButton", y: -1, parent: game.showWinPanel, click: manager);
        Make("WhyLost", "WhyLost").AddComponent<CheckWhyULost>();
        // These two panels are active, tagged and unparented.
        Make("TimeIsOverPanel", "TimeIsOverPanel", y: 1);
        Make("CarrotsAreOverPanel", "CarrotsAreOverPanel", y: 1);
        var buyMenu = Make("BuyMenu", "BuyMenu");
        Make("BuyButton", "BuyButton", -2, 1, buyMenu, click: manager);
        Make("AdvertButton", "AdvertButton", 2, 1, buyMenu, click: manager);
        var store = Make("Store", y: -1, parent: buyMenu);
        store.AddComponent<CallBuying>();
        store.AddComponent<BuyCarrots>();
        Make("ResumeButton", y: -2, parent: buyMenu, click: manager);
        Make("BackButton", y: -3, parent: buyMenu, click: manager);
        Make("Purchaser").AddComponent<Purchaser>();

        // The panel starts off screen at y 8. firstMove brings it to y 1, and moveBack, which
        // starts disabled, takes it to the corner (-5, 3.5). Both moves take 0.5 s.
        var panel = Make("MissionPanel", y: 8);
        var moving = panel.AddComponent<MoveMission>();
        moving.startExplosionPrefab = Effect("StartExplosion");
        moving.firstMove = panel.AddComponent<iTweenMoveTo>();
        moving.firstMove.moveToPosition = Make("MissionCenter", y: 1).transform;
        moving.moveBack = panel.AddComponent<iTweenMoveTo>();
        moving.moveBack.moveToPosition = Make("MissionCorner", x: -5, y: 3.5f).transform;
        moving.moveBack.enabled = false;
        foreach (var move in new[] { moving.firstMove, moving.moveBack })
        {
            move.time = 0.5f;
            move.toMove = true;
        }
        // Index i gives x = 2i - 3, so Simple, Long, Fat and Thrower sit at -3, -1, 1 and 3. Each
        // has a Done and a Tick image that start disabled.
        var labels = new[] { "Simple", "Long", "Fat", "Thrower" }.Select((n, i) => Make(n + "Left", x: 2 * i - 3, parent: panel)).ToArray();
        foreach (var label in labels)
        {
            Make(label.name + "Done", parent: label).AddComponent<Image>().enabled = false;
            Make(label.name + "Tick", parent: label).AddComponent<Image>().enabled = false;
        }
        mission.howManyRabbitsLeftSimple = labels[0].AddComponent<Text>();
        mission.howManyRabbitsLeftLong = labels[1].AddComponent<Text>();
        mission.howManyRabbitsLeftFat = labels[2].AddComponent<Text>();
        mission.howManyRabbitsLeftThrower = labels[3].AddComponent<Text>();
        // quotas[i] goes to the label at index i, so the caller's array order must be Simple,
        // Long, Fat, Thrower.
        mission.howMuchSimpleRabbits = quotas[0];
        mission.howMuchLongRabbits = quotas[1];
        mission.howMuchFatRabbits = quotas[2];
        mission.howMuchThrowRabbits = quotas[3];

        var spawner = Make("WaveSpawner").AddComponent<WaveSpawner>();
        spawner.AllCharacters = kinds;
        // Each spawn x becomes one SpawnPoint at y -2 with a howLongIsNotActive of 2 s. The
        // spawner holds their transforms in the same order as spawnPoints.
        spawner.spawnPoints = spawnPoints.Select(x => Make("SpawnPoint", x: x, y: -2)).ToArray()
            .Select(p => { p.AddComponent<spawnPointActiveTime>().howLongIsNotActive = 2f; return p.transform; }).ToArray();
        spawner.timeBetweenRabbits = 1f;
        spawner.whatLevelToUnlock = unlock;
        // The waves array is empty.
        spawner.waves = new WaveSpawner.Wave[0];

        var touch = Make("TouchController").AddComponent<TouchController>();
        // catcherPrefs holds CatcherRight at index 0 and CatcherLeft at index 1.
        touch.catcherPrefs = new[] { Effect("CatcherRight"), Effect("CatcherLeft") };
        touch.explosionPref = Effect("Explosion");
        touch.tapExploPref = Effect("TapExplosion");
        touch.minusEffect = Effect("MinusOne");
        touch.minusPosition = game.textMorcov.transform;
        var slider = Make("ScoreSlider", "ScoreSlider", -4, 4);
        Make("AllGlow", "AllGlow", parent: slider);
        var bar = Make("BarSlider", "BarSlider", -4, 4, w: 0.4f, h: 0.2f);
        bar.AddComponent<RectTransform>();
        bar.AddComponent<Rigidbody2D>().gravityScale = 0f;
        Make("UISliderEffect", "UISLIDEREFFECT", -4, 4).AddComponent<ParticleSystem>();
        touch.sliderBarParts = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The glow objects are named "Glow", then "Glow (1)" to "Glow (4)". Each segment keeps
            // that name as a string, not a reference to the object.
            string glow = i == 0 ? "Glow" : "Glow (" + i + ")";
            // The step is 0.45 from -4, so i = 0 to 4 gives x -3.55, -3.1, -2.65, -2.2 and -1.75.
            float x = -4 + 0.45f * (i + 1);
            Make("Shine", parent: Make(glow, "GlowBarParts", x, 4), active: false);
            // Part i starts inactive, and segment i holds that same object as showPartOfSlider.
            touch.sliderBarParts[i] = Make("Part" + i, x: x, y: 4, active: false);
            var segment = Make("Segment" + i, x: x, y: 4, w: 0.1f, h: 0.2f, trigger: true).AddComponent<SliderEffectSpawn>();
            segment.showPartOfSlider = touch.sliderBarParts[i];
            segment.glowBarName = glow;
        }
    }
}
