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
    /// other frame. The time is counted from the last frame the point was seen active.
    /// </summary>
    void Update()
    {
        if (isSpawnPointActive == true)
        {
            timer = Time.time;
        }
        if (Time.frameCount % interval == 0)
        {
            if (isSpawnPointActive == false && (Time.time - timer) > howLongIsNotActive)
            {


                isSpawnPointActive = true;
                timer = Time.time;

               
            }
        }


    }
}
