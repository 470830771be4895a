/*
 * Turns finger touches into hits on game characters. Each frame every touch is raycast from the
 * main camera with 3D physics, and a hit on one of the listed tags takes one life from the
 * Movement on the collider's parent. At zero life the parent goes to DesroyCharacter and is then
 * destroyed. DesroyCharacter sorts by tag: rabbits count down MissionManager quotas and score
 * through ScoreMultiplierSlider, while other animals cost the player lives and reset the
 * multiplier. Score and lives are static GameManager fields; the multiplier and quotas sit on the
 * MissionManager found in Awake.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    /// <summary>
    /// Indexed by touch.fingerId, so each finger keeps its own ray and hit slot.
    /// </summary>
    private Ray[] ray = new Ray[10];
    private RaycastHit[] hit = new RaycastHit[10];

    /// <summary>
    /// Holds the character hit most recently; each hit overwrites it along with currentRb2D and
    /// currentMovement.
    /// </summary>
    GameObject rabbitObject;

    float dist;
    Vector3 offset, lastPos;

    Rigidbody2D currentRb2D;
    Movement currentMovement;
    GameManager m_gameManager;

    MissionManager m_MissionManager;

    public GameObject[] catcherPrefs;
    public GameObject explosionPref;
    public GameObject tapExploPref;
    public GameObject minusEffect;
    /// <summary>
    /// Loaded in Awake from Resources, unlike minusEffect, which is set in the inspector.
    /// </summary>
    GameObject minus2Effect;

    public Transform minusPosition;

    public bool useSlider = true;

    /// <summary>
    /// Its x scale is the bar length: 1 after a reset, growing by 0.25 per rabbit kill.
    /// </summary>
    private RectTransform m_barSliderWidth;//carrot slider
    ParticleSystem m_UISliderEffect;

    GameObject slider;
    /// <summary>
    /// sliderBarParts comes from the inspector; when useSlider is set, Awake replaces
    /// sliderBarPartsGlow with every object tagged GlowBarParts.
    /// </summary>
    public GameObject[] sliderBarParts,sliderBarPartsGlow;

    private void Awake()
    {
        minus2Effect = Resources.Load("prefabs/Minus2Effect") as GameObject;


        if (useSlider == true)
        {
             
            // Each lookup throws when no active object carries the tag, because GetComponent is
            // then called on null.
            m_barSliderWidth = GameObject.FindGameObjectWithTag("BarSlider").GetComponent<RectTransform>();
            m_UISliderEffect = GameObject.FindGameObjectWithTag("UISLIDEREFFECT").GetComponent<ParticleSystem>();
            slider = GameObject.FindGameObjectWithTag("ScoreSlider");
            sliderBarPartsGlow = GameObject.FindGameObjectsWithTag("GlowBarParts");
             
        }
        else
        {
            Debug.Log("NO Effects needed");
        }
        if (sliderBarParts==null && sliderBarPartsGlow==null)
        {
            Debug.Log("No slider effects needed");
        }

        // Needs a GameManager in the scene with a MissionManager on the same object; both are used
        // on every kill.
        m_gameManager = FindObjectOfType<GameManager>();
        m_MissionManager = m_gameManager.GetComponent<MissionManager>();
        // Lets Input.touches report several fingers at once.
        Input.multiTouchEnabled = true;
    }

    void Update()
    {
        // Each touch is handled once per frame.


                foreach (Touch touch in Input.touches)
                {
                    // Physics.Raycast is the 3D query, so a character can only be hit through a 3D
                    // collider; the ray is stored in the finger's slot as it is passed in.
                    bool rayCol = Physics.Raycast((ray[touch.fingerId] = Camera.main.ScreenPointToRay(touch.position)), out hit[touch.fingerId]);

                    // Stationary and Moved count too, so holding a finger on a character keeps
                    // taking its life every frame.
                    if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                    {

                        if (!rayCol)
                        {
                            print(" Raycast is " + rayCol);
                            // A miss by one finger goes on to the next touch.
                            continue;
                        }

                            // Only these tags react; a hit on any other collider is ignored.
                            if (
                            hit[touch.fingerId].collider.tag == "RabbitThiefSimple"||
                            hit[touch.fingerId].collider.tag == "RabbitThiefFat" ||
                            hit[touch.fingerId].collider.tag == "RabbitThiefLong" || 
                            hit[touch.fingerId].collider.tag == "RabbitThiefThrower" ||
                            hit[touch.fingerId].collider.tag == "NotThief" || 
                            hit[touch.fingerId].collider.tag == "DogColTrigger" ||
                            hit[touch.fingerId].collider.tag == "Dog" || 
                            hit[touch.fingerId].collider.tag == "Chick" || 
                            hit[touch.fingerId].collider.tag == "Pig" || 
                            hit[touch.fingerId].collider.tag == "Cat" ||
                            hit[touch.fingerId].collider.tag == "SnatcherForTutorial"||
                            hit[touch.fingerId].collider.tag == "Bear")

                            {
                                // The collider sits on a child; the life, the Movement and the
                                // object destroyed below all belong to its parent.
                                rabbitObject = hit[touch.fingerId].transform.parent.gameObject;
                                currentRb2D = rabbitObject.GetComponent<Rigidbody2D>();
                                currentMovement = rabbitObject.GetComponent<Movement>();
                                // Example: a character with rabbitLife 3 under a still finger
                                // shows a tap explosion on three frames and reaches 0 on the
                                // third.
                                currentMovement.rabbitLife--;
                                InstantiateExplosion(tapExploPref, rabbitObject.transform.position);
                                if (currentMovement.rabbitLife <= 0)
                                {
      

                                    InstantiateExplosion(explosionPref, rabbitObject.transform.position);
                                    // A character with isItMorcovPlus gives the player one life
                                    // back when it dies.
                                    if (currentMovement.isItMorcovPlus)
                                    {
                                        GameManager.howMuchLifes++;
                                    }
                                    // Runs before Destroy, so the character's tag and position can
                                    // still be read for sounds, catchers and counters; Destroy
                                    // itself takes effect at the end of the frame.
                                    DesroyCharacter(rabbitObject);

                                    Destroy(rabbitObject);

                                }



                            }
                    }
                }


        return;
       
    }

    /// <summary>
    /// Reacts to a death by tag, and every character gets a catcher first. The tutorial snatcher
    /// only plays a sound. The four rabbit kinds play a sound, count their quota down and score.
    /// Dog, Pig, Chick and Cat cost one life and Bear costs two; each shows a minus effect,
    /// vibrates when VibrationIsOn, plays a sound and resets the multiplier. NotThief and
    /// DogColTrigger match no branch, so they get only the catcher.
    /// </summary>
    void DesroyCharacter(GameObject character)
    {
        InstantiateSachok(character);

        if (character.gameObject.tag == "SnatcherForTutorial")
        {
            if (AudioManager.SoundIsOnOFF)
            AudioManager.instance.PlayInstance("BunnyDeath", character.transform.position);
        }
        else if (character.gameObject.tag == "RabbitThiefLong")
        {
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("BunnyDeath", character.transform.position);
            // The quota stops at 0: a count of 2 becomes 1, and a count of 0 or below is set to 0.
            if (m_MissionManager.howMuchLongRabbits > 0)
            {
                m_MissionManager.howMuchLongRabbits--;
            }
            else
            {
                m_MissionManager.howMuchLongRabbits = 0;
            }
            ScoreMultiplierSlider();
        }
        else if (character.gameObject.tag == "RabbitThiefSimple")
        {
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("BunnyDeath", character.transform.position);
            if (m_MissionManager.howMuchSimpleRabbits > 0)
            {
                m_MissionManager.howMuchSimpleRabbits--;
            }
            else
            {
                m_MissionManager.howMuchSimpleRabbits = 0;
            }
            ScoreMultiplierSlider();
        }
        else if (character.gameObject.tag == "RabbitThiefFat")
        {
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("BunnyDeath", character.transform.position);
            if (m_MissionManager.howMuchFatRabbits > 0)
            {
                m_MissionManager.howMuchFatRabbits--;
            }
            else
            {
                m_MissionManager.howMuchFatRabbits = 0;
            }
            ScoreMultiplierSlider();
        }
        else if (character.gameObject.tag == "RabbitThiefThrower")
        {
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("BunnyDeath", character.transform.position);
            if (m_MissionManager.howMuchThrowRabbits > 0)
            {
                m_MissionManager.howMuchThrowRabbits--;
            }
            else
            {
                m_MissionManager.howMuchThrowRabbits = 0;
            }
            ScoreMultiplierSlider();
        }
        else if (character.gameObject.tag == "Dog")
        {
            GameManager.howMuchLifes--;
            InstantiateMinusOne();
            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(2);
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("DogDeath", character.transform.position);
            SetMultiplierToZero();
        }
        else if (character.gameObject.tag == "Bear")
        {
            // A bear costs two lives and shows the minus-two effect instead of minus one.
            GameManager.howMuchLifes -= 2;
            InstantiateMinusTwo();
            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(2);
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("DogDeath", character.transform.position);
            SetMultiplierToZero();
        }
        else if (character.gameObject.tag == "Pig")
        {
            GameManager.howMuchLifes--;
            InstantiateMinusOne();
            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(2);
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("PigDeath", character.transform.position);
            SetMultiplierToZero();
        }
        else if (character.gameObject.tag == "Chick")
        {
            GameManager.howMuchLifes--;
            InstantiateMinusOne();
            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(2);
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("ChickDeath", character.transform.position);
            SetMultiplierToZero();
        }
        else if (character.gameObject.tag == "Cat")
        {
            GameManager.howMuchLifes--;
            InstantiateMinusOne();
            if (AudioManager.VibrationIsOn)
                Vibration.Vibrate(2);
            if (AudioManager.SoundIsOnOFF)
                AudioManager.instance.PlayInstance("CatDeath", character.transform.position);
            SetMultiplierToZero();
        }

    }

    /// <summary>
    /// Score is added before the multiplier grows. Starting from the reset value 0.1, successive
    /// rabbits add 1, 2, 3 points and so on, give or take float rounding.
    /// </summary>
    public void ScoreMultiplierSlider()
    {
        GameManager.score += 10 * m_MissionManager.p_multiplier;
        m_MissionManager.p_multiplier += 0.1f;

        // Comparing with false uses UnityEngine.Object's bool conversion, so neither branch runs
        // when the bar is null or destroyed. Example: starting from scale 1, the 41st kill grows x
        // from 11 to 11.25, and each later kill plays the effect instead.
        if (m_barSliderWidth != false && m_barSliderWidth.transform.localScale.x <= 11)
        {
            Vector3 carrotScale = new Vector3(m_barSliderWidth.transform.localScale.x + 0.25f, m_barSliderWidth.transform.localScale.y, m_barSliderWidth.transform.localScale.z);
            m_barSliderWidth.transform.localScale = carrotScale;
        }
        else if (m_barSliderWidth != false && m_barSliderWidth.transform.localScale.x > 11)
        {
            // Once the bar is full the effect keeps looping until SetMultiplierToZero stops it.
            m_UISliderEffect.loop = true;
            m_UISliderEffect.Play();
            Debug.Log("No Slider or its too much width");
        }
        
        m_gameManager.m_scoreText.text = string.Empty + GameManager.score;
    }

    void InstantiateSachok(GameObject character) // spawn random catcher for killed rabbit
    {
        // Random.Range with ints excludes the upper bound, so ranValue is 0 or 1 and catcherPrefs
        // needs at least two entries. A 0 spawns 4 units right and 2 down; a 1 spawns 4 units left
        // and 2 down.
        int ranValue = Random.Range(0, 2);

        if (ranValue == 0)
        {
            Instantiate(catcherPrefs[ranValue], character.transform.position + new Vector3(4f, -2f, 0f), Quaternion.identity);
        }
        else if (ranValue == 1)
        {
            Instantiate(catcherPrefs[ranValue], character.transform.position + new Vector3(-4f, -2f, 0f), Quaternion.identity);
        }

    }

    void InstantiateExplosion(GameObject explosionPrefab, Vector3 position)
    {
        Instantiate(explosionPrefab, position, Quaternion.identity);
    }

    void InstantiateMinusOne()
    {
        Instantiate(minusEffect, minusPosition.position, Quaternion.identity);
    }


    void InstantiateMinusTwo()
    {
        Instantiate(minus2Effect, minusPosition.position, Quaternion.identity);
    }

    void SetMultiplierToZero()
    {
        // The multiplier goes back to 0.1, not 0, so the next rabbit still scores 1 point.
        m_MissionManager.p_multiplier = 0.1f;
        // Without the slider only the multiplier is reset; the bar and its segments are left as
        // they are.
        if (useSlider == true)
        {
            m_UISliderEffect.Stop();
            m_barSliderWidth.transform.localScale = new Vector3(1, 1, 1);

            DisableSliderBars();
        }
    }
    public void DisableSliderBars()
    {
        // Walks sliderBarParts and uses the same index into sliderBarPartsGlow, so the glow array
        // needs at least as many entries. Of each glow part only the first child is hidden.
        for (int i = 0; i < sliderBarParts.Length; i++)
        {
            sliderBarParts[i].SetActive(false);
            sliderBarPartsGlow[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
 
}
