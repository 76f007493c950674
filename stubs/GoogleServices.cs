// Stand-ins for the Google Analytics and Google Mobile Ads plug-ins (not the services): nothing
// is sent anywhere; analytics screens are written to the console.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }
}

namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd { }
}

namespace GoogleMobileAds.Common
{
    internal static class Namespace { }
}
