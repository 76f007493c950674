/*
 * Shows Unity Ads interstitials through a singleton that Awake sets. LoadAds plays one and loads
 * the given scene from the ad's result callback, whatever the result, or loads the scene at once
 * when no ad is ready. LoadAd only shows one, and only while the isAdsoff preference is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AdsHandler : MonoBehaviour
{
    public static AdsHandler Instance;

    public string InterstitialPlacement = "video";

    void Awake()
    {
        Instance = this;
    }

    public void LoadAds(string Scene)       //Interstitial Then The Scene When It Closes
    {
        if (Advertisement.IsReady(InterstitialPlacement))
        {
            var options = new ShowOptions { resultCallback = result => SceneManager.LoadScene(Scene) };
            Advertisement.Show(InterstitialPlacement, options);
        }
        else
        {
            SceneManager.LoadScene(Scene);
        }
    }

    public void LoadAd()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 0 && Advertisement.IsReady(InterstitialPlacement))
        {
            Advertisement.Show(InterstitialPlacement);
        }
    }
}
