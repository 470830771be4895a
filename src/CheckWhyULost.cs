/*
 * Picks which loss panel to show. The time-over panel shows when the game timer has reached -1
 * without a win; otherwise the carrots-over panel shows when the count is zero or less; otherwise
 * both are hidden. Both panels are found by tag in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckWhyULost : MonoBehaviour
{
    GameManager m_gameManager;
    GameObject timeIsOverPanel;
    GameObject carrotsAreOverPanel;
    int interval = 60;

    private void Awake()
    {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        timeIsOverPanel = GameObject.FindGameObjectWithTag("TimeIsOverPanel");
        carrotsAreOverPanel = GameObject.FindGameObjectWithTag("CarrotsAreOverPanel");

        // Tag lookup only finds active objects, so both panels must be active when the scene
        // loads; they are hidden right after being found.
        HidePanels();

    }

    public void CheckWhyULostFunc()
    {
        // Time over is checked first, so with the timer at -1 and no carrots only the time panel
        // shows. The win flag read here is WaveSpawner's.
        if (m_gameManager.gameTimer <= -1 && WaveSpawner.uWon == false)
        {
            timeIsOverPanel.SetActive(true);
        }
        else if (GameManager.howMuchLifes <= 0)
        {
            carrotsAreOverPanel.SetActive(true);
        }
        else
        {
            HidePanels();
        }
    }
    
    public void HidePanels()
    {
        timeIsOverPanel.SetActive(false);
        carrotsAreOverPanel.SetActive(false);
    }

}
