/*
 * Plays a mission intro. While doMoving is set, game time runs at 0.3, the wave timer is paused
 * and timer counts down from 3. At zero the intro starts GameManager's timer, spawns a start
 * explosion, swaps the iTween move components, shrinks the panel and restores normal time.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveMission : MonoBehaviour
{

    public GameObject startExplosionPrefab;
    public iTweenMoveTo firstMove;
    public iTweenMoveTo moveBack;

    private RectTransform scaleOfTimer;
    private GameObject timerObj;

    public float timer = 3;
    private bool doMoving = true;
    private GameManager m_GameManager;
    private Text timerText;

    private bool changeColorToWhite;
    private bool startTimerMilisseconds;

    // Use this for initialization
    void Start()
    {
        timerObj = GameObject.FindGameObjectWithTag("Timer");
        scaleOfTimer = timerObj.GetComponent<RectTransform>();
        timerText = timerObj.GetComponent<Text>();
        timerText.enabled = false;
        m_GameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        MoveMissionPanel();
    }

    private void MoveMissionPanel()
    {
        if (doMoving == true)
        {
            WaveSpawner.putTimerOnPause = true;
            // deltaTime is scaled by timeScale, so at 0.3 the default 3 seconds of countdown take
            // about 10 real seconds.
            timer -= Time.deltaTime;
            Time.timeScale = 0.3f;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            if (timer <= 0.3f)
            {
                timerText.enabled = true;
            }
            if (timer <= 0f)
            {
                startTimerMilisseconds = true;
                m_GameManager.launchTheTimer = true;
                WaveSpawner.putTimerOnPause = false;
                Instantiate(startExplosionPrefab, new Vector3(0f, 1.8f, 0f), Quaternion.identity);
                firstMove.enabled = false; // stop
                moveBack.enabled = true; // start

                if(AudioManager.instance != null)
                {
                    AudioManager.instance.Play("StartMission");
                }

                gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Time.timeScale = 1;
                doMoving = false;
            }
        }

        // Runs each frame after the countdown branch. An active menu therefore overrides the 0.3
        // with 0, and the countdown stalls because scaled deltaTime is then 0.
        if (m_GameManager.m_Menu.gameObject.activeSelf == true)
        {
            Time.timeScale = 0;
        }
        if (startTimerMilisseconds == true)
        {
            m_GameManager.TimerMiliseconds();
        }

    }

    public void ShowTimerFunc(Color startCol, Color endCol)
    {
        float t = 5f;
        // Blends from startCol by deltaTime times 5, about 0.083 at 60 fps and normal time, so the
        // result stays close to startCol.
        timerText.color = Color.Lerp(startCol, endCol, Time.deltaTime * t);
    }
}
