/*
 * Shows Unity Ads videos: an interstitial on the "video" placement and a rewarded one on
 * "rewardedVideo", whose result callback gives the reward. Instance finds and caches the current
 * scene's copy, since each scene builds its own.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public enum RewardType { WatchForHealth, WatchForTime }

public class UnityAdsManager : MonoBehaviour
{
    private static UnityAdsManager _instance = null;
    public static UnityAdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(UnityAdsManager)) as UnityAdsManager;
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public void ShowInterstitialAds()
    {
        Advertisement.Show("video");
    }

    public void ShowRewardedVideo(RewardType rewardType)
    {
        ShowOptions options = new ShowOptions();
        // Only a video watched to the end gives the reward; a skipped or failed one gives nothing.
        options.resultCallback = result =>
        {
            if (result == ShowResult.Finished && rewardType == RewardType.WatchForHealth)
            {
                PlayerManager.Instance.gorillaPower = 100;
            }
            else if (result == ShowResult.Finished)
            {
                // WatchForTime adds 30 seconds to the level timer, so 4.9 seconds left becomes
                // 34.9.
                InGameUIManager.Instance.TimeValue += 30;
            }
        };
        Advertisement.Show("rewardedVideo", options);
    }
}
