// The start's commands, one a line; each that acts runs frames of the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Last finger position, starting at (0, 0). A touch, move, hold or release line without
    /// coordinates reuses it, so "touch 400 240" followed by "release" lifts at 400, 240.
    /// </summary>
    static Vector2 finger;

    public static void Run(string line)
    {
        // Splitting on null separators breaks at any whitespace and drops empty pieces. A blank
        // line, or a line whose first word starts with #, does nothing.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "press": Press(w[1], w.Skip(2).ToArray()); break;
            // "click n" taps the n-th own-course button and "edit n" taps its settings button.
            case "click": case "edit": CustomSetButton(int.Parse(w[1]), w[0] == "edit"); break;
            case "touch": Finger(TouchPhase.Began, w); break;
            case "move": Finger(TouchPhase.Moved, w); break;
            case "hold": Finger(TouchPhase.Stationary, w); break;
            case "release": Finger(TouchPhase.Ended, w); break;
            case "wait":
                Engine.NoTouch();
                // Each second becomes 60 frames, rounded, so "wait 0.5" runs 30 frames. The finger
                // is lifted first so that a held touch does not carry through the wait.
                for (int i = (int)Math.Round(float.Parse(w[1], Inv) * 60); i > 0; i--) Engine.Frame();
                break;
            case "screen": Screen(); break;
            case "ball": Ball(); break;
            default: Engine.Out.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>The finger for one frame; a finger left down stays still after it, a lifted one is gone.</summary>
    static void Finger(TouchPhase phase, string[] w)
    {
        if (w.Length > 2) finger = new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
        Engine.Touch(phase, finger.x, finger.y);
        Engine.Frame();
        // Ended is seen for one frame and then the finger is gone. Any other phase becomes
        // Stationary, so a later frame never sees the same Began or Moved twice.
        if (phase == TouchPhase.Ended) Engine.NoTouch();
        else Engine.Touch(TouchPhase.Stationary, finger.x, finger.y);
    }

    /// <summary>
    /// Lifts the finger and calls the handler outside any frame, then runs one frame so that Update
    /// and coroutines see the click. A throw is reported the way the engine reports message
    /// exceptions, and the reflection wrapper is removed first.
    /// </summary>
    static void Tap(Action click)
    {
        Engine.NoTouch();
        try { click(); }
        catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
        catch (Exception e) { Engine.Report(e); }
        Engine.Frame();
    }

    /// <summary>A tap on a scene button wired to Class.Method of the live component. An argument
    /// for an engine object names a field of that component; a coroutine method is started.</summary>
    static void Press(string target, string[] words)
    {
        int dot = target.LastIndexOf('.');
        string type = target.Substring(0, dot), method = target.Substring(dot + 1);
        // Only a component on an active object can be pressed, matched by its short type name. If
        // several match, the first in creation order wins.
        MonoBehaviour live = Engine.Find<MonoBehaviour>().Find(b => b.GetType().Name == type && b.gameObject.activeInHierarchy);
        // The overload is chosen by argument count alone: one word after the target picks the
        // first one-parameter method of that name.
        MethodInfo m = live?.GetType().GetMethods().FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == words.Length);
        if (m == null)
        {
            Engine.Out.WriteLine("no live button for " + target);
            return;
        }
        // A word for an engine-object parameter names a public field of the component, and that
        // field's value is passed. Other words are converted with the invariant culture, so "0.5"
        // becomes 0.5 for a float.
        object[] args = m.GetParameters().Select((p, i) => typeof(UnityEngine.Object).IsAssignableFrom(p.ParameterType)
            ? live.GetType().GetField(words[i]).GetValue(live)
            : Convert.ChangeType(words[i], p.ParameterType, Inv)).ToArray();
        Tap(() =>
        {
            // Calling a method that returns IEnumerator only builds the iterator, so it is started
            // as a coroutine to run its body.
            if (m.Invoke(live, args) is System.Collections.IEnumerator routine) live.StartCoroutine(routine);
        });
    }

    /// <summary>The n-th generated own-course button, or its settings button.</summary>
    static void CustomSetButton(int n, bool settings)
    {
        // Only active buttons are counted, numbered from 1 in creation order, so "click 1" taps
        // the first.
        List<ButtonCustomSetButtonsScript> buttons = Engine.Find<ButtonCustomSetButtonsScript>().FindAll(b => b.gameObject.activeInHierarchy);
        if (n < 1 || n > buttons.Count)
        {
            Engine.Out.WriteLine("no own-course button " + n);
            return;
        }
        GameObject button = settings ? buttons[n - 1].buttonSettings : buttons[n - 1].gameObject;
        Tap(() => button.GetComponent<Button>().onClick.Invoke());
    }

    /// <summary>
    /// Only the parent's name is kept, as in player1panel/Label, not the full path.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : t.parent.name + "/" + t.name;

    /// <summary>The active panels, then every active text that is not empty.</summary>
    static void Screen()
    {
        // A panel is any active object whose name contains "panel" in any case, such as
        // MainMenuPanel or player1panel.
        IEnumerable<string> panels = Engine.Find<Transform>()
            .Where(t => t.gameObject.activeInHierarchy && t.name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0)
            .Select(t => t.name);
        Engine.Out.WriteLine("panels: " + string.Join(", ", panels));
        foreach (Text text in Engine.Find<Text>())
            if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                Engine.Out.WriteLine(Path(text.transform) + ": " + text.text.Replace("\n", " "));
    }

    /// <summary>The current ball's world position and the circle's screen position.</summary>
    static void Ball()
    {
        GameController game = GameController.control;
        if (game == null || game.currentBall == null || !game.enabled)
        {
            Engine.Out.WriteLine("no ball");
            return;
        }
        // The circle is projected through the game's camera and rounded to whole pixels, values
        // that a touch line can take as they are.
        Vector3 circle = game.camera.WorldToScreenPoint(game.circle.transform.position);
        Engine.Out.WriteLine("ball " + game.currentBall.transform.position + " circle " + Math.Round(circle.x) + " " + Math.Round(circle.y));
    }
}
