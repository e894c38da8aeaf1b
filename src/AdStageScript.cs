using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded video for the reward buttons and tells the listeners (the end screen, the menu)
/// when it was watched to the end.
/// </summary>
public class AdStageScript : MonoBehaviour
{
    public delegate void rewardVideoCompleted();
    public static event rewardVideoCompleted onRewardVideoCompleted;

    public string rewardPlacement = "rewardedVideo";

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(rewardPlacement, options);
    }

    void HandleShowResult(ShowResult result)
    {
        // Skipped or failed videos give no reward.
        if (result == ShowResult.Finished)
        {
            if (onRewardVideoCompleted != null)
            {
                onRewardVideoCompleted();
            }
        }
    }
}
