/*
 * Drives the GamePlay scene's quest list through the shared GameTest helpers. Each test loads
 * saved preferences, hunts or taps, and advances simulated time, then compares PlayerPrefs values
 * and on-screen texts. Entries re-reads the quest children on every access, so each assertion sees
 * the list as it stands after the step before it. Quest picks one entry by animal name and throws
 * unless exactly one entry matches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    static Quests[] Entries => Get<QuestsManager>().QuestsRoot.GetComponentsInChildren<Quests>();
    static Quests Quest(string animal) => Entries.Single(q => q.AnimalName == animal);

    [Fact]
    public void KillCompletesTheQuestAndClaimGivesCoinsAndXp()
    {
        Load("GamePlay");
        Assert.Equal(new[] { "Gazelle", "Rabbit" }, Entries.Select(q => q.AnimalName));
        Assert.Equal("0/1", Quest("Rabbit").AnimalCount.text);
        Assert.True(Get<QuestsManager>().QuestsPanel.GetComponent<Animator>().GetBool("Show"));

        Hunt("Rabbit");
        Assert.True(Quest("Rabbit").Claimbutton.activeSelf);
        Tap("ClaimButton");
        // The second tap is refused, so one claim cannot be paid twice.
        Assert.Equal("ClaimButton can't be pressed now", Host.Tap("ClaimButton"));
        Wait(2);
        // A one-rabbit quest pays 30 coins and 60 XP. The level-1 threshold is 100, so the bar
        // reads 100 - 60 = 40.
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("30", Text("Coinstxt"));
        Assert.Equal(60, PlayerPrefs.GetInt("Xp"));
        Assert.Equal("XP : 40 TO LEVEL UP", Text("XpTxt"));
        Assert.True(Shown("DoubleCoinsPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Quest2"));
    }

    [Fact]
    public void LevelUpCarriesTheExtraXpAndGivesAPowerPoint()
    {
        // From 90 XP, the rabbit's 60 XP gives 150, which passes 100. Level 2 keeps the remaining
        // 150 - 100 = 50, and its 200 threshold leaves 150 still needed.
        Load("GamePlay", ("Xp", 90));
        Hunt("Rabbit");
        Tap("ClaimButton");
        Wait(3);
        Assert.Equal("2", Text("Leveltxt"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("PowerPoint"));
        Assert.Equal("1", Text("PowerUpTxt"));
        Assert.Equal(50, PlayerPrefs.GetInt("Xp"));
        Assert.Equal("XP : 150 TO LEVEL UP", Text("XpTxt"));
    }

    [Fact]
    public void NewQuestsComeAfterTheTimerOnceTheLastIsClaimed()
    {
        // Both quest slots are saved as already fulfilled, so their claim buttons are live as soon
        // as the scene loads.
        Load("GamePlay", ("Quest1", 1), ("Count1", 1), ("Kill1", 1), ("Quest2", 2), ("Count2", 1), ("Kill2", 1), ("FirstTime", 1));
        Assert.Equal(new[] { "Gazelle", "Rabbit" }, Entries.Select(q => q.AnimalName));
        Tap("ClaimButton", 2);
        Wait(1);
        Assert.Equal("Gazelle", Entries.Single().AnimalName);
        Tap("ClaimButton");
        Wait(5);
        // Only the last claim starts the countdown. After 32 seconds in all, the timer is gone and
        // a fresh pair of quests has been dealt.
        Assert.StartsWith("NEW QUESTS WILL BE AVAILABLE IN : 0:", Text("QuestTimer"));
        Wait(27);
        Assert.False(Shown("QuestTimer"));
        Assert.Equal(new[] { "Gazelle", "Rabbit" }, Entries.Select(q => q.AnimalName));
        Assert.All(Entries, q => Assert.InRange(q.Count, 1, 2));
    }

    [Fact]
    public void QuestsFollowThePlayersLevel()
    {
        Load("GamePlay", ("Level", 5), ("FirstTime", 1));
        Assert.Equal(new[] { "Gazelle", "Rabbit", "Boar", "Wolf" }, Entries.Select(q => q.AnimalName));
        Assert.All(Entries, q => Assert.InRange(q.Count, 1, 2));
    }

    [Fact]
    public void QuestPopTogglesThePanelAndASkipVideoDropsAQuest()
    {
        Load("GamePlay");
        var panel = Get<QuestsManager>().QuestsPanel.GetComponent<Animator>();
        Tap("QuestsButton");
        Assert.False(panel.GetBool("Show"));
        Tap("QuestsButton");
        Assert.True(panel.GetBool("Show"));

        // Skipping by video drops the first quest and clears its Quest1 slot.
        Tap("SkipButton");
        Wait(0.1f);
        Assert.Equal("Rabbit", Entries.Single().AnimalName);
        Assert.Equal(0, PlayerPrefs.GetInt("Quest1"));
    }
}
