/*
 * Punches this object's scale by amount every 10th frame, so at 60 frames per second about six
 * punches start each second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIITween : MonoBehaviour
{
    int interval = 10;

    bool launchShake = true;

    public Vector3 amount = new Vector3(.2f, .2f, .2f);
    public float time = 1f;

    void Start()
    {
        
    }

    private void Update()
    {
        if (Time.frameCount % interval == 0)
        {
            iTween.PunchScale(this.gameObject, amount, time);
        }
    }
}
