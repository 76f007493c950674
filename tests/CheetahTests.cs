/*
 * Plays the GamePlay scene to check several things: the saved stats, skin and quality on the HUD;
 * walking and turning with the stick; and running and jumping against stamina, with the run and
 * jump buttons' limits. Each test loads with saved prefs, drives input through the host and the
 * GameTest helpers, then reads the cheetah, the widgets and the prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

public class CheetahTests : GameTest
{
    [Fact]
    public void HudShowsTheSavedStatsAndSkinAndQuality()
    {
        Load("GamePlay", ("Level", 3), ("Health", 120), ("Stamina", 110), ("Power", 9), ("PowerPoint", 2),
            ("Coins", 700), ("Beef", 4), ("Xp", 50), ("Skin", 2), ("Quality", 0));
        Assert.Equal("3", Text("Leveltxt"));
        Assert.Equal("120/120", Text("Healthtxt"));
        Assert.Equal("110/110", Text("Staminatxt"));
        Assert.Equal("2", Text("PowerUpTxt"));
        Assert.Equal("700", Text("Coinstxt"));
        Assert.Equal("4", Text("Beeftxt"));
        Assert.Equal("XP : 250 TO LEVEL UP", Text("XpTxt"));
        Assert.Equal((120f, 110f, 9f, 3), (Cheetah.Health, Cheetah.Stamina, Cheetah.AttackPower, Cheetah.Level));
        Assert.Equal("Skin2", Get<SkinManager>().CheetahSkin.mainTexture.name);
        // Saved Quality 0 ends as Unity quality level 2 with low water and short terrain detail,
        // so the saved value and the level index do not match.
        Assert.Equal(WaterQuality.Low, Get<WaterBase>().waterQuality);
        Assert.Equal(20, Get<Terrain>().detailObjectDistance);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Shown("PowerUpAnim"));
    }

    [Fact]
    public void StickMovesAndTurnsTheCheetahButNotWhileDrinking()
    {
        Load("GamePlay");
        // Holding the stick toward +x for one second ends near x = 4 with the cheetah facing +x,
        // so walking covers about four units a second.
        Assert.Equal("", Host.Command("hold 1 0 1"));
        Vector3 p = Cheetah.transform.position;
        Assert.InRange(p.x, 3.5f, 4.5f);
        Assert.InRange(p.z, -0.1f, 0.1f);
        Assert.InRange(Cheetah.transform.forward.x, 0.99f, 1.01f);

        Tap("DrinkButton");
        // While drinking the stick is hidden, so the host refuses to hold it, and the cheetah must
        // not move during the next second.
        Assert.Equal("The stick is not shown", Host.Command("hold 0 1 1"));
        Wait(1);
        Assert.Equal(p, Cheetah.transform.position);
    }

    [Fact]
    public void RunningDrainsStaminaUntilTheRunButtonIsDisabledThenItRefills()
    {
        Load("GamePlay");
        Tap("RunButton");
        Assert.True(Cheetah.Run);
        Host.Command("hold 0 -1 1");
        Assert.InRange(Cheetah.transform.position.z, -12.5f, -11.5f);
        Assert.InRange(Cheetah.Stamina, 94.5f, 95.5f);

        // The first second of running took stamina from 100 to about 95; at that rate 19.2 more
        // seconds cost about 96, more than is left, so running stops.
        Host.Command("hold 0 -1 19.2");
        Assert.False(Cheetah.Run);
        Assert.False(Find("RunButton").GetComponent<Button>().interactable);
        Assert.True(Popped("No Stamina"));
        float empty = Cheetah.Stamina;
        // Stamina holds at its empty value for these 4.5 seconds before it starts to refill.
        Wait(4.5f);
        Assert.Equal(empty, Cheetah.Stamina);
        Wait(14);
        Assert.InRange(Cheetah.Stamina, 100, 100.2f);
        Assert.True(Find("RunButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void JumpCostsStaminaAndCoolsDownAndNeedsMoreThanTen()
    {
        Load("GamePlay");
        Tap("JumpButton");
        Wait(0.1f);
        Assert.True(Cheetah.transform.position.y > 0.1f);
        Assert.InRange(Cheetah.Stamina, 90, 91);
        var button = Find("JumpButton");
        Assert.Equal("JumpButton can't be pressed now", Host.Tap("JumpButton"));
        Wait(12);
        Assert.True(button.GetComponent<Button>().interactable);
        Assert.Equal(0, Cheetah.transform.position.y);

        Cheetah.Stamina = 10;
        Tap("JumpButton");
        Wait(0.1f);
        Assert.Equal(10, Cheetah.Stamina);
        Assert.True(Popped("Not Enough Stamina"));
    }
}
