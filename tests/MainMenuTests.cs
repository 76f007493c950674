/*
 * Checks the main menu: what each of the three quality buttons applies and saves, the Play
 * button's route through the interstitial or the tutorial, and the link buttons. Detail() gathers
 * the terrain detail and the camera's far clip, so a reload of the menu can be compared with the
 * choice just made.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

public class MainMenuTests : GameTest
{
    static string Sprite(string button) => Find(button).GetComponent<Image>().sprite?.name;
    static (float, float, float) Detail() => (Get<Terrain>().detailObjectDistance, Get<Terrain>().detailObjectDensity, Camera.main.farClipPlane);

    /// <summary>
    /// Reloads the menu with the prefs kept and asserts that the same detail and far clip come
    /// back, so the choice is restored from the saved Quality.
    /// </summary>
    void RestartRestoresTheChosenDetail()
    {
        var chosen = Detail();
        Load("MainMenu");
        Assert.Equal(chosen, Detail());
    }

    [Fact]
    public void MenuStartRestoresTheSavedQuality()
    {
        Load("MainMenu", ("Quality", 2));
        Assert.Equal(WaterQuality.Medium, Get<WaterBase>().waterQuality);
        Assert.Equal(30, Get<Terrain>().detailObjectDistance);
        Assert.Equal(0.3f, Get<Terrain>().detailObjectDensity);
        Assert.Equal(350, Camera.main.farClipPlane);
        // Saved Quality 2 gives Unity quality level 0, 1 gives 1 and 0 gives 2, so the two scales
        // run in opposite order.
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("MediumOn", Sprite("MediumButton"));
    }

    [Fact]
    public void QualitySettingAppliesAndSavesEachLevel()
    {
        Load("MainMenu");
        Tap("HighButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(WaterQuality.High, Get<WaterBase>().waterQuality);
        Assert.Equal(500, Camera.main.farClipPlane);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { "HighOn", "MediumOff", "LowOff" }, new[] { Sprite("HighButton"), Sprite("MediumButton"), Sprite("LowButton") });
        RestartRestoresTheChosenDetail();

        Tap("MediumButton");
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(WaterQuality.Medium, Get<WaterBase>().waterQuality);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        RestartRestoresTheChosenDetail();

        Tap("LowButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(WaterQuality.Low, Get<WaterBase>().waterQuality);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("LowOn", Sprite("LowButton"));
    }

    [Fact]
    public void PlayOpensGamePlayAfterAnInterstitialOnceTheTutorialIsDone()
    {
        Load("MainMenu", ("Tutorial", 1));
        Tap("PlayButton");
        Assert.True(Shown("Loading"));
        Wait(2.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Contains("Ad 'video' played to the end", Log.ToString());
    }

    [Fact]
    public void PlaySkipsTheInterstitialWhenAdsAreOffAndOpensTheTutorialFirst()
    {
        Load("MainMenu", ("Tutorial", 1), ("isAdsoff", 1));
        Tap("PlayButton");
        Wait(2.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        // The log keeps growing across both loads in this test, so the later check also covers the
        // first run.
        Assert.DoesNotContain("played to the end", Log.ToString());

        // With the tutorial not done, Play opens the Tutorial scene and shows no interstitial,
        // even though ads are on again.
        Load("MainMenu", ("Tutorial", 0), ("isAdsoff", 0));
        Tap("PlayButton");
        Wait(2.1f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("played to the end", Log.ToString());
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Load("MainMenu");
        Tap("MoreAppsButton");
        Tap("RateItButton");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=example", Log.ToString());
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", Log.ToString());
    }
}
