/*
 * Covers the Lion's fetch quest, special items bought with coins or won through quests, the fairy
 * guide, the treasure box and the pyramid. Tests move the cheetah with WalkTo, tap buttons by name
 * and wait simulated seconds, then check PlayerPrefs keys. These keys persist between Load calls,
 * so a second Load in the same test shows what a fresh scene reads from saved state.
 * BringGazelleToTheLion is the delivery sequence shared by the lion tests.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

public class SpecialTests : GameTest
{
    static Transform Lion => Find("Lion").transform;

    /// <summary>
    /// Waits up to 20 seconds, in 0.2-second steps, for a dead gazelle to come back. It then kills
    /// the gazelle, carries it and drops it beside the Lion. The final 6-second wait lets the Lion
    /// finish with it before the next check.
    /// </summary>
    void BringGazelleToTheLion()
    {
        var gazelle = Animal("Gazelle");
        for (int i = 0; i < 100 && gazelle.isDead; i++) Wait(0.2f);
        Hunt("Gazelle");
        WalkTo(gazelle.transform, 0.5f);
        Tap("PickUpButton");
        Wait(0.6f);
        WalkTo(Lion, 2);
        Tap("PickUpButton");
        Wait(6);
    }

    [Fact]
    public void LionEatsTheGazellesItAsksForThenGivesItsReward()
    {
        Load("GamePlay");
        WalkTo(Lion, 2);
        Assert.True(Shown("TalkButton"));
        Tap("TalkButton");
        // The Lion's first quest asks for three gazelles, and none have been brought yet.
        Assert.Equal(("Quest 1/1", "Bring 0/3"), (Text("SQuesttxt"), Text("CurrentQuesttxt")));
        Assert.Equal("Gazelle", Find("QuestAnimalImage").GetComponent<Image>().sprite.name);
        Tap("TalkBackButton");

        BringGazelleToTheLion();
        // Each delivered gazelle raises LionCurrentAnimalCount by one. After the third,
        // LionCurrentQuest becomes 1 and every quest is complete.
        Assert.Equal(1, PlayerPrefs.GetInt("LionCurrentAnimalCount"));
        BringGazelleToTheLion();
        BringGazelleToTheLion();
        Assert.Equal(1, PlayerPrefs.GetInt("LionCurrentQuest"));
        Assert.Equal("ALL QUEST COMPLETE", Text("Statustxt"));

        Host.Command("hold 0 -1 2");
        WalkTo(Lion, 2);
        Tap("TalkButton");
        Assert.Equal("All Done", Text("CurrentQuesttxt"));
        // Once all quests are done, talking to the Lion shows the reward claim button.
        Assert.True(Shown("RewardClaimButton"));
        Tap("RewardClaimButton");
        Assert.True(Find("Wings").transform.Find("RewardItem").gameObject.activeSelf);
        // Claiming sets both Wings and LionRewardClaim and hides the world item's mesh.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Wings"), PlayerPrefs.GetInt("LionRewardClaim")));
        Assert.False(Find("WingsItem").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void ClaimingALockTypeRewardRemovesTheLock()
    {
        Load("GamePlay", ("LionCurrentQuest", 1));
        // Turning LockType on and showing the lock object checks that a lock-type reward hides
        // that object on claim.
        Find("WingsItem").GetComponent<Special_Quest_Reward>().LockType = true;
        var rewardLock = Find("Wings").transform.Find("RewardItem").gameObject;
        rewardLock.SetActive(true);
        WalkTo(Lion, 2);
        Tap("TalkButton");
        Tap("RewardClaimButton");
        Assert.False(rewardLock.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Wings"));
    }

    [Fact]
    public void LionThanksForAnAnimalItDidNotAskFor()
    {
        Load("GamePlay");
        var rabbit = Animal("Rabbit");
        Hunt("Rabbit");
        WalkTo(rabbit.transform, 0.5f);
        Tap("PickUpButton");
        Wait(0.6f);
        WalkTo(Lion, 2);
        Tap("PickUpButton");
        Wait(6);
        // The Lion thanks the player for a rabbit it did not ask for, but does not count it.
        Assert.True(Popped("This is not What i asked for but Thanks"));
        Assert.Equal(0, PlayerPrefs.GetInt("LionCurrentAnimalCount"));
    }

    [Fact]
    public void SpecialItemIsBoughtWithCoinsAndRefusedWhenShort()
    {
        Load("GamePlay", ("Coins", 999));
        WalkTo(Find("CrownItem").transform);
        // 999 coins are one short of the 1000 price, so buying opens the not-enough panel and
        // Crown stays 0.
        Assert.True(Shown("InfoButton"));
        Tap("InfoButton");
        Assert.Equal(("The crown of the savannah", "1000"), (Text("InfoTxt"), Text("ItemCoinstxt")));
        Assert.True(Shown("BuyButton"));
        Assert.False(Shown("LocationPreviewButton"));
        Tap("BuyButton");
        Assert.True(Shown("NotEnoughPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Crown"));
        Tap("CloseButton");

        PlayerPrefs.SetInt("Coins", 1500);
        Tap("BuyButton");
        // With 1500 coins the purchase leaves 500 and sets Crown. The HUD then hides for about ten
        // seconds while the reward is shown.
        Assert.Equal((500, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("Crown")));
        Assert.True(Find("Crown").transform.Find("RewardItem").gameObject.activeSelf);
        Assert.False(Shown("HUD"));
        Wait(10.1f);
        Assert.True(Shown("HUD"));
        Load("GamePlay");
        // A reload reads Crown and keeps the bought item's mesh hidden.
        Assert.False(Find("CrownItem").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void PreviewShowsTheItemAndTheFairyLeadsToItsQuestLocation()
    {
        Load("GamePlay");
        WalkTo(Find("WingsItem").transform);
        Tap("InfoButton");
        Assert.True(Shown("LocationPreviewButton"));
        // Preview shows the reward on the character and hides the world item. AnimBack reverts
        // both.
        Tap("PreviewButton");
        Assert.True(Find("Wings").transform.Find("RewardItem").gameObject.activeSelf);
        Assert.False(Shown("WingsItem"));
        Tap("AnimBackButton");
        Assert.True(Shown("WingsItem"));
        Assert.False(Find("Wings").transform.Find("RewardItem").gameObject.activeSelf);

        Tap("LocationPreviewButton");
        var fairy = Find("Fairy").transform;
        // The fairy starts at FairyStart's x position. After ten seconds it shows the way, with
        // AutoCam following.
        Assert.Equal(Find("FairyStart").transform.position.x, fairy.position.x);
        Wait(10.1f);
        Assert.True(Fairy.Instance.ShowTheWay);
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        float before = Vector3.Distance(fairy.position, Find("WingsLocation").transform.position);
        // Five rounds of walking toward the fairy must leave it more than 2 units closer to
        // WingsLocation than before. This shows that it moves ahead toward the quest location.
        for (int i = 0; i < 5; i++)
        {
            WalkTo(fairy, 0.5f, 1);
            Wait(0.5f);
        }
        Assert.True(Vector3.Distance(fairy.position, Find("WingsLocation").transform.position) < before - 2);
    }

    [Fact]
    public void TreasureBoxGivesItsCoinsOnce()
    {
        Load("GamePlay");
        WalkTo(Find("TreasureBox").transform);
        Assert.True(Shown("TreasureBoxButton"));
        Tap("TreasureBoxButton");
        // Opening the box pays 100 coins and saves TreasureBox as 1. The coin text catches up
        // within 3 seconds.
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("TreasureBox")));
        Assert.Equal("TreasureBoxButton is not shown", Host.Tap("TreasureBoxButton"));
        Wait(3);
        Assert.Equal("100", Text("Coinstxt"));

        // After a reload the box stays open and offers no button.
        Load("GamePlay");
        WalkTo(Find("TreasureBox").transform);
        Assert.False(Shown("TreasureBoxButton"));
        Assert.True(Find("TreasureBox").GetComponent<Animator>().GetBool("Open"));
    }

    [Fact]
    public void PyramidStrikesEachTouchAndTheThirdShowsThePanther()
    {
        Load("GamePlay");
        var pyramid = Find("Pyramid").transform;
        var away = Find("Pyramid").transform.Find("PantherCam");
        for (int touch = 1; touch <= 3; touch++)
        {
            WalkTo(pyramid, 2.5f);
            // Each touch costs 2 health (98, 96, then 94) and plays the lightning once more.
            Assert.Equal(100 - 2 * touch, Cheetah.Health);
            Assert.Equal(touch, Get<GameManager>().Lightning.PlayCount);
            // Between touches the cheetah walks to the PantherCam point, so the next walk reaches
            // the pyramid again.
            if (touch < 3) WalkTo(away, 1);
        }
        // The third touch switches to the panther view. AutoCam is disabled and the HUD hides for
        // about five seconds.
        Assert.False(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.False(Shown("HUD"));
        Wait(5.1f);
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
    }
}
