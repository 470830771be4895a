/*
 * Makes a rabbit hop upward at random intervals while play runs, and removes it on a win or when
 * its jump limit is reached. Start randomizes the minimum wait, jump height, draw order and a rare
 * immediate jump flag, then tries a jump. Every second frame JumpAndWin tries again while the
 * rabbit stands on ground, and ground collisions clear isFalling and release the X lock. Static
 * fields shared by all rabbits gate movement and cap how many may jump.
 */
using System;
using UnityEngine;

public class Movement : MonoBehaviour
{

    /// <summary>
    /// Shared cap. JumpingTest jumps only while howManyRabbitsJumping is at most this, and
    /// JumpAndWin resets the count to 0 once it goes above it.
    /// </summary>
    public static int howMuchJumpAtATime = 30;
    public bool isItMorcovPlus;
    [HideInInspector]
    public int howManyJumps = 0; // shows everywhere
    public int maxJumps;
    public static int howManyRabbitsJumping = 0;
    public bool jumpNow = false;
    public int rabbitLife;
    private Rigidbody2D currentRB; // current body

    [HideInInspector]
    public static bool movementEverywhere = true;
    private float timer;
    private float jumpHeight;
    public float jumpHeightMin;
    public float jumpHeightMax;
    public float jumpVelocity;
    public bool hasJumped = false;
    public bool isInAir = false;
    private SpriteRenderer spriteRenderer;
    public Vector2 moveRightVector;
    public Vector2 moveLeftVector;
    public iTween.EaseType rabITWEEN = iTween.EaseType.easeInOutSine;

    /// <summary>
    /// JumpAndWin runs on frames divisible by this value, so with 2 it runs every other frame.
    /// </summary>
    private int interval = 2; // ref. to Update()

    private float jumpTimerMin = 1;

    public float jumpTimerMax = 10;
    public float jumpDuration = 2.5f;

    public bool canMove = true;
    public bool isFalling = true;

    void Start()
    {


        // Random minimum wait between 0.5 and 1 second. Each jump attempt then draws a fresh
        // threshold between this value and jumpTimerMax.
        jumpTimerMin = UnityEngine.Random.Range(0.5f, 1f);
        jumpHeight = UnityEngine.Random.Range(jumpHeightMin, jumpHeightMax);
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Characters";
            // A random order within the Characters layer makes equal draw order between
            // overlapping rabbits unlikely. The integer Range excludes 32000.
            spriteRenderer.sortingOrder = UnityEngine.Random.Range(-32000, 32000);
        }
        // The integer Range excludes its maximum, so values 0 to 21 give a 1 in 22 chance of
        // setting jumpNow.
        if (UnityEngine.Random.Range(0, 22) == 0)
        {
            jumpNow = true;
        }
        else
        {
            jumpNow = false;
        }
        timer = Time.time;
        currentRB = GetComponent<Rigidbody2D>();
        JumpingTest(); // test with this function

    }


    void Update()
    {
        if (Time.frameCount % interval == 0)
        {
            JumpAndWin();
        }
    }


    // WHEN THERE IS MOVEMENT BUT NO VICTORY
    private void JumpAndWin()
    {
        if (movementEverywhere == true && WaveSpawner.uWon == false)
        {

            // isFalling starts true and becomes false only on contact with Ground, so a rabbit
            // must land before it tries to jump.
            if (canMove == true && isFalling == false)
            {
                JumpingTest(); // test with this function
                if(howManyRabbitsJumping > howMuchJumpAtATime)
                {
                    howManyRabbitsJumping = 0;
                }
            }
        }
        // WHEN THERE IS VICTORY WITH MOVEMENT
        else if (WaveSpawner.uWon == true)
        {
            // On a win, every rabbit stops its tween and is deactivated. Destroy then removes it
            // at the end of the frame.
            iTween.Stop(this.gameObject);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
       
        // This branch only resets the timer and flags. The hop itself comes from JumpingTest.
        if (jumpNow == true)
        {
            jumpNow = false;
            isInAir = true;
            timer = Time.time;
            if (howManyJumps >= maxJumps && gameObject.tag != "RabbitThief")
            {
                Destroy(gameObject);
            }
        }
    }

    public void JumpingTest()
    {

        // Example: with jumpTimerMin 0.7 and jumpTimerMax 10, a rabbit whose last jump was 4 s ago
        // jumps if the drawn threshold is at most 4, about 35% of draws. A failed check is tried
        // again two frames later.
        if ((Time.time - timer) >= UnityEngine.Random.Range(jumpTimerMin, jumpTimerMax) && howManyRabbitsJumping <= howMuchJumpAtATime)
        {
            // X is frozen so the tween moves straight up. OnCollisionStay2D on Ground later leaves
            // only rotation frozen.
            currentRB.constraints = RigidbodyConstraints2D.FreezePositionX;
            isInAir = true;
            iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.position.y + jumpHeight, "easeType",
                rabITWEEN, "time", jumpDuration));
            timer = Time.time;
            // Rabbits with one of the four thief tags are never removed by the jump limit.
            if (howManyJumps >= maxJumps && gameObject.tag != "RabbitThiefFat" && gameObject.tag != "RabbitThiefLong"
                && gameObject.tag != "RabbitThiefThrower" && gameObject.tag != "RabbitThiefSimple")
            {
                Destroy(gameObject);
            }
        }  
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        // Entering an EnableDeath trigger plays the jump sound at the rabbit's position. With no
        // AudioManager it only logs.
        if(collider.gameObject.tag == "EnableDeath") // EnableDeath is w/ trigger - pile isTrigger
        {
            if (AudioManager.instance != null)
            {
                AudioManager.instance.PlayInstance("JUMP", gameObject.transform.position); // PlayInstance - to hear the sounds better
            }
            else
            {
                Debug.Log("No AudioManager Found");
            }
        }
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if(other.gameObject.tag == "Ground")
        {
            isFalling = false;
            isInAir = false;
            if (currentRB != null)
            {
                // Leaves only rotation frozen, which releases the X lock set at the start of a
                // jump.
                currentRB.constraints = RigidbodyConstraints2D.None;
                currentRB.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            isFalling = true;
        }
    }
}
