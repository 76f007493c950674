/*
 * Exercises the upgrade screen: spending power points, browsing animals, and buying and using
 * skins. When points are waiting and ads are on, opening the screen first plays a video ad, and
 * two prompts cover the buttons. The tests dismiss these before tapping. Prices are read from the
 * skin panel texts and checked against PlayerPrefs after each purchase.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class UpgradeTests : GameTest
{
    [Fact]
    public void UpgradeScreenSpendsPointsOnStatsAndShowsAnimalsThenReturns()
    {
        Load("GamePlay", ("PowerPoint", 3));
        Tap("UpgradeButton");
        // While the ad plays, the upgrade buttons are covered and taps on them are refused.
        Assert.Equal("HealthUpButton is covered", Host.Tap("HealthUpButton"));
        Assert.Contains("Ad 'video' played to the end", Log.ToString());
        Wait(5.1f);
        Tap("NotReallyButton");
        Tap("SorryNoButton");
        Assert.True(Shown("CheetahStatesPanel"));
        Assert.Equal(("100", "3"), (Text("Healthtxt"), Text("PowerPointtxt")));
        Assert.True(Shown("HealthUpButton"));

        Tap("HealthUpButton");
        Tap("StaminaUpButton");
        Tap("PowerUpButton");
        // Each point spent adds 10 to health or stamina and 1 to power, and all three points are
        // used. The cheetah's live stats match the saved ones.
        Assert.Equal((110, 110, 7, 0), (PlayerPrefs.GetInt("Health"), PlayerPrefs.GetInt("Stamina"), PlayerPrefs.GetInt("Power"), PlayerPrefs.GetInt("PowerPoint")));
        Assert.Equal((110f, 110f, 7f), (Cheetah.MaxHealth, Cheetah.MaxStamina, Cheetah.AttackPower));
        Assert.Equal(("+1", "+1", "+1"), (Text("HealthSpendTxt"), Text("StaminaSpendtxt"), Text("PowerSpendTxt")));
        // With no points left, the up buttons hide.
        Assert.False(Shown("HealthUpButton"));

        Tap("AnimalsTab");
        Assert.Equal(("Gazelle", "1", "20", "2"), (Text("AnimalNametxt"), Text("AnimalLeveltxt"), Text("AnimalHealthtxt"), Text("AnimalPowertxt")));
        Tap("WolfButton");
        Assert.Equal(("Wolf", "15"), (Text("AnimalNametxt"), Text("AnimalPowertxt")));
        Wait(5);
        // After five seconds, the camera rig sits within 0.5 units of the wolf's Cam point.
        Assert.Equal(Find("Wolf").transform.Find("Cam").position, Camera.main.transform.root.position, new Vec(0.5f));

        Tap("BackButton");
        Assert.False(Shown("CheetahUpdates"));
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.True(Shown("HUD"));
    }

    [Fact]
    public void WithoutPointsOrWithAdsOffTheScreenOpensWithoutAnAd()
    {
        Load("GamePlay");
        Tap("UpgradeButton");
        // With no points there is no ad and no up buttons. With isAdsoff set, points open the
        // screen without an ad.
        Assert.False(Shown("Loading"));
        Assert.False(Shown("HealthUpButton"));

        Load("GamePlay", ("PowerPoint", 1), ("isAdsoff", 1));
        Tap("UpgradeButton");
        Assert.True(Shown("HealthUpButton"));
        Assert.DoesNotContain("played to the end", Log.ToString());
    }

    [Fact]
    public void SkinIsBoughtWhenCoinsAndBeefCoverItAndThenUsed()
    {
        Load("GamePlay", ("Coins", 5000), ("Beef", 10));
        OpenUpgrades();
        Tap("SkinTab");
        Tap("Skin1Button");
        Assert.Equal(("3000", "4"), (Text("SkinCoinstxt"), Text("Skinbeeftxt")));
        Assert.Equal("Skin1", Get<SkinManager>().CheetahSkin.mainTexture.name);
        Tap("BuySkinButton");
        Tap("BuyNoButton");
        Assert.False(Shown("BuyPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockSkin1"));

        Tap("BuySkinButton");
        // The buy panel covers the other skin buttons while it is open.
        Assert.Equal("Skin3Button is covered", Host.Tap("Skin3Button"));
        Assert.Equal("3000", Text("SkinCoinstxt"));
        Tap("BuyYesButton");
        // Skin1 costs 3000 coins and 4 beef, so 5000 - 3000 = 2000 and 10 - 4 = 6. Confirming the
        // purchase sets UnlockSkin1.
        Assert.Equal((1, 2000, 6), (PlayerPrefs.GetInt("UnlockSkin1"), PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
        Assert.True(Shown("UseButton"));
        Assert.False(Find("Skin1Button").transform.GetChild(0).gameObject.activeSelf);
        Tap("UseButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin"));
        Assert.True(Shown("CurrentButton"));
    }

    [Fact]
    public void SkinPriceGrowsWithItsIndexTakesTheVideoDiscountAndRefusesShortFunds()
    {
        Load("GamePlay", ("Coins", 5000), ("Beef", 7));
        OpenUpgrades();
        Tap("SkinTab");
        Tap("Skin3Button");
        // Prices rise with the skin index: Skin1 costs 3000/4, Skin2 6000/6 and Skin3 10000/8.
        // 5000 coins cannot cover Skin3.
        Assert.Equal(("10000", "8"), (Text("SkinCoinstxt"), Text("Skinbeeftxt")));
        Assert.True(Shown("CantBuyButton"));
        Assert.False(Shown("BuySkinButton"));

        Tap("Skin2Button");
        Assert.Equal(("6000", "6"), (Text("SkinCoinstxt"), Text("Skinbeeftxt")));
        Assert.True(Shown("CantBuyButton"));
        Tap("SkinOfferButton");
        // The offer takes 20% off: 6000 × 0.8 = 4800 coins and 6 × 0.8 = 4.8, shown as 5 beef.
        // 5000 coins and 7 beef cover this.
        Assert.Equal(("4800", "5"), (Text("SkinCoinstxt"), Text("Skinbeeftxt")));
        Assert.True(Shown("BuySkinButton"));
        Assert.True(Shown("SkinOffImage"));
    }
}

/// <summary>
/// Treats two vectors as equal when they lie within the given distance of each other. GetHashCode
/// returns the same value for every vector, so a hash check never separates two vectors that Equals
/// would match.
/// </summary>
class Vec : System.Collections.Generic.IEqualityComparer<Vector3>
{
    readonly float tolerance;
    public Vec(float tolerance) { this.tolerance = tolerance; }
    public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= tolerance;
    public int GetHashCode(Vector3 v) => 0;
}
