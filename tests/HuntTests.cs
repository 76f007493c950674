/*
 * Plays the hunting loop in GamePlay: attacking an animal until it dies and counts for its quest,
 * the stamina an attack needs, being bitten down and taken home, animals wandering and fleeing,
 * and eating, drinking and carrying the prey. The tests steer with WalkTo and Hunt from GameTest,
 * wait on the engine clock, and read the animals, the camera rig, the widgets and the prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

public class HuntTests : GameTest
{
    [Fact]
    public void AttackHitsTheAnimalBesideTheCheetahUntilItDiesAndCountsForItsQuest()
    {
        Load("GamePlay");
        var gazelle = Animal("Gazelle");
        WalkTo(gazelle.transform);
        Assert.True(Shown("AnimalHealthBar"));
        Assert.True(gazelle.LockOn.activeSelf);
        Assert.Equal("20/20", Text("AnimalHealthTxt"));

        Tap("AttackButton");
        // One attack takes 5 of the 100 stamina at once, and 0.1 seconds later the hit has taken 5
        // of the gazelle's 20 health, shown on both the text and the slider.
        Assert.InRange(Cheetah.Stamina, 95, 95.2f);
        Wait(0.1f);
        Assert.Equal(15, gazelle.Health);
        Assert.Equal("15/20", Text("AnimalHealthTxt"));
        Assert.Equal((15f, 20f), (Find("AnimalHealthBar").GetComponent<Slider>().value, Find("AnimalHealthBar").GetComponent<Slider>().maxValue));

        Hunt("Gazelle");
        Assert.False(Shown("AnimalHealthBar"));
        var quest = Get<QuestsManager>().QuestsRoot.GetComponentsInChildren<Quests>().Single(q => q.AnimalName == "Gazelle");
        Assert.True(quest.Claimbutton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Kill" + quest.QuestID));

        Wait(1);
        Tap("AttackButton");
        // Attacking with only a dead animal near does not hit it again, but pops the Eat It hint.
        Assert.True(Popped("Eat It"));

        // With a live rabbit behind the cheetah the attack goes ahead, but the claw leaves the dead gazelle be.
        Animal("Rabbit").transform.position = Cheetah.transform.position - 2.5f * Cheetah.transform.forward;
        Wait(0.1f);
        int claws = Cheetah.Claw.PlayCount;
        Tap("AttackButton");
        Wait(1);
        // The claw count rising by one shows that the attack ran, while the kill count stays 1.
        Assert.Equal(claws + 1, Cheetah.Claw.PlayCount);
        Assert.Equal(1, PlayerPrefs.GetInt("Kill" + quest.QuestID));
    }

    [Fact]
    public void AttackNeedsMoreThanTenStamina()
    {
        Load("GamePlay");
        WalkTo(Animal("Gazelle").transform);
        Cheetah.Stamina = 10;
        Tap("AttackButton");
        // At exactly 10 stamina the attack is refused, and with nothing spent the stamina refills
        // above 10 within half a second.
        Assert.True(Popped("No Stamina"));
        Wait(0.5f);
        Assert.Equal(20, Animal("Gazelle").Health);
        Assert.True(Cheetah.Stamina > 10);
    }

    [Fact]
    public void PredatorBitesUntilTheCheetahIsTakenHomeAndRevived()
    {
        Load("GamePlay");
        var wolf = Animal("Wolf");
        WalkTo(wolf.transform);
        // Waits in 0.2-second steps, 20 seconds at most, for the bites to bring health to 10;
        // health stops there rather than reaching 0.
        for (int i = 0; i < 100 && Cheetah.Health > 10; i++) Wait(0.2f);
        Assert.Equal(10, Cheetah.Health);
        Assert.InRange(Vector3.Distance(wolf.transform.position, Cheetah.transform.position), 0, 3);
        Wait(1.5f);
        Assert.True(Get<Fading>().FadeImage.enabled);
        Wait(1);
        // About 2.5 seconds after the last bite the screen has faded and the cheetah is at the
        // family call point, alive and still at 10 health.
        Assert.Equal(Get<GameManager>().FamilyCall.position, Cheetah.transform.position);
        Assert.Equal(10, Cheetah.Health);
        Assert.Equal(10, Get<GameManager>().PlayerHealthBar.value);
        Assert.False(Cheetah.isDead);
        Assert.True(Shown("HealthTutorial"));
        Wait(3);
        Assert.False(Get<Fading>().FadeImage.enabled);
    }

    [Fact]
    public void AnimalsWanderBetweenWaypointsAndFleeWhenThePlayerLeaves()
    {
        Load("GamePlay");
        var rabbit = Animal("Rabbit");
        // Skip(1) drops the root's own transform, which GetComponentsInChildren returns first,
        // leaving only the waypoints.
        var waypoints = GameObject.Find("AIWayoints").GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Contains(rabbit.target, waypoints);
        Assert.Contains(waypoints[0], Object.FindObjectsOfType<AnimalsAI>().Select(a => a.target));
        Assert.True(rabbit.Walking || rabbit.Resting || rabbit.Eating);
        Vector3 start = rabbit.transform.position;
        rabbit.StateChangeTimer = 0.01f;
        // Keeps cutting the state timer until the rabbit picks walking, 20 tries at most; two
        // seconds of walking then cover about 3 units, some 1.5 a second.
        for (int i = 0; i < 20 && !rabbit.Walking; i++) { rabbit.StateChangeTimer = 0.01f; Wait(0.1f); }
        Wait(2);
        Assert.InRange(Vector3.Distance(start, rabbit.transform.position), 2.5f, 3.5f);

        WalkTo(rabbit.transform);
        // Walking away from the rabbit once close makes it run at a navigation speed of 5.
        Host.Command("hold 0 -1 2");
        Assert.True(rabbit.Runing);
        Assert.Equal(5, rabbit.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void EatingRefillsAddsBeefRunsTheEatingCameraAndTheAnimalRespawns()
    {
        Load("GamePlay");
        Hunt("Gazelle");
        var gazelle = Animal("Gazelle");
        Cheetah.Health = 50;
        WalkTo(gazelle.transform, 0.5f);
        Assert.True(Shown("EatButton"));
        Tap("EatButton");
        Assert.Equal("1", Text("Beeftxt"));
        Assert.False(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.True(Get<GameManager>().Animate);
        Assert.False(Shown("Controls"));
        // The eating scene runs for 8 seconds with the controls hidden and AutoCam off; by its end
        // the carcass has sunk below ground.
        Wait(8.1f);
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.True(Shown("Controls"));
        Assert.True(gazelle.transform.position.y < 0);

        Wait(7);
        // Seven seconds later health is back from 50 to about 100, and the gazelle has respawned
        // alive with full health near a waypoint.
        Assert.InRange(Cheetah.Health, 100, 100.2f);
        Assert.False(gazelle.isDead);
        Assert.Equal(20, gazelle.Health);
        Assert.Contains(GameObject.Find("AIWayoints").GetComponentsInChildren<Transform>(),
            w => Vector3.Distance(w.position, gazelle.transform.position) < 4);
    }

    [Fact]
    public void DrinkingRefillsWithTheDrinkingCamera()
    {
        Load("GamePlay", ("Health", 100));
        Cheetah.Stamina = 50;
        Tap("DrinkButton");
        Assert.False(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.False(Get<GameManager>().DrinkButton.GetComponent<Button>().interactable);
        Wait(3.1f);
        // About three seconds of drinking raise stamina from 50 to 60; the camera and the button
        // come back two seconds later.
        Assert.InRange(Cheetah.Stamina, 60, 61);
        Wait(2);
        Assert.True(Camera.main.transform.root.GetComponent<AutoCam>().enabled);
        Assert.True(Find("DrinkButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void PickUpCarriesTheDeadAnimalInTheMouthAndDropsIt()
    {
        Load("GamePlay");
        Hunt("Gazelle");
        var gazelle = Animal("Gazelle");
        WalkTo(gazelle.transform, 0.5f);
        Assert.True(Shown("PickUpButton"));
        Tap("PickUpButton");
        Wait(0.6f);
        var mouth = Get<GameManager>().CheetahMouth;
        Assert.Equal(mouth, gazelle.transform.parent);
        // After 0.6 seconds the gazelle hangs from the mouth at its catch point and moves with the
        // cheetah; a second tap hands it back to the Animals parent.
        Assert.Equal(Find("CatchPointGazelle").transform.position, gazelle.transform.position);

        Host.Command("hold 1 0 1");
        Assert.Equal(mouth.position, gazelle.transform.position);
        Tap("PickUpButton");
        Wait(0.6f);
        Assert.Equal(Get<GameManager>().Animals, gazelle.transform.parent);
        Assert.False(gazelle.InCheetahMouth);
    }
}
