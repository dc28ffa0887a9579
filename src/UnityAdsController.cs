/*
 * Wraps Unity Ads: initializes with GAME_ID in test mode during Awake and shows ads on demand. For
 * the rewarded zone, CheckShowVideoReward shows the video and returns true only when the zone is
 * ready, and CanShowVideoReward makes the same check without showing. A reward reaches
 * RewardController only when a rewarded video finishes; skipped and failed videos are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using external;
using System.Collections;

public class UnityAdsController : Singleton<UnityAdsController>
{
    const string GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
    const string REWARD_VIDEO_ZONE = "rewardedVideo";

    // Use this for initialization
    private void Awake()
    {
        Advertisement.Initialize(GAME_ID, true);
    }

    public void ShowAd(string zone = "")
    {

        // An empty zone is turned into null, which Unity Ads treats as the default placement.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // Nothing happens when no ad is ready; the callback here only logs, so this path never
        // grants a reward.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    private IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    /// <summary>
    /// isReady - If there is an ad available for these zone settings
    /// </summary>

    public bool CheckShowVideoReward()
    {
        if (!Advertisement.IsReady(REWARD_VIDEO_ZONE))
        {
            return false;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(REWARD_VIDEO_ZONE, options);
        return true;
    }

    public bool CanShowVideoReward()
    {
        return Advertisement.IsReady(REWARD_VIDEO_ZONE);
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished video pays out, reporting the Type that
        // RewardController.CheckShowVideoReward stored before the show.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            RewardController.getInstance().ReportReward(RewardController.getInstance().Type);
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
