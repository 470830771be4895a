using UnityEngine;
using DG.Tweening;

public class TomatoAction : MonoBehaviour
{
    /// <summary>
    /// Costs one life with a camera shake and vibration. VibrationIsOn is not checked here.
    /// </summary>
    public void TakeHealthBack()
    {
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f,0.2f,0f), 0.2f);
        Vibration.Vibrate(2);
        GameManager.howMuchLifes--;
    }
}
