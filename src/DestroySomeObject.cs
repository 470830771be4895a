/*
 * Destroys its own object timeOfDestroy seconds after Start.
 */
using UnityEngine;

public class DestroySomeObject : MonoBehaviour
{
    public float timeOfDestroy;
    void Start()
    {
        Destroy(this.gameObject, timeOfDestroy);
    }

}
