/*
 * Plays the Tutorial scene end to end from the main menu, then checks its health floor against
 * GamePlay. The hint text changes at each stage: hunt, eat, claim and upgrade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void TutorialRunsFromTheHuntToTheUpgradeAndOpensGamePlay()
    {
        Load("MainMenu");
        Tap("PlayButton");
        Wait(2.1f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Equal("Walk up to the gazelle and attack it.", Text("TutorialHinttxt"));

        Hunt("Gazelle");
        Assert.Equal("Well done! Now eat it.", Text("TutorialHinttxt"));
        WalkTo(Animal("Gazelle").transform, 0.5f);
        Assert.True(Shown("EatButton"));
        Tap("EatButton");
        // Eating takes up to 9 simulated seconds before the quest can be claimed.
        Wait(9);
        Assert.Equal("Claim your quest reward.", Text("TutorialHinttxt"));

        Tap("ClaimButton");
        Wait(4);
        Assert.Equal("Quest complete! Now open the upgrades.", Text("TutorialHinttxt"));
        // The claim reaches level 2 and grants one power point, which the upgrade step then
        // spends.
        Assert.Equal("2", Text("Leveltxt"));
        Assert.Equal(1, PlayerPrefs.GetInt("PowerPoint"));

        Tap("UpgradeButton");
        Assert.Equal("Spend your power point on Health, Stamina or Power.", Text("TutorialHinttxt"));
        Tap("HealthUpButton");
        Wait(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        // Spending that point sets Tutorial to 1 and opens GamePlay with health 110.
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(110, PlayerPrefs.GetInt("Health"));
    }
}

public class TutorialHealthTests : GameTest
{
    [Fact]
    public void HealthNeverDropsBelowTenInTheTutorialButDoesInGamePlay()
    {
        Load("Tutorial");
        // In the tutorial, 95 damage would leave 5, but health stops at 10 and the cheetah lives.
        // In GamePlay, 100 damage reaches 0 and kills it.
        Cheetah.Damage(95);
        Assert.Equal((10f, false), (Cheetah.Health, Cheetah.isDead));

        Load("GamePlay");
        Cheetah.Damage(100);
        Assert.Equal((0f, true), (Cheetah.Health, Cheetah.isDead));
    }
}
