/*
 * Turns text commands into Host calls on one running game. The constructor must reset Host with
 * the seed before registering the scenes and loading scene 0. Do handles wait, drag, press, key,
 * pause, resume and push, then returns State. State reads the handlers through their static
 * Instance fields and the Scenes fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// One play session: starts scene 0, turns each command into frames, touches, button presses or
/// app events, and tells what the screen shows.
/// </summary>
public class Session
{
    public readonly Scenes Scenes = new Scenes();

    public Session(int seed)
    {
        Host.Reset(seed);
        Scenes.Register();
        Host.LoadScene(0);
    }

    /// <summary>Runs one command; returns the state line, or the error for a command it can't run.</summary>
    public string Do(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm. A line of spaces becomes "" and
        // falls to the default error.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length == 0 ? "" : w[0])
        {
            // Parsing uses the invariant culture, so "0.5" works in any locale. A number that
            // fails to parse falls to the default error.
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Frames(seconds);
                break;
            case "drag" when w.Length == 3:
                string error = Drag(w[1], w[2]);
                if (error != null)
                    return error;
                break;
            case "press" when w.Length == 2:
                if (!Scenes.Buttons.TryGetValue(w[1], out var buttons))
                    return "error: no button " + w[1];
                // If no entry is visible, FirstOrDefault returns a default tuple whose Button is
                // null.
                var shown = buttons.FirstOrDefault(b => b.Button.activeInHierarchy);
                if (shown.Button == null)
                    return "error: " + w[1] + " is not on the screen";
                shown.Press();
                Host.Frame();
                break;
            case "key" when w.Length == 2 && w[1] == "Space":
                Host.PressKey(KeyCode.Space);
                Host.Frame();
                break;
            case "pause":
            case "resume":
                // These two cases check no word count, so any extra words after pause or resume
                // are ignored.
                Host.SetPaused(w[0] == "pause");
                break;
            case "push" when w.Length == 3:
                Firebase.Messaging.FirebaseMessaging.Deliver(new Dictionary<string, string> { { w[1], w[2] } });
                break;
            default:
                return "error: unknown command '" + line + "'";
        }
        return State();
    }

    public void Frames(float seconds)
    {
        // Math.Round rounds halves to even, so a seconds-to-step ratio of 2.5 runs two frames and
        // 3.5 runs four.
        for (int i = 0; i < Math.Round(seconds / Host.Step); i++)
            Host.Frame();
    }

    /// <summary>"Tray" is the newest tray; any other name, an active object of the scene.</summary>
    public GameObject Find(string name)
    {
        if (name == "Tray" && CookingHandler.Instance != null)
            return CookingHandler.Instance.Trays.Select(t => t.gameObject).LastOrDefault();
        return GameObject.Find(name);
    }

    /// <summary>Presses on FROM, moves the finger to TO over a second of frames, and releases it there.</summary>
    string Drag(string from, string to)
    {
        GameObject source = Find(from), target = Find(to);
        if (source == null || target == null)
            return "error: no " + (source == null ? from : to) + " in the scene";
        Vector3 start = Camera.main.WorldToScreenPoint(source.transform.position);
        // The press point must lie inside Camera.Width by Camera.Height; otherwise nothing is
        // pressed.
        if (start.x < 0 || start.y < 0 || start.x > Camera.Width || start.y > Camera.Height)
            return "error: " + from + " is not on the screen";
        Host.Pointer(start);
        Host.PressPointer();
        Host.Frame();
        int frames = (int)Math.Round(1f / Host.Step);
        for (int i = 1; i <= frames; i++)
        {
            // The target's screen point is recomputed on every step, so the finger follows a
            // moving camera or target. At i = frames it lands exactly on the target.
            Vector3 end = Camera.main.WorldToScreenPoint(target.transform.position);
            Host.Pointer(start + (end - start) * ((float)i / frames));
            Host.Frame();
        }
        Host.ReleasePointer();
        Host.Frame();
        return null;
    }

    public string State()
    {
        // The loading line is printed while the loading bar exists or while no CookingHandler
        // exists yet.
        if (CookingHandler.Instance == null || Scenes.LoadingBar != null)
            return FormattableString.Invariant($"loading {Scenes.LoadingBar.value:0.0} {Scenes.LoadingText.text} | fader {Scenes.Fader.color.a:0.00}");
        CookingHandler c = CookingHandler.Instance;
        UIHandler ui = UIHandler.Instance;
        var open = new[] { ui.Menu_MainMenu, ui.Menu_CoinShop, ui.Menu_TraysFinished, ui.Menu_SpecialOffer, ui.Menu_RecipeShop, ui.Menu_GrillShop, Scenes.AchievementsPanel }
            .Concat(Scenes.TutorialPages).Where(m => m.activeSelf).Select(m => m.name.Replace("Menu_", ""));
        var trays = c.Trays.Where(t => t != null && t.WantedRecipe != null && t.WantedRecipe.Ingredients != null)
            .Select(t => t.WantedRecipe.RecipeName + ">" + (t.WantedRecipe.GetFirstNeededIngredient()?.Ingredient.ToString() ?? "done"));
        // Burned outranks ready, ready outranks baking, and raw is the fallback. Spots are
        // numbered from 1.
        var spots = DragHandler.Instance.DraggableIngredients.Select((d, i) => (i + 1) + ":" + (d == null ? "empty"
            : d.Ingredient + " " + (d.Burned ? "burned" : d.IngredientReady ? "ready" : d.Baking ? "baking" : "raw")));
        var customers = c.Customers.Where(k => k.gameObject.activeSelf).Select(k => k.name + " " + k.transform.position);
        return FormattableString.Invariant($"coins {c.Coins} | grill {c.Grilllevel} | menus {string.Join(",", open)} | camera {Camera.main.transform.position.x:0.0},{Camera.main.transform.position.y:0.0} | trays {string.Join(", ", trays)} | grill spots {string.Join(" ", spots)} | customers {string.Join(", ", customers)}");
    }
}
