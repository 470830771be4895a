/*
 * Marks the named tutorial as seen by writing 1 under its PlayerPrefs key on every frame while
 * enabled, and logs the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckIfWasInTutorial : MonoBehaviour
{
    public string whatTutorialToLock;

    private void Update()
    {
        PlayerPrefs.SetInt(whatTutorialToLock, 1);

        print(PlayerPrefs.GetInt(whatTutorialToLock));
    }
}
