/*
 * Hides an object for good: HideObj stores the string "true" in PlayerPrefs, and Start hides the
 * object whenever that value is found.
 */
using UnityEngine;

public class HidePolicy : MonoBehaviour
{
    public GameObject someObj;
    bool wasHided = false;

    void Start()
    {
        if(PlayerPrefs.GetString("WasHided") == null)
        {
            return;
        }
        else if(PlayerPrefs.GetString("WasHided") == "true")
        {
            someObj.SetActive(false);
        }
    }

    public void HideObj()
    {
        PlayerPrefs.SetString("WasHided", "true");
        someObj.SetActive(false);
    }
}
