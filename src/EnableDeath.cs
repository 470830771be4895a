/*
 * Marks a rabbit as having jumped when it enters this trigger: it plays the Jumping animation,
 * counts the jump and sets hasJumped, which AFterJumpDeath later reads. Objects without a Movement
 * are only logged.
 */
using UnityEngine;

public class EnableDeath : MonoBehaviour
{
    Movement curMov;
    Animator rabAnim;

    private void OnTriggerEnter2D(Collider2D other)
    {
        curMov = other.gameObject.GetComponent<Movement>();
        rabAnim = other.gameObject.GetComponentInChildren<Animator>();
        if (curMov != null)
        {

            if(rabAnim)
            {
                rabAnim.SetTrigger("Jumping");

            }
            else
            {
                print("No animator found");
            }

            curMov.howManyJumps++;
            curMov.hasJumped = true;

        }
        else
        {
            Debug.Log("No object is found. ");
            return;
        }

        // Integer Random.Range excludes the top, so 99 is one of 100 values. That is a 1 in 100
        // chance per entry, only for the simple rabbit.
        if (Random.Range(0, 100) == 99 && curMov.gameObject.tag == "RabbitThiefSimple" && AudioManager.instance != null)
            AudioManager.instance.PlayInstance("RandomRabbSounds", other.gameObject.transform.position);

    }
}
