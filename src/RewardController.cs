/*
 * Picks the ad network that shows a rewarded video and passes the reward to every RewardReceiver.
 * Type is stored before showing, so the network callbacks, which report RewardController's Type,
 * tell receivers what was earned. With m_usingBoth set, Unity Ads is tried first and AdMob is the
 * fallback.
 */
using UnityEngine;
using external;

using System.Collections.Generic;

public class RewardController : Singleton<RewardController>
{
    bool m_usingAdmob;
    bool m_usingUnity;
    bool m_usingBoth=true;
    public RewardType Type { get; set; }

    public bool CheckShowVideoReward(RewardType type)
    {
        // Type is stored even when no video shows, so the next reported reward carries the type
        // requested last.
        Type = type;
        if (m_usingBoth)
        {
            if (UnityAdsController.getInstance().CheckShowVideoReward())
            {
                return true;
            }
            else if (AdmobControler.getInstance().CheckShowVideoReward())
            {
                return true;
            }
            return false;

        }
        if (m_usingAdmob)
        {
            return AdmobControler.getInstance().CheckShowVideoReward();
        }
        else if (m_usingUnity)
        {
            return UnityAdsController.getInstance().CheckShowVideoReward();
        }
        else
        {
            return false;
        }
    }

    public void ReportReward(RewardType type)
    {
        // Gives each receiver a value of 1; FindObjectsOfType returns only active objects by
        // default, so inactive receivers miss the reward.
        List<RewardReceiver> rewards = new List<RewardReceiver>(GameObject.FindObjectsOfType<RewardReceiver>());

        foreach (var r in rewards)
        {
            r.OnReward(type, 1);
        }
    }

    public bool CanShowVideoReward()
    {
        if (m_usingBoth)
        {
            return UnityAdsController.getInstance().CanShowVideoReward() ||
                AdmobControler.getInstance().CanShowVideoReward();
        }
        else if (m_usingUnity)
        {
            return UnityAdsController.getInstance().CanShowVideoReward();
        }
        else if (m_usingAdmob)
        {
            return AdmobControler.getInstance().CanShowVideoReward();
        }
        else
        {
            return false;
        }
    }
}
