// The start: does the engine's part for the game's scripts. It builds the scenes, runs the frames
// and takes one typed command a line until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static int Main()
    {
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Console.WriteLine("MainMenu. Commands: tap Object.Method [argument], hold H V SECONDS, jump, wait SECONDS, look, quit");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            string answer;
            try { answer = Command(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { answer = "Can't read that: " + line; }
            if (answer != "") Console.Write(answer.EndsWith("\n") ? answer : answer + "\n");
        }
        PlayerPrefs.Save();
        return 0;
    }

    public static string Command(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
                var parts = rest.Split(' ', 2);
                return Tap(parts[0], parts.Length > 1 ? parts[1] : null);
            case "hold":
                var n = rest.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Input.SetAxis("Horizontal", n[0]);
                Input.SetAxis("Vertical", n[1]);
                Engine.RunSeconds(n[2]);
                Input.SetAxis("Horizontal", 0);
                Input.SetAxis("Vertical", 0);
                return "";
            case "jump":
                Input.PressButton("Jump");
                Engine.Frame();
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

    /// <summary>What a button's OnClick does: calls the method on a component of the active object
    /// of that name, or of its parents, and runs the frame.</summary>
    public static string Tap(string target, string argument)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "Write tap Object.Method";
        string objectName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var candidates = Object.FindObjectsOfType<Transform>().Where(t => t.name == objectName).ToArray();
        if (candidates.Length == 0) return "No active object named " + objectName;
        foreach (var start in candidates)
            for (var t = start; t != null; t = t.parent)
                foreach (var component in t.GetComponents<Component>())
                {
                    var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
                    if (method == null) continue;
                    object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    try { method.Invoke(component, args); }
                    catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
                    Engine.Frame();
                    return "";
                }
        return objectName + " has no method " + methodName;
    }

    public static string Look()
    {
        var s = new StringBuilder();
        s.AppendLine($"Scene: {SceneManager.GetActiveScene().name}, {Time.time:F1} s");
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            s.AppendLine($"Cheetah at {p}");
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.transform.root != player.transform.root))
            {
                var parentCollider = c.transform.parent?.GetComponent<Collider>();
                float d = Vector3.Distance(c.transform.position, p);
                if (d < 15 && c.tag != "Terrain" && parentCollider == null && c.GetComponents<Component>().First(x => x is Collider) == c)
                    s.AppendLine($"  {c.name} ({c.tag}) at {c.transform.position}, {d:F1} away");
            }
        }
        foreach (var canvas in Object.FindObjectsOfType<RectTransform>().Where(t => t.parent == null)) Widget(s, canvas, 0);
        return s.ToString();
    }

    static void Widget(StringBuilder s, Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        s.Append(new string(' ', 2 * depth)).Append(t.name);
        if (t.localPosition != Vector3.zero) s.Append($" at ({Math.Round(t.localPosition.x) + 0.0}, {Math.Round(t.localPosition.y) + 0.0})");
        if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) s.Append($": \"{tmp.text}\"");
        if (t.GetComponent<Text>() is Text text) s.Append($": \"{text.text}\"");
        if (t.GetComponent<Slider>() is Slider slider) s.Append($": {slider.value:F0}/{slider.maxValue:F0}");
        if (t.GetComponent<Image>() is Image image && image.enabled)
        {
            if (image.fillAmount < 1) s.Append($" fill {image.fillAmount:F2}");
            if (image.sprite != null) s.Append($" [{image.sprite.name}]");
        }
        if (t.GetComponent<Button>() is Button button && !button.interactable) s.Append(" (disabled)");
        s.AppendLine();
        for (int i = 0; i < t.childCount; i++) Widget(s, t.GetChild(i), depth + 1);
    }
}
