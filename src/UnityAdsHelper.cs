/*
 * Initializes Unity Ads with GameId and TestMode in Start and exposes a singleton. It shows the
 * rewarded placement with the caller's options, or asks RewardedAUnityAds for its no-video panel
 * when no ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper Instance;

    public string GameId;
    public string RewardedPlacement = "rewardedVideo";
    public bool TestMode = true;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(GameId, TestMode);
    }

    public void ShowAdRewrdedVideo(ShowOptions options)
    {
        if (Advertisement.IsReady(RewardedPlacement))
        {
            Advertisement.Show(RewardedPlacement, options);
        }
        else
        {
            RewardedAUnityAds.Instance.NoVideoAvaialbelPanel();
        }
    }
}
