using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Kept across scene loads. Each Start reloads the saved carrot count, so the static total is set
/// before a scene reads it.
/// </summary>
public class AdManager : MonoBehaviour
{
    int howMuchCarrotsToAdd = 0;

    public static AdManager Instance { get; set; }
    private void Start()
    {
        // A copy from a reloaded scene replaces the kept one, so only one stays.
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);

        GameManager.LoadFromDisk();

        // The service takes a while to get ready, so it starts here and not when the first ad is asked for.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    public void ShowAd(int howMuchCarrotsToAdd)
    {
        // Stored for HandleAdResult, which grants the reward later, after the ad closes.
        this.howMuchCarrotsToAdd = howMuchCarrotsToAdd;

        if (!Advertisement.IsReady())
        {
            GameManager.advertButton.interactable = false;
            return;
        }

        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleAdResult;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished view adds and saves carrots. Skipped or failed views grant nothing.
    /// </summary>
    void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameManager.LoadFromDiskAddCarrots(howMuchCarrotsToAdd);
                GameManager.InstantiateCarrotsAdd();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }


}
