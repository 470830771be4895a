using UnityEngine;
using DG.Tweening;

public class TomatoAction : MonoBehaviour
{
    /// <summary>
    /// Costs one life with a camera shake, and vibration when VibrationIsOn.
    /// </summary>
    public void TakeHealthBack()
    {
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f,0.2f,0f), 0.2f);
        if (AudioManager.VibrationIsOn)
            Vibration.Vibrate(2);
        GameManager.howMuchLifes--;
    }
}
