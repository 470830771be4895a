/*
 * Spawns characters on a countdown and decides how the level ends. Update counts rabbitCountDown
 * down unless putTimerOnPause is set, and checks for a win or loss every frame. On every third
 * frame, once the countdown is done, it calls RandomSpawnPoint, which offers each spawn point to
 * SpawnEnemy2 in turn. A spawn disables its point, remembers it as the last one and restarts the
 * countdown; spawnPointActiveTime later reactivates the point. The static flags are shared with
 * other scripts and reset in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class WaveSpawner : MonoBehaviour
{
    public static bool putTimerOnPause;
    GameManager m_GameManager;
    MissionManager m_MissionManager;

    public static bool uWon = false;
    public static bool spawnIsActive = true;

    public GameObject[] AllCharacters;
    Transform _sp;
    Transform lastSpawnPoint;
    int interval = 3;
    float searchCountdown = 0.2f;
    public string whatLevelToUnlock;
    CheckWhyULost m_checkWhyLost;
    public enum SpawnState { SPAWNING, WAITING, COUNTING }
    [System.Serializable]

    public class Wave
    {
        public string name;
        public GameObject[] enemy;
        public int count;
        public float rate;

    }
    public Wave[] waves;
    public Transform[] spawnPoints;
    int nextWave = 0;

    public float timeBetweenWaves;
    private float waveCountDown;

    public float timeBetweenRabbits;
    public float rabbitCountDown;
    private void Awake()
    {
        m_GameManager = FindObjectOfType<GameManager>();
        
    }
    void Start()
    {
        // Relies on the GameManager found in Awake; the MissionManager must sit on the same
        // object.
        m_MissionManager = m_GameManager.GetComponent<MissionManager>();
        rabbitCountDown = timeBetweenRabbits;
        waveCountDown = timeBetweenWaves;
        uWon = false;
        spawnIsActive = true;

        // Throws in Start if no active object is tagged WhyLost.
        m_checkWhyLost = GameObject.FindGameObjectWithTag("WhyLost").GetComponent<CheckWhyULost>();
    }

   
    void Update()
    {
      
        // The spawn countdown stands still while putTimerOnPause is set.
        if (putTimerOnPause == false)
        {
            rabbitCountDown -= Time.deltaTime;
        }

        CheckWonOrNot();
       
        // With interval 3 the countdown is checked only on frames divisible by 3, so a spawn can
        // come up to two frames after the countdown reaches zero.
        if (Time.frameCount % interval == 0)
        {
            if (rabbitCountDown <= 0 && spawnIsActive == true)
            {
                RandomSpawnPoint();
            }
        }
    }

    void CheckWonOrNot()
    {
        // A win needs the timer at -1 or below and every quota at 0 or below. uWon limits
        // WonFunction to one call and keeps GameOver from following a win.
        if (m_GameManager.gameTimer <= -1 && uWon == false &&
            m_MissionManager.howMuchFatRabbits <= 0 &&
            m_MissionManager.howMuchLongRabbits <= 0 &&
            m_MissionManager.howMuchSimpleRabbits <= 0 &&
            m_MissionManager.howMuchThrowRabbits <= 0
            )
        {
            m_GameManager.WonFunction(whatLevelToUnlock);
            m_checkWhyLost.HidePanels();
            uWon = true;
        }
        else if (m_GameManager.gameTimer <= -1 && uWon == false)
        {
            // Time ran out while a quota was still above 0.
            m_GameManager.GameOver();
        }
        else if (GameManager.howMuchLifes <= 0)
        {
            // Lives at 0 or below end the game whether or not uWon is set.
            m_GameManager.GameOver();
        }
      
    }

    /// <summary>
    /// Restarts the wave delay and steps nextWave round the waves array: with 3 waves it goes 0, 1,
    /// 2, 0.
    /// </summary>
    void WaveCompleted()
    {
        waveCountDown = timeBetweenWaves;

        if (nextWave + 1 > waves.Length - 1)
        {
            nextWave = 0;
        }
        else
        {
            nextWave++;
        }
    }

 

    void SpawnEnemy2(GameObject _enemy, Transform currentPos, Transform previousPos)
    {
        // Works on the _sp field, which RandomSpawnPoint sets just before the call; every spawn
        // point needs a spawnPointActiveTime component.
        if (_sp.transform.gameObject.GetComponent<spawnPointActiveTime>().isSpawnPointActive == true &&
            rabbitCountDown <= 0 
          )
        {
            // Resetting the countdown blocks the remaining points in this pass, so each call
            // spawns at most one character. The point of the last spawn is skipped.
            if (_sp != previousPos)
            {
                 // Disabling the point keeps it out of use until spawnPointActiveTime reactivates
                 // it after howLongIsNotActive seconds.
                 _sp.transform.gameObject.GetComponent<spawnPointActiveTime>().isSpawnPointActive = false;
                Instantiate(_enemy, _sp.position, _sp.rotation);
                lastSpawnPoint = _sp;
                rabbitCountDown = timeBetweenRabbits;
            }           
        }
    }
    /// <summary>
    /// Points are tried in array order, not at random; only the character is random. Example: with
    /// points A, B and C all active and the last spawn at A, B gets the spawn.
    /// </summary>
    void RandomSpawnPoint() //check if we can spawn now or not (if previous position is not equal new one)
    {
        Transform previousPosition = lastSpawnPoint;
        BoxCollider2D colliderToDisableForKuzya = GameObject.FindGameObjectWithTag("AfterJumpDeathTrigger").GetComponent<BoxCollider2D>();

        for (int i = 0; i < spawnPoints.Length; i++)
        {
                // With less than 3 seconds left no point is tried; at 0.01 or below the
                // AfterJumpDeathTrigger collider is switched off instead.
                if (m_GameManager.gameTimer >= 3f)
                {
                    _sp = spawnPoints[i];
     
                    // Int Random.Range excludes the upper bound, so any AllCharacters index can be
                    // picked; the array needs at least one entry.
                    SpawnEnemy2(AllCharacters[Random.Range(0, AllCharacters.Length)], _sp, previousPosition);

                }
                else
                {
                    Debug.Log("The End Is Coming");
                    if (m_GameManager.gameTimer <= 0.01f)
                    {
                        colliderToDisableForKuzya.enabled = false;
                    }
                    
                }
        
        }


    }

}
