/*
 * Drives the game from typed commands. Start gives Engine a builder for each build index: 0 for
 * the menu, 1 to 10 for the levels and 11 for the tutorial. It then loads scene 0 and runs one
 * frame. Do splits a line into a command and its argument and turns it into a click, the race
 * pedal, a key press, simulated time or the quit flag. It returns text only on failure or for
 * show.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: registers the scenes, loads the first one and turns typed commands into
/// the player's taps and keys.
/// </summary>
public static class Host
{
    public const int Tutorial = 11;

    public static void Start()
    {
        Engine.AddScene(0, "MainMenu", MenuScene.Build);
        for (int i = 1; i <= 10; i++)
        {
            // All lambdas in a for loop share one loop variable, so each builder needs its own
            // copy. Without it, all ten builders would see 11.
            int level = i;
            Engine.AddScene(i, "Level " + i, () => RaceScene.Build(level));
        }
        Engine.AddScene(Tutorial, "Scene_0_Training", () => RaceScene.Build(0));
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>Carries out one typed command and returns what it has to say.</summary>
    public static string Do(string line)
    {
        // The line splits into at most two parts: the command and everything after it, which is
        // trimmed next. A blank line yields no words and falls to the empty case.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return "";
            case "click":
                return Engine.Click(arg) ? "" : "no button " + arg + " to click";
            case "hold":
            case "release":
                // The pedal is looked up by the name Accelerate among active objects only, so it
                // is missing outside a race or while its panel is hidden.
                var pedal = Engine.All().FirstOrDefault(go => go.name == "Accelerate" && go.activeInHierarchy);
                if (pedal == null) return "no pedal here";
                var ui = pedal.GetComponentInParent<UIController>();
                if (words[0] == "hold") ui.Btn_Accelerate_Down(pedal);
                else ui.Btn_Accelerate_Up(pedal);
                return "";
            case "key":
                // The name must match a KeyCode member as written, since this parse is
                // case-sensitive.
                if (!Enum.TryParse(arg, out KeyCode key)) return "no key " + arg;
                Engine.Press(key);
                Engine.Frame();
                return "";
            case "wait":
                // Invariant culture makes "0.5" mean half a second whatever the machine's locale.
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) return "wait needs seconds";
                Engine.Run(seconds);
                return "";
            case "show":
                return Show();
            case "quit":
                // Program's read loop checks this flag and stops.
                Engine.quit = true;
                return "";
            default:
                return "commands: click NAME, hold, release, key NAME, wait SECONDS, show, quit";
        }
    }

    /// <summary>The active scene, what the player reads on screen, the buttons and the prefs.</summary>
    public static string Show()
    {
        var scene = SceneManager.GetActiveScene();
        var text = new StringBuilder("scene " + scene.buildIndex + " " + scene.name + "\n");
        var active = Engine.All().Where(go => go.activeInHierarchy).ToList();
        foreach (var go in active)
        {
            var caption = go.GetComponent<Text>();
            if (caption != null && caption.enabled && caption.text != "") text.Append("  " + caption.text + "\n");
            var image = go.GetComponent<Image>();
            // A partial fill shows as a percent: fillAmount 0.25 prints as [name 25%].
            if (image != null && image.enabled && image.sprite != null)
                text.Append("  [" + image.sprite.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0%") : "") + "]\n");
        }
        var buttons = active.Where(go => go.GetComponent<Button>() is Button b && b.enabled && b.interactable).Select(go => go.name);
        text.Append("buttons: " + string.Join(", ", buttons) + "\n");
        // Prefs are sorted by key so the output order is stable.
        text.Append("prefs: " + string.Join(", ", Engine.Prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
        return text.ToString();
    }
}
