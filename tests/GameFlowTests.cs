/*
 * Plays whole flows across scenes and menus: pausing, resuming, restarting and quitting; the
 * rate-it dialogs; the in-game hints; the minimap markers; and progress kept from one run to the
 * next. Results are read from shown objects, saved prefs and the camera rig, and from the engine
 * log, where GameTest collects the ad and URL messages.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void PauseStopsTimeResumeRestartsItRestartReloadsAndQuitSaves()
    {
        Load("GamePlay", ("Coins", 70));
        Tap("PauseButton");
        Assert.True(Shown("PauseMenu"));
        Assert.Equal("UpgradeButton is covered", Host.Tap("UpgradeButton"));
        // While paused, a two-second hold leaves the cheetah at its start; once resumed, one
        // second moves it about four units along -z.
        Host.Command("hold 0 -1 2");
        Assert.InRange(Cheetah.transform.position.z, -0.01f, 0);
        Tap("ResumeButton");
        Assert.False(Shown("PausePanel"));
        Host.Command("hold 0 -1 1");
        Assert.InRange(Cheetah.transform.position.z, -4.5f, -3.5f);

        Tap("PauseButton");
        Tap("RestartButton");
        Assert.True(Shown("Loading"));
        Wait(1.1f);
        Assert.Contains("Ad 'video' played to the end", Log.ToString());
        Assert.Equal(Vector3.zero, Cheetah.transform.position);

        PlayerPrefs.SetInt("Coins", 80);
        Tap("PauseButton");
        Tap("QuitButton");
        Assert.True(Engine.QuitRequested);
        // The file is the per-test prefs path that GameTest put in CHEETAH_PREFS, so quitting
        // wrote out the 80 coins set just before.
        Assert.Contains("Coins=80", File.ReadAllText(System.Environment.GetEnvironmentVariable("CHEETAH_PREFS")));
    }

    [Fact]
    public void RateItLeadsToTheStorePageOrIsDismissed()
    {
        Load("GamePlay");
        Tap("UpgradeButton");
        AskForARating();
        Tap("YeahSureButton");
        // Declining at the second step opens Rateit3 instead of the store; declining again closes
        // every rate dialog and saves Rateit as 0.
        Tap("NoButton");
        Assert.False(Shown("Rateit2"));
        Assert.True(Shown("Rateit3"));
        Tap("SorryNoButton");
        Assert.False(Shown("Rateit3") || Shown("Rateit1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rateit"));

        AskForARating();
        Tap("YeahSureButton");
        Assert.True(Shown("Rateit2"));
        Tap("OkButton");
        Assert.False(Shown("Rateit2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rateit"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", Log.ToString());
    }

    /// <summary>Leaves and opens the upgrade screen until the rate-it dialog comes up over it.</summary>
    void AskForARating()
    {
        // Stops after 20 round trips, so a dialog that never appears fails the assert below
        // instead of looping for ever.
        for (int i = 0; i < 20 && !Shown("Rateit1"); i++)
        {
            Tap("BackButton");
            Tap("UpgradeButton");
        }
        Assert.True(Shown("Rateit1"));
    }

    [Fact]
    public void InGameHintsWalkThroughHomeEmblemBearAndFamily()
    {
        Load("GamePlay", ("Tutorial", 1), ("Coins", 5000), ("Beef", 4));
        Assert.Equal("Your home has been updated: visit it to meet your family.", Text("Infotxt"));
        Tap("NextButton");
        Assert.False(Shown("TutorialPanel"));
        Assert.True(Shown("TutorialPanel2"));
        // Each hint step moves the camera rig's root to its subject with AutoCam off, and the last
        // step hands the camera back.
        Assert.Equal(Find("Emblem").transform.position, Camera.main.transform.root.position);
        Assert.False(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Tap("NextButton");
        Assert.True(Shown("TutorialPanel3"));
        Assert.Equal(Find("BearCam").transform.position, Camera.main.transform.root.position);
        Tap("NextButton");
        Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
        Assert.Equal("Welcome to the family! Buy members in the upgrade screen.", Text("Infotxt"));
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Tap("NextButton");
        Assert.False(Shown("TutorialPanel"));

        OpenUpgrades();
        Tap("FamilyTab");
        // The second shown BuyButton buys the brother, which moves the tutorial on to step 3 and
        // its family hint.
        Tap("BuyButton", 2);
        Assert.Equal(1, PlayerPrefs.GetInt("Brother"));
        Assert.Equal(3, PlayerPrefs.GetInt("Tutorial"));
        Assert.Equal("Your family will hunt with you: press Call beside an animal.", Text("Infotxt"));
        Assert.True(Shown("ActionButton"));
    }

    [Fact]
    public void MinimapMovesMarkersHidesFarOnesAndKeepsAMetSpecialAnimal()
    {
        Load("GamePlay");
        Wait(2);
        var treasure = Find("TreasureBoxMarker").transform;
        // With the cheetah at the origin the treasure marker sits 16 map units below the centre;
        // after about four units toward +x it shifts about four toward -x, so markers move against
        // the cheetah at roughly one map unit per world unit.
        Assert.Equal(new Vector3(0, -16, 0), treasure.localPosition);
        Assert.Null(Find("EmblemMarker"));
        Host.Command("hold 1 0 1");
        Assert.InRange(treasure.localPosition.x, -4.5f, -3.5f);
        // Facing +x gives an arrow z angle near 270, which the subtraction compares as -90 within
        // one degree.
        Assert.Equal(-90, Find("MapArrow").transform.rotation.eulerAngles.z - 360, 1);

        WalkTo(Find("Lion").transform, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("LionMapAlwaysActive"));
        // At 700 units away the treasure marker is hidden, but the met lion's marker stays, held
        // 100 from the map centre; one frame updates the minimap.
        Cheetah.transform.position = new Vector3(0, 0, -700);
        Engine.Frame();
        Assert.True(Shown("LionMarker"));
        Assert.False(Shown("TreasureBoxMarker"));
        Assert.Equal(100, Find("LionMarker").transform.localPosition.magnitude, 1);
    }

    [Fact]
    public void ProgressCarriesOverToTheNextRun()
    {
        Load("GamePlay", ("Tutorial", 1), ("PowerPoint", 1));
        Hunt("Rabbit");
        OpenUpgrades();
        Tap("HealthUpButton");
        Tap("BackButton");
        Tap("CoinsVideoButton");
        Tap("PauseButton");
        Tap("QuitButton");

        // The world is reset while CHEETAH_PREFS still names the same prefs file, so the new run
        // must read back the coins, the 110 health from the upgrade and the rabbit quest.
        Engine.Reset();
        Load("MainMenu");
        Tap("PlayButton");
        Wait(2.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(("500", "110/110"), (Text("Coinstxt"), Text("Healthtxt")));
        Assert.Equal("Rabbit", Find("QuestsRoot").transform.GetChild(1).GetComponent<Quests>().AnimalName);
        Assert.True(Find("QuestsRoot").transform.GetChild(1).GetComponent<Quests>().Claimbutton.activeSelf);
    }
}
