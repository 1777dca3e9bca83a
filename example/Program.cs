// The start: it does the engine's part and no more. It builds each scene's objects in code (as
// Unity would from the scene), runs frames, and takes the user's input as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands. Main calls Start, which registers the scenes, loads
/// MainMenu and runs its first frame, then passes each input line to Run until input ends or Run
/// returns false. Scene builders fill the shared Controls table through Wire. A tap looks its
/// control up there, checks that the button is on screen, runs the action and steps a frame. Show
/// prints the active scene as an indented tree. Argument and parse errors are printed, other
/// exceptions are logged, and the loop goes on either way.
/// </summary>
public static class Game
{
    /// <summary>
    /// What the active scene wires to each control name: the button that a tap with that argument
    /// presses (null when it names none), and what the tap does. The scene's builder fills it.
    /// </summary>
    public static readonly Dictionary<string, (Func<string, GameObject> button, Action<string> act)> Controls =
        new Dictionary<string, (Func<string, GameObject> button, Action<string> act)>();

    /// <summary>
    /// This form wraps the button in a lambda that ignores the argument, so every argument gives
    /// the same button; a later Wire with the same name replaces the entry.
    /// </summary>
    public static void Wire(string name, GameObject button, Action<string> act) { Controls[name] = (arg => button, act); }

    public static void Wire(string name, Func<string, GameObject> button, Action<string> act) { Controls[name] = (button, act); }

    /// <summary>The button at index in a scene's list, or null when the index names none.</summary>
    public static GameObject Nth(IList<GameObject> buttons, int index)
    {
        // With 12 icons, "tap game 12" gives index 11, the last one; "game 0" or "game 13" gives
        // null, which Run reports as not on screen.
        return index >= 0 && index < buttons.Count ? buttons[index] : null;
    }

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Registers every scene, loads MainMenu and runs its first frame.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Step();
    }


    /// <summary>One frame; when it loads a scene, the new scene's first frame too, so it has started.</summary>
    static void Step()
    {
        // A second frame runs only when the first returns true, so a scene loaded during the frame
        // has had its first frame before the next command.
        if (Host.Frame()) Host.Frame();
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so "  tap   game  3 " gives tap, game, 3, and a blank line
        // does nothing but keep the loop going.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "tap":
                    if (words.Length < 2) throw new ArgumentException("tap needs a control");
                    if (!Controls.TryGetValue(words[1], out var control))
                        throw new ArgumentException("no control '" + words[1] + "' in " + SceneManager.GetActiveScene().name + "; try: " + string.Join(" ", Controls.Keys));
                    // Everything after the control name joins back into one argument; with none,
                    // arg is null.
                    string arg = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
                    // Unity offers only the buttons that the screen shows.
                    GameObject button = control.button(arg);
                    // activeInHierarchy is used, so a button under an inactive parent, such as Yes
                    // in the hidden rate dialog, cannot be tapped.
                    if (button == null || !button.activeInHierarchy) throw new ArgumentException("no " + string.Join(" ", words.Skip(1)) + " on screen");
                    control.act(arg);
                    Step();
                    break;
                case "touch":
                case "move":
                case "release":
                    TouchPhase phase = words[0] == "touch" ? TouchPhase.Began : words[0] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                    // The optional third number is the finger id, 0 when absent: "touch 100 200"
                    // queues finger 0 at (100, 200) with phase Began.
                    Host.QueueTouch(new Vector2(Number(words, 1), Number(words, 2)), words.Length > 3 ? (int)Number(words, 3) : 0, phase);
                    Step();
                    break;
                case "tilt":
                    // No frame is stepped here, so the tilt is first read on the frame of a later
                    // command.
                    Input.acceleration = new Vector3(Number(words, 1), Number(words, 2), 0);
                    break;
                case "wait":
                    Host.Wait(Number(words, 1));
                    break;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                case "controls":
                    Host.Write(SceneManager.GetActiveScene().name + ": " + string.Join(" ", Controls.Keys));
                    break;
                default:
                    throw new ArgumentException("unknown command '" + words[0] + "'; commands: tap touch move release tilt wait show controls quit");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            Host.Write("! " + e.Message);
        }
        catch (Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
        return true;
    }

    static float Number(string[] words, int index)
    {
        // index counts the command word, so "tilt 1" fails, saying tilt needs 2 numbers.
        if (words.Length <= index) throw new ArgumentException(words[0] + " needs " + index + " number(s)");
        // The invariant culture makes "0.5" parse the same on any locale.
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    /// <summary>A control's number argument.</summary>
    public static int Arg(string arg)
    {
        // TryParse fails on null, so a numeric control tapped with no argument gets this message.
        if (!int.TryParse(arg, out int n)) throw new ArgumentException("this control needs a number");
        return n;
    }

    /// <summary>The screen as text: each active object, indented, with what it shows.</summary>
    static void Show(string path)
    {
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        if (path != null)
        {
            // Splitting into at most 2 parts makes the first segment the root's name and the rest
            // a path for Transform.Find; "Canvas/DifficultyScreen/Easy" finds the Easy button.
            string[] parts = path.Split('/', 2);
            GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
            Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            // An object that is found but inactive prints nothing, since the recursive Show skips
            // it.
            if (found == null) throw new ArgumentException("nothing at " + path);
            roots = new[] { found.gameObject };
        }
        foreach (GameObject root in roots) Show(root.transform, 0);
    }

    static void Show(Transform t, int depth)
    {
        // Children are reached only through their parent, so an inactive object hides its whole
        // branch.
        if (!t.gameObject.activeSelf) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text != null) line.Append(" \"").Append(text.text).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) line.Append(" sprite=").Append(image.sprite.name);
        if (image != null && image.fillAmount < 1) line.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        RawImage raw = t.GetComponent<RawImage>();
        if (raw != null && raw.texture != null) line.Append(" texture=").Append(raw.texture.name);
        if (raw != null && !raw.enabled) line.Append(" hidden");
        Graphic graphic = t.GetComponent<Graphic>();
        // The 0.995 bound keeps an alpha that would round to 1 under "0.##" from being printed.
        if (graphic != null && graphic.color.a < 0.995f) line.Append(" alpha=").Append(graphic.color.a.ToString("0.##", CultureInfo.InvariantCulture));
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.state != null) line.Append(" state=").Append(animator.state);
        ParticleSystem particles = t.GetComponent<ParticleSystem>();
        if (particles != null && particles.isPlaying) line.Append(" particles playing");
        LineRenderer lineRenderer = t.GetComponent<LineRenderer>();
        if (lineRenderer != null)
            line.Append(" line").Append(lineRenderer.loop ? " (closed)" : "").Append(':').Append(string.Concat(
                Enumerable.Range(0, lineRenderer.positionCount).Select(i => " " + lineRenderer.GetPosition(i))));
        Collider2D collider = t.GetComponent<Collider2D>();
        if (collider != null && collider.enabled) line.Append(" at ").Append(collider.bounds.center);
        // Only the x scale is checked.
        if (t.localScale.x != 1) line.Append(" scale=").Append(t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture));
        Host.Write(line.ToString());
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
