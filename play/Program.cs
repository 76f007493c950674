// The start: does the engine's part for the game's scripts. It builds the scenes, runs the frames
// and takes one typed command a line until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from standard input: Main loads the first scene, then feeds each line to
/// Command, which reaches the interface only through Tap and the Shown walk, the same order that
/// Look prints.
/// </summary>
public static class Host
{
    /// <summary>
    /// The loop ends on end of input, on a typed quit, or when Engine.QuitRequested turns true
    /// after a command; the flag is tested before reading, so a quit pressed in the game ends the
    /// run without waiting for another line.
    /// </summary>
    public static int Main()
    {
        // Scenes are registered first so that LoadScene can find "MainMenu" by name, and one Frame
        // runs before the first prompt.
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Console.WriteLine("MainMenu. Commands: tap BUTTON [N], hold H V SECONDS, wait SECONDS, look, quit");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            string answer;
            try { answer = Command(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { answer = "Can't read that: " + line; }
            // Empty answers print nothing; the rest end with exactly one newline, since Look's
            // text already ends in one.
            if (answer != "") Console.Write(answer.EndsWith("\n") ? answer : answer + "\n");
        }
        // PlayerPrefs is saved once, after the loop, whichever way the loop ended.
        PlayerPrefs.Save();
        return 0;
    }

    public static string Command(string line)
    {
        // Splits at most once: the first word picks the command and rest keeps its spaces, so
        // "hold 0.5 1 2" gives "hold" and "0.5 1 2".
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
                // The button name can't hold a space; "tap NextButton 2" presses the second shown
                // NextButton, and with no count the first.
                var parts = rest.Split(' ', 2);
                return Tap(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
            case "hold":
                // Invariant culture makes "0.5" parse the same under any system locale; the
                // numbers are horizontal, vertical and seconds.
                var n = rest.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                // Goes by name, so the stick counts only if an active object called JoyStick is in
                // the shown interface.
                if (!Shown().Any(w => w.widget.name == "JoyStick")) return "The stick is not shown";
                Input.SetAxis("Horizontal", n[0]);
                Input.SetAxis("Vertical", n[1]);
                Engine.RunSeconds(n[2]);
                // Both axes go back to zero after the time runs, so the stick does not stay pushed
                // into later commands.
                Input.SetAxis("Horizontal", 0);
                Input.SetAxis("Vertical", 0);
                return "";
            case "wait":
                Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "look":
                return Look();
            default:
                return "Unknown command: " + words[0];
        }
    }

    /// <summary>Presses the Nth shown button of that name, in the order look lists them, as a
    /// player would: its OnClick runs, then the frame. A dialog's backdrop drawn after the button
    /// (a later piece is drawn over an earlier one, a panel under its children) takes the press.</summary>
    public static string Tap(string name, int nth = 1)
    {
        var shown = Shown().Select(w => w.widget).ToList();
        // Skip(nth - 1) makes nth 1 the first match; objects with the name but no Button are not
        // counted.
        var button = shown.Where(t => t.name == name).Select(t => t.GetComponent<Button>())
            .Where(b => b != null).Skip(nth - 1).FirstOrDefault();
        if (button == null) return name + " is not shown";
        // Only pieces after the button in Shown order count, so a button inside a dialog is not
        // covered by its own backdrop, which comes before it: with PausePanel shown, the HUD's
        // PauseButton is covered but ResumeButton under the panel is not.
        if (shown.Skip(shown.IndexOf(button.transform) + 1).Any(t => t.GetComponent<Backdrop>() != null)) return name + " is covered";
        if (!button.interactable) return name + " can't be pressed now";
        // A listener that throws is handed to Engine.Report and the frame still runs, so the run
        // goes on.
        try { button.onClick.Invoke(); }
        catch (Exception e) { Engine.Report(e); }
        Engine.Frame();
        return "";
    }

    /// <summary>Every shown piece of the interface, depth first, with its depth.</summary>
    static IEnumerable<(Transform widget, int depth)> Shown()
    {
        // Roots are pushed reversed so they pop in the order FindObjectsOfType gave them; only
        // parentless objects with a RectTransform start a walk.
        var open = new Stack<(Transform, int)>(Object.FindObjectsOfType<RectTransform>().Where(t => t.parent == null).Reverse().Select(t => ((Transform)t, 0)));
        while (open.Count > 0)
        {
            var (t, depth) = open.Pop();
            // An inactive piece is skipped before its children are pushed, so a hidden panel hides
            // its whole subtree.
            if (!t.gameObject.activeInHierarchy) continue;
            yield return (t, depth);
            // Children go on in reverse so child 0 pops, and is listed, first; Tap reads this
            // order as drawing order.
            for (int i = t.childCount - 1; i >= 0; i--) open.Push((t.GetChild(i), depth + 1));
        }
    }

    /// <summary>
    /// Builds a text snapshot: scene and clock, graphics settings, active sky objects, colliders
    /// near the player, then the interface tree.
    /// </summary>
    public static string Look()
    {
        var s = new StringBuilder();
        s.AppendLine($"Scene: {SceneManager.GetActiveScene().name}, {Time.time:F1} s");
        var ground = Object.FindObjectOfType<Terrain>();
        // A missing water, camera or terrain prints as an empty value through the
        // null-conditionals instead of failing.
        s.AppendLine($"Graphics: quality {QualitySettings.GetQualityLevel()}, water {Object.FindObjectOfType<WaterBase>()?.waterQuality}, " +
            $"far clip {Camera.main?.farClipPlane}, detail {ground?.detailObjectDistance} at density {ground?.detailObjectDensity}");
        if (Object.FindObjectOfType<WeatherHandler>() is WeatherHandler sky)
            s.AppendLine("Sky: " + string.Join(", ", sky.DayObjects.Concat(sky.NightObjects).Where(o => o.activeSelf).Select(o => o.name)));
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            s.AppendLine($"Cheetah at {p}, skin {Object.FindObjectOfType<SkinManager>()?.CheetahSkin.mainTexture?.name}");
            // Colliders in the player's own hierarchy, such as the claw, are left out by comparing
            // roots.
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.transform.root != player.transform.root))
            {
                var parentCollider = c.transform.parent?.GetComponent<Collider>();
                float d = Vector3.Distance(c.transform.position, p);
                // Within 15 units, not terrain, not under a parent with its own collider, and only
                // an object's first collider: an animal with a trigger box and a solid box is
                // listed once, and its Bite and Target children are skipped.
                if (d < 15 && c.tag != "Terrain" && parentCollider == null && c.GetComponents<Component>().First(x => x is Collider) == c)
                    s.AppendLine($"  {c.name} ({c.tag}) at {c.transform.position}, {d:F1} away" +
                        (c.GetComponent<AnimalsAI>() is AnimalsAI animal && animal.LockOn.activeSelf ? ", locked on" : ""));
            }
        }
        foreach (var (t, depth) in Shown()) Widget(s, t, depth);
        return s.ToString();
    }

    /// <summary>
    /// One line per piece, indented two spaces per depth, with only the non-default facts appended.
    /// </summary>
    static void Widget(StringBuilder s, Transform t, int depth)
    {
        s.Append(new string(' ', 2 * depth)).Append(t.name);
        // Adding 0.0 turns a rounded -0 into 0, so a position of (-0.3, 2) prints as (0, 2).
        if (t.localPosition != Vector3.zero) s.Append($" at ({Math.Round(t.localPosition.x) + 0.0}, {Math.Round(t.localPosition.y) + 0.0})");
        if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) s.Append($": \"{tmp.text}\"");
        if (t.GetComponent<Text>() is Text text) s.Append($": \"{text.text}\"");
        if (t.GetComponent<Slider>() is Slider slider) s.Append($": {slider.value:F0}/{slider.maxValue:F0}");
        if (t.GetComponent<Image>() is Image image && image.enabled)
        {
            if (image.fillAmount < 1) s.Append($" fill {image.fillAmount:F2}");
            if (image.color.a < 1) s.Append($" alpha {image.color.a:F2}");
            if (image.sprite != null) s.Append($" [{image.sprite.name}]");
        }
        if (t.GetComponent<Button>() is Button button && !button.interactable) s.Append(" (disabled)");
        // Rounding before the modulo keeps near-full turns quiet: z of 359.6 rounds to 360, and
        // 360 % 360 is 0, so nothing is printed.
        if (Math.Round(t.rotation.eulerAngles.z) % 360 != 0) s.Append($" turned {t.rotation.eulerAngles.z:F0}");
        // GetBool("Show") is read only on objects that have an Animator.
        if (t.GetComponent<Animator>() is Animator anim && anim.GetBool("Show")) s.Append(" (Show)");
        s.AppendLine();
    }
}
