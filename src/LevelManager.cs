/*
 * Drives a level's menu and pause UI and its scene loading. Buttons call the public methods to
 * load scenes by build index, to show or hide a quit confirmation, to open or close an options
 * panel that freezes time and halts movement and spawning, and to toggle music, sound and
 * vibration. Each toggle button shows its state through image alpha: Awake caches the colors, the
 * mute methods flip alpha and the AudioManager flag together, and Update re-syncs alpha from those
 * flags every third frame. Quitting to the menu or the system also has GameManager save carrots
 * and check the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    private int counter;
    public GameObject exit_But;
    public GameManager m_GameManager;

    public GameObject[] hideShadows;
    public GameObject[] yes_no_but;
    public GameObject areUsurePanel;

    public GameObject restart;
    public GameObject options;
    public GameObject start;
    public GameObject mainMenu;
    public GameObject optionsMenu;

    public GameObject[] active_Notactive_Button;
    //indexes -> 0 - musicIsOnOFF, 1 - soundIsOnOrOFF, 2 - isVibratingOnOff
    public Sprite[] buttonsSprites; //index 0 - active
    /// <summary>
    /// Cached colors of the three toggle images. Only their alpha is changed afterwards, so the RGB
    /// values set in the editor are kept whenever the color is written back.
    /// </summary>
    private Color newColorOfMusicButton, newColorOfSoundsButton, newColorOfvibration;

    /// <summary>
    /// Update syncs the toggle visuals when frameCount divides by this, so with 3 the sync runs on
    /// frames 0, 3, 6 and so on.
    /// </summary>
    private int interval = 3;

    void Awake()
    {
        // Time scale is global and outlives scene loads, and ShowOptions sets it to 0, so it is
        // reset here to start the scene at normal speed.
        Time.timeScale = 1;
        m_GameManager = FindObjectOfType<GameManager>();

        // Awake runs before any Update, so these colors exist before the first sync. The array
        // needs at least three entries, each with an Image.
        newColorOfMusicButton = active_Notactive_Button[0].GetComponent<Image>().color;
        newColorOfSoundsButton = active_Notactive_Button[1].GetComponent<Image>().color;
        newColorOfvibration = active_Notactive_Button[2].GetComponent<Image>().color;
    }

    public void LoadNextScene()
    {
        // Uses build order, so the scene that follows this one in the build list is loaded.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void LoadCurentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }


    // On every 3rd frame
    private void Update()
    {
        if (Time.frameCount % interval == 0)
        {
            AudioManagerControlbuttons();
        }
    }
    private void AudioManagerControlbuttons()
    {
        // Alpha 1 shows the button's image and alpha 0 hides it. The same pattern follows for
        // sound at index 1 and vibration at index 2.
        if (AudioManager.MusicIsOnOFF == true) // if active
        {
            newColorOfMusicButton.a = 1f;
            active_Notactive_Button[0].GetComponent<Image>().color = newColorOfMusicButton;
        }
        else if (AudioManager.MusicIsOnOFF == false)
        {
            newColorOfMusicButton.a = 0f;
            active_Notactive_Button[0].GetComponent<Image>().color = newColorOfMusicButton;
        }

        if (AudioManager.SoundIsOnOFF == true) // if active
        {
            newColorOfSoundsButton.a = 1f;
            active_Notactive_Button[1].GetComponent<Image>().color = newColorOfSoundsButton;
        }
        else if (AudioManager.SoundIsOnOFF == false)
        {
            newColorOfSoundsButton.a = 0f;
            active_Notactive_Button[1].GetComponent<Image>().color = newColorOfSoundsButton;
        }


        if (AudioManager.VibrationIsOn == true) // if active
        {
            newColorOfvibration.a = 1f;
            active_Notactive_Button[2].GetComponent<Image>().color = newColorOfvibration;
        }
        else if (AudioManager.VibrationIsOn == false)
        {
            newColorOfvibration.a = 0f;
            active_Notactive_Button[2].GetComponent<Image>().color = newColorOfvibration;
        }
    }

    /// <summary>
    /// Reloads saved data and zeroes the current score before loading build index 2, so play starts
    /// from the stored state with a fresh score.
    /// </summary>
    public void LoadScene()
    {
        GameManager.LoadFromDisk();
        GameManager.score = 0;
        AudioManager.instance.Play("OtherButtons");
        SceneManager.LoadScene(2);
    }

    public void QuitGame()
    {
        // Quitting may be pressed from the paused options panel, so normal time is restored first.
        Time.timeScale = 1;
        AudioManager.instance.Play("OtherButtons");
        SceneManager.LoadScene(1);
        m_GameManager.SaveTheCarrots();
        m_GameManager.CheckScore();
    }

    public void QuitGameToSystem()
    {
        AudioManager.instance.Play("OtherButtons");
        Application.Quit();
        // m_GameManager comes from FindObjectOfType in Awake and is null in a scene with no
        // GameManager, so saving is skipped then.
        if (m_GameManager != null)
        {
            m_GameManager.SaveTheCarrots();
            m_GameManager.CheckScore();
        }
    }

    public void Show_Yes_No()
    {
        AudioManager.instance.Play("OtherButtons");
        yes_no_but[0].SetActive(true);
        yes_no_but[1].SetActive(true);
        areUsurePanel.SetActive(true);
        exit_But.SetActive(false);

        restart.SetActive(false);
        options.SetActive(false);
       
        // With no shadow array assigned the method ends here, so start keeps its current state.
        // Hide_Yes_No has the same early return.
        if (hideShadows == null)
        {
            return;
        }
        for (int i = 0; i < hideShadows.Length; i++)
        {
            hideShadows[i].SetActive(false);
        }
        // start is optional. When it is unassigned the method just returns.
        if (start != null)
        {
            start.SetActive(false);
        }
        else
        {
            return;
        }
    }
    public void Hide_Yes_No()
    {
        yes_no_but[0].SetActive(false);
        yes_no_but[1].SetActive(false);
        areUsurePanel.SetActive(false);
        exit_But.SetActive(true);

        restart.SetActive(true);
        options.SetActive(true);

        if (hideShadows == null)
        {
            return;
        }
        for (int i = 0; i < hideShadows.Length; i++)
        {
            hideShadows[i].SetActive(true);
        }
        if (start != null)
        {
            start.SetActive(true);
        }
        else
        {
            return;
        }
    }



    public void ShowOptions()
    {
        AudioManager.instance.Play("OtherButtons");
        yes_no_but[0].SetActive(false);
        yes_no_but[1].SetActive(false);
        areUsurePanel.SetActive(false);
        exit_But.SetActive(false);
        // Rabbits stop through the static movementEverywhere flag and spawning stops through
        // WaveSpawner. Time scale 0 freezes time-based motion. HideOptions only swaps the panels
        // back, while SetTimeScaleToOne or a scene load, whose Awake sets the scale, restores
        // time.
        Movement.movementEverywhere = false;
        WaveSpawner.spawnIsActive = false;
        Time.timeScale = 0;

        restart.SetActive(false);
        options.SetActive(false);
        mainMenu.SetActive(false);
        optionsMenu.SetActive(true);

        if (start != null)
        {
            start.SetActive(false);
        }
        else
        {
            return;
        }
    }

    public void HideOptions()
    {
        AudioManager.instance.Play("OtherButtons");
        yes_no_but[0].SetActive(false);
        yes_no_but[1].SetActive(false);
        areUsurePanel.SetActive(false);
        exit_But.SetActive(true);

        restart.SetActive(true);
        options.SetActive(true);
        mainMenu.SetActive(true);
        optionsMenu.SetActive(false);

        if (start != null)
        {
            start.SetActive(true);
        }
        else
        {
            return;
        }
    }


    public void MuteMusic()
    {
        AudioManager.instance.Play("OtherButtons");

        // Flips alpha: 0 becomes 1 and any other value becomes 0. For example, a half-transparent
        // 0.5 counts as on and is switched off.
        newColorOfMusicButton.a = newColorOfMusicButton.a == 0 ? newColorOfMusicButton.a = 1f : newColorOfMusicButton.a = 0f;
        active_Notactive_Button[0].GetComponent<Image>().color = newColorOfMusicButton;
        // Sets the override to buttonsSprites[0], the active sprite, on every press. The sound and
        // vibration toggles keep their sprites.
        active_Notactive_Button[0].GetComponent<Image>().overrideSprite = buttonsSprites[0]; 

        // The AudioManager mute and MusicIsOnOFF are flipped separately. They must stay in step,
        // because the Update sync redraws alpha from the flag alone.
        AudioManager.instance.MuteUnmuteSomethng("MainTheme");

        AudioManager.MusicIsOnOFF = !AudioManager.MusicIsOnOFF;
    }
    public void MuteSound()
    {
        AudioManager.instance.Play("OtherButtons");

        newColorOfSoundsButton.a = newColorOfSoundsButton.a == 0 ? newColorOfSoundsButton.a = 1f : newColorOfSoundsButton.a = 0f;
        active_Notactive_Button[1].GetComponent<Image>().color = newColorOfSoundsButton;
        AudioManager.instance.MuteUnmuteSomethng("OtherButtons");

        AudioManager.SoundIsOnOFF = !AudioManager.SoundIsOnOFF;
    }
    public void VibrationOnOff()
    {
        AudioManager.instance.Play("OtherButtons");

        newColorOfvibration.a = newColorOfvibration.a == 0 ? newColorOfvibration.a = 1f : newColorOfvibration.a = 0f;
        active_Notactive_Button[2].GetComponent<Image>().color = newColorOfvibration;

        // Vibration has no sound to mute, so only the flag and the button alpha change.
        AudioManager.VibrationIsOn = !AudioManager.VibrationIsOn;
    }

    public void WhatLevelToLoad(int indexOfLevel)
    {
        SceneManager.LoadScene(indexOfLevel);
    }

    /// <summary>
    /// Static, so scripts with no LevelManager reference can load a scene by index, as the Escape
    /// handler does with index 1.
    /// </summary>
    public static void WhatLevelToLoadStatic(int indexOfLevel)
    {
        SceneManager.LoadScene(indexOfLevel);
    }
}
