using UnityEngine;

public class spawnPointActiveTime : MonoBehaviour
{
    float timer;
    public float howLongIsNotActive;
    public bool isSpawnPointActive = true;
    int interval = 2;

    void Start()
    {
        timer = Time.time;
    }

    /// <summary>
    /// Reactivates the point once more than howLongIsNotActive seconds have passed, checked every
    /// other frame. The time is counted from Start or the last reactivation, not from when the
    /// point was turned off.
    /// </summary>
    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            if (isSpawnPointActive == false && (Time.time - timer) > howLongIsNotActive)
            {


                isSpawnPointActive = true;
                timer = Time.time;

               
            }
        }


    }
}
