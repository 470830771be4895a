/*
 * Tracks how many rabbits of four kinds are left to complete a level's mission and shows each
 * count in a Text. The counters are public ints that callers lower, for example by reference
 * through CountKillings. Every third frame the texts are rewritten. When a count reaches zero or
 * below, its text is hidden, two images under it are enabled and a MissionDone sound plays once
 * for that kind.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{

    public int howMuchSimpleRabbits;
    public int howMuchLongRabbits;
    public int howMuchFatRabbits;
    public int howMuchThrowRabbits;
    public Text howManyRabbitsLeftSimple;
    public Text howManyRabbitsLeftLong;
    public Text howManyRabbitsLeftFat;
    public Text howManyRabbitsLeftThrower;

    /// <summary>
    /// One flag per rabbit kind, so the completion sound plays a single time and not on every
    /// refresh while the count stays at or below zero.
    /// </summary>
    private bool wasPlay1, wasPlay2, wasPlay3, wasPlay4;

    [HideInInspector]
    public float p_multiplier
    {
        get
        {
            return _multiplier;
        }
        set
        {
            _multiplier = value;
        }
    }
    private float _multiplier = 0.1f;

    private int interval = 3;

    void Start()
    {
        // All four texts must be assigned. If any is missing, neither these starting texts nor the
        // later refreshes run.
        if(howManyRabbitsLeftSimple != null && howManyRabbitsLeftLong != null && howManyRabbitsLeftFat != null && howManyRabbitsLeftThrower != null)
        {
            howManyRabbitsLeftSimple.text = "" + howMuchSimpleRabbits;
            howManyRabbitsLeftLong.text = "" + howMuchLongRabbits;
            howManyRabbitsLeftFat.text = "" + howMuchFatRabbits;
            howManyRabbitsLeftThrower.text = "" + howMuchThrowRabbits;
        }
    }

    // CHECK QUANTITY OF RABBITS IN THE LEVEL
    void Update()
    {
        // Runs on frames whose count divides by 3, so a change to a counter can take up to two
        // frames to show.
        if (Time.frameCount % interval == 0)
        {
             CheckQuantityOfRabbits();
        }
    }

    private void CheckQuantityOfRabbits()
    {
        if (howManyRabbitsLeftSimple != null && howManyRabbitsLeftLong != null && howManyRabbitsLeftFat != null && howManyRabbitsLeftThrower != null)
        {
            howManyRabbitsLeftSimple.text = "" + howMuchSimpleRabbits;
            if (howMuchSimpleRabbits <= 0)
            {
                // GetComponentsInChildren also searches the Text's own object, so the first two
                // Image components found there or below are enabled. The object needs at least
                // two.
                Image[] images = howManyRabbitsLeftSimple.GetComponentsInChildren<Image>();
                howManyRabbitsLeftSimple.enabled = false;
                if (!wasPlay1)
                {
                    if (AudioManager.instance != null)
                    {
                        AudioManager.instance.Play("MissionDone");
                    }
                    wasPlay1 = true;
                }    
                images[0].enabled = true;
                images[1].enabled = true;
            }

            howManyRabbitsLeftLong.text = "" + howMuchLongRabbits;
            if (howMuchLongRabbits <= 0)
            {
                Image[] images = howManyRabbitsLeftLong.GetComponentsInChildren<Image>();
                howManyRabbitsLeftLong.enabled = false;
                if (!wasPlay2)
                {
                    if (AudioManager.instance != null)
                    {
                        AudioManager.instance.Play("MissionDone");
                    }
                    wasPlay2 = true;
                }
                images[0].enabled = true;
                images[1].enabled = true;
            }

            howManyRabbitsLeftFat.text = "" + howMuchFatRabbits;
            if (howMuchFatRabbits <= 0)
            {
                Image[] images = howManyRabbitsLeftFat.GetComponentsInChildren<Image>();
                howManyRabbitsLeftFat.enabled = false;
                if (!wasPlay3)
                {
                    if (AudioManager.instance != null)
                    {
                        AudioManager.instance.Play("MissionDone");
                    }
                    wasPlay3 = true;
                }
                images[0].enabled = true;
                images[1].enabled = true;
            }

            howManyRabbitsLeftThrower.text = "" + howMuchThrowRabbits;
            if (howMuchThrowRabbits <= 0)
            {
                Image[] images = howManyRabbitsLeftThrower.GetComponentsInChildren<Image>();
                howManyRabbitsLeftThrower.enabled = false;
                if (!wasPlay4)
                {
                    if (AudioManager.instance != null)
                    {
                        AudioManager.instance.Play("MissionDone");
                    }
                    wasPlay4 = true;
                }
                images[0].enabled = true;
                images[1].enabled = true;
            }
        }
    }




    /// <summary>
    /// Takes the counter by ref, so the caller's field, for example howMuchFatRabbits, drops by
    /// one. A count of 0 becomes -1, which still counts as done.
    /// </summary>
    public void CountKillings(ref int quantityOfRabbit)
    {
        quantityOfRabbit--;
    }
}
