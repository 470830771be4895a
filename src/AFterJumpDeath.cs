/*
 * Takes one carrot from the shared count when a rabbit that has already jumped enters this
 * trigger, then plays loss effects and destroys the rabbit. Awake gathers the score bar,
 * GameManager, TouchController, MissionManager and a particle effect by tag and type.
 * OnTriggerEnter2D runs CheckRabbit once for each of four rabbit tags, then clears hasJumped. The
 * count is the static GameManager.howMuchLifes, so every script that reads it sees the loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class AFterJumpDeath : MonoBehaviour
{
    Movement curMov;
    GameManager m_gameManager;
    TouchController m_touchController;
    MissionManager m_missionManager;
    RectTransform m_scoreSlider;
    ParticleSystem m_UISliderEffect;

    public GameObject morcovMinus;
    public Transform effectPosition;

    private void Awake()
    {
        m_scoreSlider = GameObject.FindGameObjectWithTag("BarSlider").GetComponent<RectTransform>();
        m_gameManager = FindObjectOfType<GameManager>();
        m_touchController = FindObjectOfType<TouchController>();
        m_missionManager = m_gameManager.GetComponent<MissionManager>();
        m_UISliderEffect = GameObject.FindGameObjectWithTag("UISLIDEREFFECT").GetComponent<ParticleSystem>();

        // Stopped at load; this script only ever stops the effect and never starts it.
        m_UISliderEffect.Stop();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        curMov = other.gameObject.GetComponent<Movement>();

        // This check comes after GetComponent, so curMov is already set even when the method
        // returns here.
        if (m_gameManager == null)
        {
            Debug.Log("No game manager is found!");
            return;
        }

        if (curMov != null)
        {
            // An object has one tag, so at most one of these calls can match, and each call that
            // doesn't match prints "No rabbit found.".
            CheckRabbit("RabbitThiefSimple");
            CheckRabbit("RabbitThiefFat");
            CheckRabbit("RabbitThiefThrower");
            CheckRabbit("RabbitThiefLong");

            // Cleared only after all four checks, because each check needs it still true.
            curMov.hasJumped = false;

        }
    }
    /// <summary>
    /// Checks what rabbit is jumping
    /// </summary>
    /// <param name="tag"></param>
    void CheckRabbit(string tag)
    {
        // Both must hold: an EnableDeath trigger has set hasJumped, and the object carries this
        // tag.
        if (curMov.hasJumped == true && curMov.gameObject.tag == tag)
        {
            // No lower bound is applied here; GameManager treats zero or less as out of carrots.
            GameManager.howMuchLifes--;
            m_gameManager.m_howMuchLives.text = string.Empty + GameManager.howMuchLifes;

            // disable slider clicker
            m_missionManager.p_multiplier = .1f;

            m_UISliderEffect.loop = false;
            m_UISliderEffect.Stop();

            // Puts the score bar back to scale 1 on every axis.
            m_scoreSlider.localScale = new Vector3(1, 1, 1);

            m_touchController.DisableSliderBars();

            Instantiate(morcovMinus, effectPosition.position, Quaternion.identity);
            iTween.ShakeScale(m_gameManager.textMorcov, new Vector3(1, 1, 1), .2f);
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(.2f, .2f, 0), .2f);

            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(3);
           
            

            // Destroy takes effect at the end of the frame, so the remaining CheckRabbit calls and
            // the reset in OnTriggerEnter2D still reach curMov.
            Destroy(curMov.gameObject);
        }
        else
        {
            print("No rabbit found.");
        }
    }
}
