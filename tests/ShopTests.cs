using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    static void PaidBy(string productId) =>
        Get<PurchasingScript>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId, productId, ProductType.Consumable))));

    [Fact]
    public void StoreAnswersUnpaidSoNothingIsGranted()
    {
        Load("GamePlay", ("Coins", 10));
        for (int i = 1; i <= 7; i++) Tap("PurchasingScript.BuyMyProduct" + i);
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
        Assert.Equal((5010, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("isAdsoff")));
        Assert.Equal("5010", Text("Coinstxt"));
        PaidBy("40m100knoads_pack");
        Assert.Equal((105010, 40), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
        PaidBy("skins_pack");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSkin3"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSkin17"));
    }

    [Fact]
    public void RewardedVideosGiveTheirRewards()
    {
        Load("GamePlay", ("Coins", 100));
        Cheetah.Health = 40;
        Cheetah.Stamina = 40;
        Tap("RewardedAUnityAds.RewardedVideoHealth");
        Tap("RewardedAUnityAds.RewardedVideoStamina");
        Tap("RewardedAUnityAds.RewardedVideoCoins");
        Tap("RewardedAUnityAds.RewardedVideoBeef");
        Assert.Equal((600, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
        Assert.Equal(("600", "1"), (Text("Coinstxt"), Text("Beeftxt")));
        Wait(8);
        Assert.InRange(Cheetah.Health, 100, 100.2f);
        Assert.InRange(Cheetah.Stamina, 100, 100.5f);

        Get<RewardedAUnityAds>().CompletedQuestCoins = 50;
        Tap("RewardedAUnityAds.RewardedVideoCoinsDouble");
        Assert.Equal(650, PlayerPrefs.GetInt("Coins"));

        Tap("RewardedAUnityAds.RewardedVideoDayNighte");
        Assert.False(Shown("Sun"));
        Assert.True(Shown("Moon") && Shown("NightSky"));
        Tap("RewardedAUnityAds.RewardedVideoDayNighte");
        Assert.True(Shown("Sun") && Shown("DaySky"));
        Assert.False(Shown("Moon"));
    }

    [Fact]
    public void ReviveAndHomeVideos()
    {
        Load("GamePlay");
        Cheetah.Health = 0;
        Cheetah.isDead = true;
        Tap("RewardedAUnityAds.RewardedVideoRevive");
        Assert.False(Cheetah.isDead);
        Assert.Equal("100/100", Text("Healthtxt"));

        Host.Command("hold 1 0 1");
        Tap("RewardedAUnityAds.RewardedVideoHome");
        Wait(2.1f);
        Assert.Equal(Vector3.zero, Cheetah.transform.position);
        Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithoutAReadyVideoTheNoVideoPanelShowsAndNothingIsGiven()
    {
        Load("GamePlay", ("Coins", 100));
        Advertisement.Initialize("");
        Tap("RewardedAUnityAds.RewardedVideoCoins");
        Assert.True(Shown("NoVideoPanel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Wait(1.1f);
        Assert.False(Shown("NoVideoPanel"));
        Assert.Equal(1, Time.timeScale);
    }
}
