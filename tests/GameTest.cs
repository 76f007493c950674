using System;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh world with its own saved preferences, and plays as a player would.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringBuilder Log = new StringBuilder();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("CHEETAH_PREFS", Path.Combine(Path.GetTempPath(), "cheetah-test-" + Guid.NewGuid() + ".prefs"));
        Environment.SetEnvironmentVariable("CHEETAH_NO_ADS", null);
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        Engine.Log = s => Log.AppendLine(s);
        Scenes.Register();
    }

    /// <summary>No script may throw while a job is played.</summary>
    public void Dispose() => Assert.DoesNotContain("Exception", Log.ToString());

    protected void Load(string scene, params (string key, int value)[] saved)
    {
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Presses the shown button as a player would; it must be there to press.</summary>
    protected void Tap(string button, int nth = 1) => Assert.Equal("", Host.Tap(button, nth));
    /// <summary>Opens the upgrade screen, waits out the ad's Loading panel and turns down a rating.</summary>
    protected void OpenUpgrades()
    {
        Tap("UpgradeButton");
        if (Shown("Loading")) Wait(5.1f);
        if (Shown("Rateit1")) { Tap("NotReallyButton"); Tap("SorryNoButton"); }
    }

    protected static void Wait(float seconds) => Engine.RunSeconds(seconds);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => Find(name) != null;
    protected static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
    protected static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static CheetahController Cheetah => Get<CheetahController>();
    protected static AnimalsAI Animal(string name) => Find(name).GetComponent<AnimalsAI>();
    protected static bool Popped(string text) =>
        Object.FindObjectsOfType<FloatingText>().Any(f => f.FloatText.text == text);

    /// <summary>Holds the stick toward the target until the cheetah is within reach of it.</summary>
    protected static void WalkTo(Transform target, float within = 1.2f, float seconds = 40)
    {
        for (double end = Time.time + seconds; Time.time < end; Engine.Frame())
        {
            Vector3 d = target.position - Cheetah.transform.position;
            d.y = 0;
            if (d.magnitude <= within) break;
            Input.SetAxis("Horizontal", d.x / d.magnitude);
            Input.SetAxis("Vertical", d.z / d.magnitude);
        }
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    /// <summary>Follows the animal and attacks it once a second until it dies.</summary>
    protected void Hunt(string name)
    {
        var animal = Animal(name);
        for (int i = 0; i < 40 && !animal.isDead; i++)
        {
            WalkTo(animal.transform);
            Tap("AttackButton");
            Wait(1);
        }
        Assert.True(animal.isDead, name + " should be dead");
    }
}
