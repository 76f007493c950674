/*
 * Checks the family screen: buying a member with coins and beef, the rewarded-video discount, and
 * how bought members join hunts and take power upgrades. Prices are read from the family tab's
 * texts and button states, and the saved prefs show what each purchase took.
 */
using UnityEngine;
using Xunit;

public class FamilyTests : GameTest
{
    static FamilyManager Family => Get<FamilyManager>();

    void OpenFamilyTab()
    {
        OpenUpgrades();
        Tap("FamilyTab");
    }

    [Fact]
    public void BoughtMemberFollowsTheCallToAHuntAndComesBackWhenItDies()
    {
        Load("GamePlay", ("Coins", 6000), ("Beef", 5));
        OpenFamilyTab();
        Assert.True(Family.BuyButtons[0].activeSelf);
        Assert.Equal("5000", Family.Coinstxt[0].text);
        Tap("BuyButton");
        var sister = Find("Sister").GetComponent<FamilyAI>();
        // 6000 coins and 5 beef drop to 1000 and 1, so the first member costs 5000 coins and 4
        // beef.
        Assert.Equal((1000, 1, 1, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef"), PlayerPrefs.GetInt("Sister"), PlayerPrefs.GetInt("Family")));
        Assert.Equal("Contgratulation You Have Unlock A New Family Memebr", Text("Statustxt"));
        Assert.True(Family.CantBuyButtons[1].activeSelf);
        Tap("BackButton");

        var gazelle = Animal("Gazelle");
        WalkTo(gazelle.transform, 2);
        Assert.True(Shown("CallButton"));
        Tap("CallButton");
        Assert.Equal(gazelle.transform, sister.target);
        Wait(8);
        Assert.True(gazelle.Health < 20);
        Hunt("Gazelle");
        Assert.Equal(Cheetah.transform, sister.target);
    }

    [Fact]
    public void RewardedVideoTakesTwentyPercentOffAndShortFundsRefuseTheBuy()
    {
        Load("GamePlay", ("Coins", 4999), ("Beef", 4));
        OpenFamilyTab();
        Assert.True(Family.CantBuyButtons[0].activeSelf);
        Assert.False(Family.BuyButtons[0].activeSelf);

        PlayerPrefs.SetInt("Coins", 5000);
        PlayerPrefs.SetInt("Beef", 3);
        Tap("CheetahTab");
        Tap("FamilyTab");
        // The coins now meet the 5000 price, but 3 beef is short of the 4 needed, so the member
        // stays unbuyable.
        Assert.True(Family.CantBuyButtons[0].activeSelf);

        Tap("OfferButton");
        // The video takes 20% off the first member only: 5000 becomes 4000 and the beef price
        // falls from 4 to 3, while the second member still shows 5000.
        Assert.Equal(("4000", "3"), (Family.Coinstxt[0].text, Family.beeftxt[0].text));
        Assert.True(Family.BuyButtons[0].activeSelf);
        Assert.Equal("5000", Family.Coinstxt[1].text);
        Tap("BuyButton");
        Assert.Equal((1000, 0), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Beef")));
    }

    [Fact]
    public void PowerUpgradeRaisesUnlockedMembersAttackUpToTwelve()
    {
        Load("GamePlay", ("PowerPoint", 2), ("Sister", 1), ("Family", 1), ("CubPower", 12), ("Cub", 1));
        var sister = Find("Sister").GetComponent<FamilyAI>();
        Assert.Null(Find("Brother"));
        OpenUpgrades();
        Tap("PowerUpButton");
        // The sister rises to 3 and is saved, and the cub, already at 12, stays there; the brother
        // was never bought and has no object to raise.
        Assert.Equal(3, sister.AttackPower);
        Assert.Equal(3, PlayerPrefs.GetInt("SisterPower"));
        Assert.Equal(12, Find("Cub").GetComponent<FamilyAI>().AttackPower);
        Assert.Equal(7, PlayerPrefs.GetInt("Power"));
    }
}
