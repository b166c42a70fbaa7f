// The start: the host's part that Unity's player does. It registers the scenes and assets with the
// engine stand-in, loads the first scene and turns typed commands into frames, clicks and input.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start();
        string line;
        // The loop ends on a quit requested by the game, at end of input (ReadLine gives null), or
        // when a command returns false; Host.Quit runs in all three cases.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Host.Command(line, Console.Out))
            {
                break;
            }
        }
        Host.Quit();
        return 0;
    }
}

/// <summary>Commands of the start (README): wait, click, set, axis, key, screen, scene, quit.</summary>
public static class Host
{
    public const string FirstScene = "_MainMenu";

    public static void Start()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
        Engine.Step();
    }

    public static void Quit()
    {
        Engine.Quit();
    }

    /// <summary>Runs one command; false when the run ends.</summary>
    public static bool Command(string line, TextWriter output)
    {
        // Splits into at most two parts, the command word and the rest, so object names in the
        // rest keep their spaces. Blank lines and lines starting with # are skipped.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // The number is read with the invariant culture, so "0.5" works and "0,5" does
                // not. A bad number throws FormatException, and nothing here catches it.
                Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                GameObject target = FindActive(rest);
                output.WriteLine(target != null && UIHost.Click(target) ? "clicked " + rest : "nothing to click: " + rest);
                Engine.Step();
                break;
            case "set":
                // Cuts at the last space, so the value is the last word and the name may contain
                // spaces: "set Volume Slider 0.8" sets "Volume Slider" to "0.8". A rest with no
                // space gives -1, and then nothing is set.
                int cut = rest.LastIndexOf(' ');
                GameObject field = cut > 0 ? FindActive(rest.Substring(0, cut)) : null;
                output.WriteLine(field != null && UIHost.SetValue(field, rest.Substring(cut + 1)) ? "set " + rest : "nothing to set: " + rest);
                Engine.Step();
                break;
            case "axis":
                string[] axis = rest.Split(' ');
                // "axis NAME" with no value throws IndexOutOfRangeException. A missing Y counts as
                // 0.
                float x = float.Parse(axis[1], System.Globalization.CultureInfo.InvariantCulture);
                float y = axis.Length > 2 ? float.Parse(axis[2], System.Globalization.CultureInfo.InvariantCulture) : 0f;
                // On a joystick a touch is held at its centre + (X, Y) × its radius; 0 0 lifts it.
                GameObject stick = FindActive(axis[0]);
                Joystick joystick = stick != null ? stick.GetComponent<Joystick>() : null;
                // Example: a joystick with radius 50 and "axis Stick 0.5 -1" drags by (25, -50).
                // With no active object of that name, or when Drag returns false, only X goes to
                // Input.SetAxis and Y is dropped.
                if (stick == null || !UIHost.Drag(stick, new Vector2(x, y) * (joystick != null ? joystick.radius : 1f)))
                {
                    Input.SetAxis(axis[0], x);
                }
                break;
            case "key":
                string[] key = rest.Split(' ');
                // The key name matches KeyCode ignoring case, and an unknown name throws. The key
                // is pressed unless the second word is exactly "up", so "key Space" and "key Space
                // down" both press it.
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key[0], true), key.Length < 2 || key[1] != "up");
                break;
            case "screen":
                output.Write(Screen());
                break;
            case "scene":
                output.Write(SceneTree());
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        // Any command ends the run if the game has requested a quit meanwhile.
        return !Application.QuitRequested;
    }

    /// <summary>The active object NAME or PATH; a UI object first when several share the name.
    /// NAME#N is the N-th active UI object of that name in screen order (cloned rows share names).</summary>
    public static GameObject FindActive(string name)
    {
        int hash = name.LastIndexOf('#');
        int index;
        // hash > 0 keeps a name that starts with # as a plain name. If the text after # is not a
        // number, the whole string is looked up as usual.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
        {
            string plain = name.Substring(0, hash);
            // The index counts from 1 over root canvases in depth-first order. Skip ignores a
            // count of zero or less, so #0 gives the same object as #1.
            return UnityEngine.Object.FindObjectsOfType<Canvas>()
                .Where(c => c.transform.parent == null)
                .SelectMany(c => c.GetComponentsInChildren<Transform>())
                .Where(t => t.name == plain)
                .Select(t => t.gameObject).Skip(index - 1).FirstOrDefault();
        }
        GameObject found = GameObject.Find(name);
        // The GameObject.Find result wins only when it is under a canvas. Otherwise any UI object
        // of that name is preferred, and the non-UI one is the fallback.
        if (found != null && found.GetComponentInParent<Canvas>() != null)
        {
            return found;
        }
        GameObject ui = UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => t.name == name && t.GetComponentInParent<Canvas>() != null)
            .Select(t => t.gameObject).FirstOrDefault();
        return ui ?? found;
    }

    /// <summary>Each active object under a canvas, with its text, value and interactable state.</summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
        {
            // Only outermost canvases start a walk. Nested canvases are printed inside their
            // parent, so none appears twice.
            if (canvas.transform.parent == null || canvas.transform.parent.GetComponentInParent<Canvas>() == null)
            {
                Describe(canvas.transform, 0, text, true);
            }
        }
        return text.ToString();
    }

    /// <summary>The loaded scenes and the active objects outside canvases.</summary>
    public static string SceneTree()
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
        {
            text.AppendLine("scene " + UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name);
        }
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            if (root.GetComponent<Canvas>() == null)
            {
                Describe(root, 1, text, false);
            }
        }
        return text.ToString();
    }

    private static void Describe(Transform node, int depth, StringBuilder text, bool ui)
    {
        // An inactive object hides its whole subtree. The scene walk stops at canvases, because
        // Screen prints those.
        if (!node.gameObject.activeInHierarchy || (!ui && node.GetComponent<Canvas>() != null))
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(node.name);
        if (ui)
        {
            Text label = node.GetComponent<Text>();
            TMPro.TMP_Text tmp = node.GetComponent<TMPro.TMP_Text>();
            if (label != null && !string.IsNullOrEmpty(label.text)) line.Append(" \"").Append(label.text).Append('"');
            if (tmp != null && !string.IsNullOrEmpty(tmp.text)) line.Append(" \"").Append(tmp.text).Append('"');
            Selectable selectable = node.GetComponent<Selectable>();
            // A non-interactable control prints, for example, " [disabled Button]".
            if (selectable != null) line.Append(selectable.interactable ? " [" : " [disabled ").Append(selectable.GetType().Name).Append(']');
            Toggle toggle = node.GetComponent<Toggle>();
            if (toggle != null) line.Append(" on=").Append(toggle.isOn);
            Slider slider = node.GetComponent<Slider>();
            if (slider != null) line.Append(" value=").Append(slider.value);
            InputField input = node.GetComponent<InputField>();
            if (input != null) line.Append(" text=").Append(input.text);
            Dropdown dropdown = node.GetComponent<Dropdown>();
            // A value that does not index an existing option, as with an empty list, prints
            // nothing.
            if (dropdown != null && dropdown.options.Count > dropdown.value) line.Append(" value=").Append(dropdown.options[dropdown.value].text);
        }
        else
        {
            line.Append(" ").Append(node.position);
            foreach (Component component in node.GetComponents<Component>())
            {
                if (!(component is Transform))
                {
                    line.Append(' ').Append(component.GetType().Name);
                }
            }
        }
        text.AppendLine(line.ToString());
        foreach (Transform child in node)
        {
            Describe(child, depth + 1, text, ui);
        }
    }
}
