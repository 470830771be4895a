/*
 * Button hook that restores normal game speed by setting time scale to 1.
 */
using UnityEngine;

public class SetTimeScale : MonoBehaviour {
    public void SetTimeScaleToOne()
    {
        Time.timeScale = 1;
    }
}
