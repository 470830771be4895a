/*
 * Runs a level: it holds the shared carrot count and score in static fields and drives the
 * countdown, pause menu, win and game-over flows, and the buy menu shown after losing. Awake finds
 * scene objects by tag, so those objects must be active then, and it loads the carrot count from a
 * JSON file in persistentDataPath. Scene changes, restarts and buy-menu steps write the count back
 * through SaveToDisk. Other scripts, such as AFterJumpDeath and AdManager, change howMuchLifes
 * directly and call the static add and save methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all scripts. Awake overwrites it from the save file, and 100 is also the value
    /// used when no file exists.
    /// </summary>
    public static int howMuchLifes = 100;

    private bool startSlomo;
    bool wasGameOver = false;
    bool countingMorcov;

    public static GameObject m_ground;
    public static GameObject buyMenu;
    public GameObject morcovObject;

    GameObject afterJumpDTrigger;
    /// <summary>
    /// Collider of the after-jump trigger. It is turned off during game over and turned back on
    /// after the buy menu.
    /// </summary>
    BoxCollider2D colliderAfterJumpDTrigger;

    public Image menuSP;
    public Sprite[] menuSprites;
    Button buyButton;
    public static Button advertButton;
    
    Vector3 cameraPosition;

    private CheckWhyULost m_checkWhyLost;

    /// <summary>
    /// Static, so it survives scene loads; Awake resets it to 0.
    /// </summary>
    [HideInInspector] public static float score;
    public static float HighScore;
    public static float LastHighScore;

    /// <summary>
    /// Seconds left. Countdown lowers it by 1 per second of scaled time, and -1 marks time over.
    /// </summary>
    public float gameTimer;

    public Text levelName;
    public Text highScoreText;
    public Text m_scoreText, m_howMuchLives, timerText;
    public GameObject textMorcov;
    public GameObject m_Menu, m_gameOverpanel;

    
    public static GameObject staticGameOverPanel;

    [HideInInspector] public bool inMenu;

    public GameObject destroyCol;
    public GameObject showWinPanel;

    GameObject[] interfaceElements;
    GameObject timer;
    Animator timerAnimator;

    /// <summary>
    /// Reset in Awake. The menu and CheckWhyULost read WaveSpawner.uWon, not this field.
    /// </summary>
    public static bool uWon;
    public bool launchTheTimer;
    private bool disableFreeCarrots;

    int interval = 3;
    
    float miliseconds = 10;
    /// <summary>
    /// 600 seconds: the wait before free carrots can be taken again.
    /// </summary>
    float disableFreeCarrotsDuration = 600;

    

    private void Awake()
    {
        if(timerText != null)
        timerText.text = FormatTime(gameTimer);

        // These tag lookups only find active objects, so every tagged object must be active at
        // load. Several are hidden again right here.
        m_checkWhyLost = GameObject.FindGameObjectWithTag("WhyLost").GetComponent<CheckWhyULost>();

        destroyCol = GameObject.FindGameObjectWithTag("DestroyAnyCol");
        destroyCol.SetActive(false);

        interfaceElements = GameObject.FindGameObjectsWithTag("InterfaceElement");

        timer = GameObject.FindGameObjectWithTag("Timer");
        timerAnimator = timer.GetComponent<Animator>();

        afterJumpDTrigger = GameObject.FindGameObjectWithTag("AfterJumpDeathTrigger");

        colliderAfterJumpDTrigger = afterJumpDTrigger.GetComponent<BoxCollider2D>();

        m_ground = GameObject.FindGameObjectWithTag("Ground");

        staticGameOverPanel = m_gameOverpanel;

        // Kept so that closing the menu can put the camera back after a shake moved it.
        cameraPosition = Camera.main.gameObject.transform.position;

        // timeScale carries over between scenes, so a level left while paused would otherwise
        // start frozen.
        Time.timeScale = 1f;

        buyMenu = GameObject.FindGameObjectWithTag("BuyMenu");
        buyButton = GameObject.FindGameObjectWithTag("BuyButton").GetComponent<Button>();
        advertButton = GameObject.FindGameObjectWithTag("AdvertButton").GetComponent<Button>();

        buyMenu.SetActive(false);

        CheckTheCarrots();

        uWon = false;

        score = 0;

        if(levelName != null)
        levelName.text = SceneManager.GetActiveScene().name;

        
    }

    static void CheckTheCarrots()
    {
        LoadFromDisk();
      
    }

    void Start()
    {

        m_howMuchLives.text = string.Empty + howMuchLifes;
        m_scoreText.text = string.Empty + score;

        if(menuSP!= null)
            menuSP.sprite = menuSprites[0];

        Movement.movementEverywhere = true;
    }
    
    private void Update()
    {
        // Saves the carrot count while the Home or Menu key is held.
        SaveHomeButton();

        if (startSlomo)
        {
            TurnOnSlomo();
        }

        // Started by name so that StopCoroutine with the same string can stop it. The flag is
        // cleared so that each request starts only one countdown.
        if (launchTheTimer)
        {
            StartCoroutine("Countdown");
            launchTheTimer = false;
        }
       
        

        // Stops the countdown once it passes zero, leaving the timer at -1.
        if (gameTimer <= -1)
        {
          StopCoroutine("Countdown");
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowHideMenu();
        }

        // Refreshes the carrot label and score text on every 3rd frame instead of every frame. The
        // label is left to MorcovEffect while it counts up.
        if (Time.frameCount % interval == 0)
        {
            if (!countingMorcov)
                HowMuchLifesRed();
            m_scoreText.text = string.Empty + score;
        }
       

    }

    public void HowMuchLifesRed()
    {
        // Three or fewer shows in red: 3 is red, 4 is white.
        if (howMuchLifes <= 3)
        {
            m_howMuchLives.text = string.Empty + howMuchLifes;
            m_howMuchLives.color = Color.red;
        }
        else
        {
            m_howMuchLives.text = string.Empty + howMuchLifes;
            m_howMuchLives.color = Color.white;
        }
    }


    public void TimerMiliseconds()
    {
        if(timerText != null)
        {
            // Cycles 10, 9 … 0 and back to 10. The label only gets minutes and seconds from
            // FormatTime.
            if (miliseconds <= 0)
            {
                miliseconds = 10;
            }
            else
            {
                miliseconds--;
            }

            timerText.text = FormatTime(gameTimer);
        }

        // During the last ten seconds the timer animator runs; above ten it is switched off.
        if (gameTimer <= 10)
        {
            timerAnimator.enabled = true;
        }
        else if (gameTimer > 10)
        {
            timerAnimator.enabled = false;
        }
    }

    string FormatTime(float time)
    {
        // Example: 125.7 truncates to 125, giving 2 and 5 and the text "   02:05" with three
        // leading spaces. At -1 the parts are 0 and -1, shown as "   00:-01".
        int intTime = (int)time;
        int minutes = intTime / 60;
        int seconds = intTime % 60;

        string timeString = string.Format("   {0:00}:{1:00}", minutes, seconds);

        return timeString;
    }

    /// <summary>
    /// Loops until stopped by name. Each pass waits one second of scaled time, so it halts while
    /// timeScale is 0.
    /// </summary>
    IEnumerator Countdown()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);
            gameTimer--;
        }
    }

    /// <summary>
    /// Unlocks the named level in PlayerPrefs and records this run's score as HighScore. It then
    /// freezes time, camera shake and movement behind the win panel.
    /// </summary>
    public void WonFunction(string whatLevelToUnlock)
    {
        PlayerPrefs.SetInt(whatLevelToUnlock, 1);

        HighScore = score;

        CheckScore();

       

        iTween.Stop(Camera.main.gameObject);

        Time.timeScale = 0;
        showWinPanel.SetActive(true);

        Movement.movementEverywhere = false;
    }

    /// <summary>
    /// Keeps the larger of this run's HighScore and the stored LastGameHighScore. A larger stored
    /// value is copied back and shown; a larger run value is written under both keys and shown,
    /// e.g. stored 40 and run 55 store and show 55. Equal values write nothing and leave the label
    /// as it is. With no stored key, the run value is stored and shown.
    /// </summary>
    public void CheckScore()
    {
        if (PlayerPrefs.HasKey("LastGameHighScore"))
        {
            LastHighScore = PlayerPrefs.GetFloat("LastGameHighScore");

            if (LastHighScore > HighScore)
            {
                HighScore = LastHighScore;
                highScoreText.text = PlayerPrefs.GetFloat("LastGameHighScore").ToString();
            }
            else if (HighScore > LastHighScore)
            {
                LastHighScore = HighScore;
                PlayerPrefs.SetFloat("LastScore", HighScore);
                highScoreText.text = PlayerPrefs.GetFloat("LastScore").ToString();
                PlayerPrefs.SetFloat("LastGameHighScore", HighScore);
            }
            
        }
        else
        {
            PlayerPrefs.SetFloat("LastScore", HighScore);
            highScoreText.text = PlayerPrefs.GetFloat("LastScore").ToString();
            PlayerPrefs.SetFloat("LastGameHighScore", HighScore);
        }
    }

    public void LoadNextScene()
    {
        // timeScale carries over into the next scene, so it is restored first. The load needs a
        // scene at the next build index.
        Time.timeScale = 1f;

        SaveTheCarrots();

        CheckScore();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

       
    }

    /// <summary>
    /// Opening freezes time, spawning and movement. Closing restores the camera and lets
    /// TurnOnSlomo ease time back up from 0, unless the level is won: then time and movement stay
    /// frozen behind the win panel.
    /// </summary>
    public void ShowHideMenu()
    {
        if (!m_Menu.gameObject.activeSelf)
        {
            morcovObject.SetActive(false);
            AudioManager.instance.Play("OtherButtons");
            menuSP.sprite = menuSprites[1];
            m_Menu.gameObject.SetActive(true);
            inMenu = true;
            Time.timeScale = 0;
            WaveSpawner.spawnIsActive = false;
            WaveSpawner.putTimerOnPause = true;
            iTween.Stop(Camera.main.gameObject);
            Movement.movementEverywhere = false;

        }
        else if (m_Menu.gameObject.activeSelf)
        {
            morcovObject.SetActive(true);
            AudioManager.instance.Play("OtherButtons");
            menuSP.sprite = menuSprites[0];
            m_Menu.gameObject.SetActive(false);
            inMenu = false;
            Camera.main.gameObject.transform.position = cameraPosition;
            startSlomo = WaveSpawner.uWon == false;
            WaveSpawner.spawnIsActive = true;
            WaveSpawner.putTimerOnPause = false;
            Movement.movementEverywhere = WaveSpawner.uWon == false;
        }
    }
    /// <summary>
    /// Called each frame while startSlomo is set. Steps of 0.02 take about 50 frames to go from 0
    /// to 1, then the value is clamped to 1 and the flag cleared.
    /// </summary>
    public void TurnOnSlomo()
    {
        if (Time.timeScale < 1f)
        {
            Time.timeScale += 0.02f;
        }
        else
        {
            Time.timeScale = 1f;
            startSlomo = false;
        }
    }

    /// <summary>
    /// Saves and checks the score on every call, but the panel logic runs once until
    /// NextButtonAfterBuying clears wasGameOver. Out of carrots is checked before time over, so
    /// with both true the buy-menu path is taken.
    /// </summary>
    public void GameOver()
    {
        iTween.Stop(Camera.main.gameObject);
        SaveTheCarrots();

        CheckScore();

        // Turned off first, so rabbits reaching the after-jump trigger during game over cost no
        // more carrots.
        colliderAfterJumpDTrigger.enabled = false;

        if (wasGameOver == false)
        {
            if (howMuchLifes <= 0)
            {
                m_checkWhyLost.CheckWhyULostFunc();
                m_ground.SetActive(false);
                // Hidden here, then shown again by RestartTheGameAfterBuying after the HUD is
                // cleared.
                m_gameOverpanel.SetActive(false);
                destroyCol.SetActive(true);
                RestartTheGameAfterBuying();
                wasGameOver = true;
            }
            else if(gameTimer <= -1)
            {
                m_checkWhyLost.CheckWhyULostFunc();
                destroyCol.SetActive(true);
                m_ground.SetActive(false);
                m_gameOverpanel.SetActive(true);
                wasGameOver = true;
            }
            
        }
        
        
    }

    /// <summary>
    /// Saves the carrots, then reloads the same scene at normal speed.
    /// </summary>
    public void RestartTheScene()
    {
        Time.timeScale = 1f;
        SaveTheCarrots();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Stops the countdown and hides the timer and every InterfaceElement, leaving only the
    /// game-over panel.
    /// </summary>
    public void RestartTheGameAfterBuying()
    {
        StopCoroutine("Countdown");
        Time.timeScale = 1f;
        SaveTheCarrots();
        m_gameOverpanel.SetActive(true);
        timer.SetActive(false);

        for (int i = 0; i < interfaceElements.Length; i++)
        {
            interfaceElements[i].SetActive(false);
        }

        buyMenu.SetActive(false);

    }

    /// <summary>
    /// Hides the HUD and both loss panels, then opens the buy menu. timeScale is set to 1 even if
    /// the pause menu had it at 0.
    /// </summary>
    public void BuyButtonInMenu()
    {
        for (int i = 0; i < interfaceElements.Length; i++)
        {
            interfaceElements[i].SetActive(false);
        }

        StopCoroutine("Countdown");
        Time.timeScale = 1f;
        SaveTheCarrots();
        timer.SetActive(false);
        m_gameOverpanel.SetActive(false);
        m_checkWhyLost.HidePanels();
        buyMenu.SetActive(true);
    }

    /// <summary>
    /// Undoes the game-over state: it restores the HUD, ground and after-jump trigger, clears
    /// wasGameOver so GameOver can run again, restarts the countdown and counts the carrot label up
    /// to the current value.
    /// </summary>
    public void NextButtonAfterBuying()
    {
        SaveTheCarrots();
        // Both loss panels hide only if time is left and carrots are above zero; otherwise the
        // matching panel shows again.
        m_checkWhyLost.CheckWhyULostFunc();
        destroyCol.SetActive(false);
        timer.SetActive(true);

        for (int i = 0; i < interfaceElements.Length; i++)
        {
            interfaceElements[i].SetActive(true);
        }

        buyMenu.SetActive(false);
        m_ground.SetActive(true);
        colliderAfterJumpDTrigger.enabled = true;

        wasGameOver = false;

        StartCoroutine("Countdown");

        m_gameOverpanel.SetActive(false);
        StartCoroutine(MorcovEffect(howMuchLifes));

    }

    /// <summary>
    /// Counts the label from 0 up to the given value. countingMorcov stops Update from overwriting
    /// the label meanwhile. Values up to 5 step every 0.1 s; larger ones step every 0.005 s, which
    /// is at most one step per frame. Example: 3 shows 0, 1, 2, 3 over about 0.4 s.
    /// </summary>
    public IEnumerator MorcovEffect(int howMuchLifes)
    {
        countingMorcov = true;
        if (howMuchLifes <= 5)
        {

            for (int i = 0; i <= howMuchLifes; i++)
            {

                m_howMuchLives.text = string.Empty + i;
                yield return new WaitForSeconds(.1f);

            }
        }
        else
        {
            for (int i = 0; i <= howMuchLifes; i++)
            {

                m_howMuchLives.text = string.Empty + i;
                yield return new WaitForSeconds(.005f);

            }
        }
        countingMorcov = false;
    }

    public void SaveTheCarrots()
    {
        SaveToDisk();
    }

    /// <summary>
    /// Writes only the carrot count, as JSON such as {"howMuchLifes":100}, overwriting
    /// playerInfo.dat.
    /// </summary>
    public static void SaveToDisk()
    {
        PlayerCarrotData data = new PlayerCarrotData();
        data.howMuchLifes = howMuchLifes;

        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));

    }

    /// <summary>
    /// When the file is missing, the count starts at 100 and the file is created at once, so later
    /// loads and adds find it.
    /// </summary>
    public static void LoadFromDisk()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            PlayerCarrotData data = JsonUtility.FromJson<PlayerCarrotData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));


            howMuchLifes = data.howMuchLifes;

        }
        else
        {
            howMuchLifes = 100;
            SaveToDisk();
            Debug.Log("No file exists yet");
        }
    }

    /// <summary>
    /// Nothing happens when the file doesn't exist. The sum uses the in-memory count: 40 plus 25
    /// saves 65.
    /// </summary>
    public static void LoadFromDiskAddCarrots(int howMuchtoAdd)
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            PlayerCarrotData data = JsonUtility.FromJson<PlayerCarrotData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));

            howMuchLifes += howMuchtoAdd;

            SaveToDisk();

        }
    }

    /// <summary>
    /// Carrots are added only by AdManager's result handler, and only when the ad finishes.
    /// </summary>
    public void AddAnyNumberOfCarrots(int numberOfCarrots)
    {
        AdManager.Instance.ShowAd(numberOfCarrots);
    }

    /// <summary>
    /// Allowed once per 600 seconds. The flag blocks repeats and Invoke, which runs on scaled time,
    /// schedules the reset.
    /// </summary>
    public void AddFreeCarrots(int numberOfCarrots)
    {
        if(!disableFreeCarrots)
        {
            buyButton.interactable = false;

            InstantiateCarrotsAdd();

            LoadFromDiskAddCarrots(numberOfCarrots);

            disableFreeCarrots = true;

            Invoke("EnableFreeCarrots", disableFreeCarrotsDuration);
        }

    }

    void EnableFreeCarrots()
    {
        disableFreeCarrots = false;
        buyButton.interactable = true;
    }

    /// <summary>
    /// Loads the effect from the Resources path prefabs/CarrotAddEffect and spawns it at the
    /// prefab's own position.
    /// </summary>
    public static void InstantiateCarrotsAdd()
    {
        GameObject m_CarrotAdd = Resources.Load("prefabs/CarrotAddEffect")as GameObject;

        Instantiate(m_CarrotAdd);
    }

    /// <summary>
    /// GetKey is true on every frame the key is held, so the file is rewritten on each such frame.
    /// </summary>
    public void SaveHomeButton()
    {
        if(Input.GetKey(KeyCode.Home))
        {
            SaveTheCarrots();
        }

        if (Input.GetKey(KeyCode.Menu))
        {
            SaveTheCarrots();
        }
    }
    

}
