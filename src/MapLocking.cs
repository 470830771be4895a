/*
 * Unlocks map level buttons from saved progress. At start, each entry of whatLevelToUnlock is read
 * as a PlayerPrefs key, and a nonzero value hides that entry's lock image, enables its button and
 * moves the arrow there.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapLocking : MonoBehaviour
{

    public GameObject arrowPosition;
    private Transform[] lastIposition;
    public string[] whatLevelToUnlock;
    public Button[] onOffButtons;
    public GameObject[] locksImages;
    public bool[] levelUnlocked;
    // Use this for initialization
    void Start()
    {
        // The arrays are indexed in parallel and must be at least as long as whatLevelToUnlock. A
        // missing key reads as 0, meaning locked, and the arrow ends on the last unlocked entry.
        for (int i = 0; i < whatLevelToUnlock.Length; i++)
        {
            if (PlayerPrefs.GetInt(whatLevelToUnlock[i]) == 0)
            {
                levelUnlocked[i] = false;
            }
            else
            {
                levelUnlocked[i] = true;
            }
            if (levelUnlocked[i] == true)
            {
                arrowPosition.transform.position = locksImages[i].transform.position;
                locksImages[i].SetActive(false);
                onOffButtons[i].interactable = true;
            }
        }
    }
}
