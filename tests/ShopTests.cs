/*
 * Checks paid purchases and rewarded videos in the GamePlay scene. In this setup the store
 * declines every payment, so the first test sees failures and no grants. PaidBy skips the store
 * and hands a consumable product straight to ProcessPurchase, so each offer's grant can be checked
 * on its own. The video tests tap buttons and read back PlayerPrefs, texts and the cheetah's
 * stats.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The product ID is used both as the product's ID and as its store-specific ID.
    /// </summary>
    static void PaidBy(string productId) =>
        Get<PurchasingScript>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId, productId, ProductType.Consumable))));

    [Fact]
    public void StoreAnswersUnpaidSoNothingIsGranted()
    {
        Load("GamePlay", ("Coins", 10));
        Tap("ShopButton");
        // All seven product buttons are tapped in turn. The logged failures show that each request
        // was declined.
        for (int i = 1; i <= 7; i++) Tap("Product" + i + "Button");
        Tap("CloseButton");
        Assert.False(Shown("ShopPanel"));
        Wait(1);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '5k_pack', PurchaseFailureReason: PaymentDeclined", Log.ToString());
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'skins_pack'", Log.ToString());
        Assert.Equal((10, 0, 0, 0), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef"), PlayerPrefs.GetInt("UnlockSkin1"), PlayerPrefs.GetInt("isAdsoff")));
        Assert.Equal("10", Text("Coinstxt"));
    }

    [Fact]
    public void PaidPurchasesGrantTheirOfferAndTurnAdsOff()
    {
        Load("GamePlay", ("Coins", 10));
        PaidBy("5k_pack");
        // 5k_pack adds 5000 coins (10 + 5000 = 5010) and sets isAdsoff.
        Assert.Equal((5010, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("isAdsoff")));
        Assert.Equal("5010", Text("Coinstxt"));
        PaidBy("40m100knoads_pack");
        // 40m100knoads_pack adds 100000 coins (5010 becomes 105010) and 40 beef.
        Assert.Equal((105010, 40), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
        PaidBy("skins_pack");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSkin3"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSkin17"));
    }

    [Fact]
    public void RewardedVideosGiveTheirRewards()
    {
        Load("GamePlay", ("Coins", 100), ("Quest2", 2), ("Count2", 1), ("Kill2", 1));
        Cheetah.Health = 40;
        Cheetah.Stamina = 40;
        Tap("HealthVideoButton");
        Tap("StaminaVideoButton");
        Tap("CoinsVideoButton");
        Tap("BeefVideoButton");
        // The coins video adds 500 (100 becomes 600), and the beef video adds one beef.
        Assert.Equal((600, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
        Assert.Equal(("600", "1"), (Text("Coinstxt"), Text("Beeftxt")));
        Wait(8);
        // Health and stamina refill over time. The range allows a small step past 100.
        Assert.InRange(Cheetah.Health, 100, 100.2f);
        Assert.InRange(Cheetah.Stamina, 100, 100.5f);

        // The saved, fulfilled Quest2 pays 30 coins (630), and doubling adds the same 30 again for
        // 660.
        Tap("ClaimButton");
        Wait(1);
        Tap("DoubleCoinsButton");
        Assert.Equal(660, PlayerPrefs.GetInt("Coins"));
        Assert.False(Shown("DoubleCoinsPanel"));
    }

    [Fact]
    public void DayNightVideoTurnsDayToNight()
    {
        Load("GamePlay");
        Assert.True(Shown("Sun") && Shown("DaySky"));
        Tap("DayNightVideoButton");
        Assert.False(Shown("Sun") || Shown("DayNightPanel"));
        Assert.True(Shown("Moon") && Shown("NightSky"));
    }

    [Fact]
    public void ReviveAndHomeVideos()
    {
        // A fixed random seed makes the fight near the wolf run the same way each time.
        UnityEngine.Random.InitState(1);
        Load("GamePlay");
        WalkTo(Find("Wolf").transform);
        // Polls in 0.1-second steps for up to 10 seconds until the revive button appears.
        for (int i = 0; i < 100 && !Shown("ReviveButton"); i++) Wait(0.1f);
        Tap("ReviveButton");
        Assert.Equal("100/100", Text("Healthtxt"));
        Wait(3);
        // Three seconds after reviving, the cheetah is no longer at the FamilyCall position.
        Assert.NotEqual(Get<GameManager>().FamilyCall.position, Cheetah.transform.position);

        Host.Command("hold 1 0 1");
        Tap("HomeVideoButton");
        Wait(2.1f);
        Assert.Equal(Vector3.zero, Cheetah.transform.position);
        Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithoutAReadyVideoTheNoVideoPanelShowsAndNothingIsGiven()
    {
        // With this variable set no video is ready, so the coins video opens the no-video panel
        // and pays nothing.
        System.Environment.SetEnvironmentVariable("CHEETAH_NO_ADS", "1");
        Load("GamePlay", ("Coins", 100));
        Tap("CoinsVideoButton");
        Assert.True(Shown("NoVideoPanel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Wait(1.1f);
        Assert.False(Shown("NoVideoPanel"));
        // Once the panel closes after about a second, the time scale is back at 1.
        Assert.Equal(1, Time.timeScale);
    }
}
