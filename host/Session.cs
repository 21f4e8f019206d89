/*
 * Drives the game from typed text lines and reports what changed on screen. The constructor resets
 * Engine and Contacts, defines the project's tags, registers both scene builders, seeds Random and
 * loads MainMenu. Each run call turns one line into input: an On<Action> message, a click, a mouse
 * position, a key press, typed text or a rebinding control. It then steps the engine and appends
 * the lines from changes(). changes() compares the visible TMP texts and input fields against the
 * shown and shownFields maps. The sceneLoaded hook and screen() empty those maps, so the next
 * report lists everything as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// One run of the game as Unity would play it: registers both scenes, loads MainMenu, and carries
/// out typed lines, answering each with what changed on screen.
/// </summary>
public class Session
{
    /// <summary>
    /// Added to Engine.tags by the constructor, because FindGameObjectsWithTag throws for any tag
    /// that is not defined there.
    /// </summary>
    public static readonly string[] projectTags =
    {
        "SoundSettingsHolder", "MainMenuManager", "MusicManager", "SFXManager", "Enemy", "Asteroid", "Bullet", "EnemyBullet",
        "Wall", "Coin", "LandMine", "EnemyLandMine", "EnemyLaser"
    };

    public const string help =
        "lines: <Action> [value] sends On<Action> as PlayerInput does | click <object> | mouse <x> <y> | key <KeyCode> | " +
        "type <field> <text> | bind <control path> | wait <seconds> | show <object> (place, speed, sound) | end";

    /// <summary>
    /// Last rendered string per text component, keyed by reference: Object.Equals treats any two
    /// destroyed objects as equal, so the default comparer could mix up texts that have been
    /// destroyed.
    /// </summary>
    readonly Dictionary<TMP_Text, string> shown = new Dictionary<TMP_Text, string>(ReferenceEqualityComparer.Instance);
    readonly Dictionary<TMP_InputField, string> shownFields = new Dictionary<TMP_InputField, string>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Names that the sceneLoaded hook collects; changes() turns each into a "== scene ==" line and
    /// then empties the list.
    /// </summary>
    readonly List<string> loaded = new List<string>();
    /// <summary>
    /// Achievements already reported, so each one appears only once even though
    /// SteamClient.achievements keeps it set.
    /// </summary>
    readonly HashSet<string> unlocked = new HashSet<string>();

    public bool ended { get; private set; }

    public Session(bool steamBuild, int seed)
    {
        // Resetting first means a second Session starts with no objects or contacts left from an
        // earlier one.
        Engine.reset();
        Contacts.reset();
        Engine.tags.UnionWith(projectTags);
        Engine.registerScene("MainMenu", () => MainMenuScene.build(steamBuild));
        Engine.registerScene("SampleScene", SampleScene.build);
        Engine.physicsStep = Contacts.step;
        // Emptying both maps on every scene load makes the next changes() list every text of the
        // new scene instead of only the differences from the old one.
        Engine.sceneLoaded = name =>
        {
            loaded.Add(name);
            shown.Clear();
            shownFields.Clear();
        };
        // Seeded before MainMenu loads, so anything the scene's build or first step draws from
        // Random repeats for the same seed.
        UnityEngine.Random.InitState(seed);
        Engine.loadScene("MainMenu");
        Engine.step();
        // The returned lines are dropped here; the call only fills shown and shownFields, so the
        // first run reports differences from the opening menu.
        changes();
    }

    /// <summary>
    /// Carries out one line and returns what it printed.
    /// </summary>
    public List<string> run(string line)
    {
        var output = new List<string>();
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return output;
        // rest keeps everything after the command word with its inner spacing, e.g. "type Name  A
        // B" gives rest "Name  A B".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        // Commands are matched case-insensitively; any other first word is taken as an action name
        // and handled by the default case.
        switch (words[0].ToLowerInvariant())
        {
            case "end":
                ended = true;
                return output;
            case "help":
                output.Add(help);
                return output;
            case "wait":
                // Invariant culture, so "0.5" is read as one half whatever the machine's locale
                // is.
                Engine.run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                click(rest, output);
                Engine.step();
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Engine.step();
                break;
            case "key":
                // Case is ignored, so "key escape" gives KeyCode.Escape; a name that is not a
                // KeyCode makes Enum.Parse throw.
                Input.press(Enum.Parse<KeyCode>(rest, true));
                Engine.step();
                break;
            case "type":
                // find gives null when no active object has that name, and ?. carries the null
                // through to the check below.
                TMP_InputField field = find(words[1])?.GetComponent<TMP_InputField>();
                if (field == null) output.Add("no input field " + words[1]);
                else field.text = rest.Substring(words[1].Length).Trim();
                Engine.step();
                break;
            case "bind":
                // Only a rebinding that has started and is waiting can take a control path;
                // otherwise nothing is bound.
                var pending = InputActionRebindingExtensions.RebindingOperation.pending;
                if (pending == null) output.Add("nothing is waiting for a control");
                else pending.receive(rest);
                Engine.step();
                break;
            case "show":
                GameObject shownObject = find(rest);
                // show, like end and help, returns before stepping, so it never advances the game
                // or reports changes.
                output.Add(shownObject == null ? "no active object " + rest : describe(shownObject));
                return output;
            default:
                // E.g. "Move -1" sends OnMove with InputValue(-1), and "Pause" sends OnPause with
                // null.
                send(words[0], words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : (float?)null, output);
                Engine.step();
                break;
        }
        output.AddRange(changes());
        // Checked after changes() so the last screen is still reported before the session ends.
        if (Application.quitRequested)
        {
            output.Add("application quit");
            ended = true;
        }
        return output;
    }

    /// <summary>
    /// The texts on screen now, whether or not they changed.
    /// </summary>
    public List<string> screen()
    {
        // With both maps empty, changes() lists every visible text as new; any pending scene lines
        // and new achievements are reported as well.
        shown.Clear();
        shownFields.Clear();
        return changes();
    }

    /// <summary>
    /// PlayerInput sends On&lt;Action&gt; to its own object, with the value for a value action.
    /// </summary>
    static PlayerInput input() =>
        Engine.sceneObjects.Select(o => o.GetComponent<PlayerInput>()).FirstOrDefault(p => p != null && p.gameObject.activeInHierarchy);

    static void send(string action, float? value, List<string> output)
    {
        PlayerInput input = Session.input();
        string message = "On" + action;
        // The action counts as present only if some behaviour on the PlayerInput's object has an
        // On<Action> method that Engine.find resolves; this avoids sending a message nobody
        // receives.
        if (input == null || !input.gameObject.GetComponents(typeof(MonoBehaviour)).Any(b => Engine.find(b.GetType(), message) != null))
        {
            output.Add("no action " + action + " here");
            return;
        }
        input.gameObject.SendMessage(message, value == null ? null : new InputValue(value.Value));
    }

    /// <summary>
    /// A mouse click is also the MouseClick action; then the button under it is pressed, or the
    /// object gets OnMouseDown.
    /// </summary>
    static void click(string name, List<string> output)
    {
        // A Button wins over a collider among active objects of that name, so a button's label
        // child, which has neither, is never the target.
        List<GameObject> candidates = Engine.sceneObjects.Where(o => o.name == name && o.activeInHierarchy).ToList();
        GameObject target = candidates.FirstOrDefault(o => o.GetComponent<UnityEngine.UI.Button>() != null)
            ?? candidates.FirstOrDefault(o => o.GetComponent<Collider>() != null);
        if (target == null)
        {
            output.Add("nothing to click named " + name);
            return;
        }
        // OnMouseClick reaches the PlayerInput object before the target is handled, even when the
        // button then turns out not to be interactable.
        input()?.gameObject.SendMessage("OnMouseClick");
        var button = target.GetComponent<UnityEngine.UI.Button>();
        if (button == null) target.SendMessage("OnMouseDown");
        else if (!button.interactable) output.Add(name + " is not interactable");
        else button.onClick.Invoke();
    }

    static GameObject find(string name) => Engine.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static string describe(GameObject go)
    {
        Vector3 p = go.transform.position;
        // Position is printed with two decimals and the z rotation in whole degrees.
        string text = $"{go.name}: position ({p.x:F2}, {p.y:F2}) rotation {go.transform.eulerAngles.z:F0}";
        var body = go.GetComponent<Rigidbody>();
        if (body != null) text += $" velocity ({body.velocity.x:F2}, {body.velocity.y:F2})";
        var audio = go.GetComponent<AudioSource>();
        if (audio != null) text += $" sound {audio.clip?.name ?? "none"} {(audio.isPlaying ? "playing" : "idle")} at volume {audio.volume:F3}";
        return text;
    }

    static string colour(Color c)
    {
        // White prints nothing, so plain texts carry no colour tag.
        if (same(c, Ui.unselected)) return "";
        if (same(c, Ui.selected)) return "  {selected}";
        if (same(c, Color.grey)) return "  {grey}";
        // Other colours are shown as hex after truncation, e.g. (1, 0.5, 0) gives 255, 127, 0 and
        // prints {#FF7F00}.
        return $"  {{#{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}}}";
    }

    /// <summary>
    /// Each channel may differ by less than 0.01; alpha is not compared.
    /// </summary>
    static bool same(Color a, Color b) => Math.Abs(a.r - b.r) < 0.01f && Math.Abs(a.g - b.g) < 0.01f && Math.Abs(a.b - b.b) < 0.01f;

    /// <summary>
    /// A line for each scene loaded, each Steam achievement newly set (Steam shows it as it unlocks),
    /// each visible text that is new or changed, and the ones gone.
    /// </summary>
    List<string> changes()
    {
        // Scene lines come first, then achievements, then texts in sceneObjects order, and a
        // single "hidden" line at the end.
        var lines = loaded.Select(name => "== scene " + name + " ==").ToList();
        loaded.Clear();
        foreach (string name in SteamClient.achievements.Where(a => a.Value).Select(a => a.Key))
        {
            if (unlocked.Add(name)) lines.Add("achievement unlocked: " + name);
        }
        var visible = new HashSet<object>(ReferenceEqualityComparer.Instance);
        // ToList takes a snapshot, so the object list is fixed for this pass.
        foreach (GameObject o in Engine.sceneObjects.Where(o => o.activeInHierarchy).ToList())
        {
            TMP_Text t = o.GetComponent<TMP_Text>();
            // A disabled or empty text is left out of visible, so a text that was shown and is now
            // blank is listed as hidden.
            if (t != null && t.enabled && t.text != "")
            {
                string rendered = t.text + colour(t.color);
                visible.Add(t);
                if (!shown.TryGetValue(t, out string old) || old != rendered) lines.Add(o.name + ": " + rendered);
                shown[t] = rendered;
            }
            TMP_InputField f = o.GetComponent<TMP_InputField>();
            if (f != null)
            {
                // Brackets mark an input field, so an empty one still prints as "[]".
                string rendered = "[" + f.text + "]";
                visible.Add(f);
                if (!shownFields.TryGetValue(f, out string old) || old != rendered) lines.Add(o.name + ": " + rendered);
                shownFields[f] = rendered;
            }
        }
        // Texts recorded earlier and not seen in this pass have been hidden, deactivated or
        // destroyed.
        var gone = shown.Keys.Where(t => !visible.Contains(t)).ToList();
        var goneFields = shownFields.Keys.Where(f => !visible.Contains(f)).ToList();
        if (gone.Count + goneFields.Count > 0)
        {
            lines.Add("hidden: " + string.Join(", ", gone.Select(t => t.name).Concat(goneFields.Select(f => f.name))));
        }
        // Removed only after the hidden line is built, so the names above can still be read from
        // the keys.
        foreach (TMP_Text t in gone) shown.Remove(t);
        foreach (TMP_InputField f in goneFields) shownFields.Remove(f);
        return lines;
    }
}
