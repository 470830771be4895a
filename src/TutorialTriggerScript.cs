/*
 * Drives one tutorial step. A SnatcherForTutorial entering the trigger shows hints 0 and 2. Any
 * collider leaving it swaps those for hint 1, and four seconds later the next scene in build order
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialTriggerScript : MonoBehaviour
{
     bool collided;
    public GameObject[] tutorialHint;
    float waitSomeTime;
    void Start()
    {
        waitSomeTime = Time.time;
    }

    

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag=="SnatcherForTutorial")
        {
            tutorialHint[0].SetActive(true);
            tutorialHint[2].SetActive(true);
        }
        
    }
    /// <summary>
    /// Unity runs a trigger message declared as IEnumerator as a coroutine, which lets the wait
    /// happen here; tutorialHint needs at least three entries.
    /// </summary>
    IEnumerator OnTriggerExit2D(Collider2D other)
    {
     
            collided = true;
          
           
            tutorialHint[0].SetActive(false);
            tutorialHint[2].SetActive(false);
            tutorialHint[1].SetActive(true);
            yield return new WaitForSeconds(4);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
