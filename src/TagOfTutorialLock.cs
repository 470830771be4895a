/*
 * Picks a scene from a saved flag. The PlayerPrefs integer under whatLevelToLock, read once in
 * Start, decides whether WhatLevelToLoadForMap loads indexOfLevel + 1 (value 1) or indexOfLevel
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TagOfTutorialLock : MonoBehaviour
{
    public string whatLevelToLock;

     int value;
    bool isUnlocked;

    void Start()
    {
        // A missing key reads as 0; any value other than 1 leaves isUnlocked false.
        value = PlayerPrefs.GetInt(whatLevelToLock);
        print(PlayerPrefs.GetInt(whatLevelToLock));
        if (value <= 0)
        {
            isUnlocked = false;
        }
        if (value == 1)
        {
            isUnlocked = true;

        }
    }

    public void WhatLevelToLoadForMap(int indexOfLevel)
    {
        if (isUnlocked == true)
        {
            SceneManager.LoadScene(indexOfLevel + 1);
        }

       else if (isUnlocked == false)
        {
            SceneManager.LoadScene(indexOfLevel);
        }
    }

}
