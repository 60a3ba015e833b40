// The start: a console host that does Unity's part for the game's scripts and no more. It loads a scene through
// the stand-in engine, runs frames, and reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        // With no argument the scene name defaults to "MapScene".
        Start(args.Length > 0 ? args[0] : "MapScene");
        string line;
        // The loop ends when standard input closes, because ReadLine gives null, or once
        // Player.hasQuit is set, for example by Application.Quit. The hasQuit test comes first, so
        // no line is read after a quit.
        while (!Player.hasQuit && (line = Console.ReadLine()) != null)
            Execute(line);
        // Values set in PlayerPrefs without their own Save call are written here, on the way out.
        PlayerPrefs.Save();
    }

    public static void Start(string scene)
    {
        // LoadScene only records the scene in Player.pendingScene, so the Frame call that follows
        // is needed before the scene's objects exist.
        SceneManager.LoadScene(scene);
        Player.Frame();
    }

    // Runs one command, then one frame.
    public static void Execute(string line)
    {
        // The command is split at the first space: "wait 0.5" gives command "wait" and rest "0.5",
        // and a line with no space is all command, with rest "".
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "click": Click(rest); break;
            case "key":
                // The text must match a KeyCode member name exactly, as in "key Escape".
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
                // The key is held for exactly one frame, so Input.GetKey sees it in that frame
                // only. It is released before the frame that follows the switch.
                Player.keysHeld.Add(key);
                Player.Frame();
                Player.keysHeld.Remove(key);
                break;
            // The seconds are parsed with the invariant culture, so "0.5" reads the same under any
            // locale.
            case "wait": Player.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "show": Show(rest); break;
            case "call": CallGame(rest); break;
            // An empty line returns before the closing frame, as an unknown command does.
            case "": return;
            default: Console.WriteLine("unknown command: " + command); return;
        }
        Player.Frame();
    }

    // A tap reaches an interactable Button that no later active sibling Button at the same place covers.
    static void Click(string path)
    {
        // A leading "/" makes Find match from the top of the hierarchy: "click Canvas/Play" looks
        // up "/Canvas/Play".
        GameObject go = GameObject.Find("/" + path);
        Button button = go == null ? null : go.GetComponent<Button>();
        // A missing object, an object without a Button and a non-interactable Button all give the
        // same message.
        if (button == null || !button.interactable)
        {
            Console.WriteLine("no button to tap at " + path);
            return;
        }
        Transform parent = go.transform.parent;
        // The loop starts at the last child and stops on reaching go itself. With children A, B,
        // C, D and go = B, it checks D, then C. For an object with no parent, the parent test ends
        // the loop at once.
        for (int i = parent == null ? 0 : parent.childCount - 1; parent != null && parent.GetChild(i) != go.transform; i--)
        {
            Transform sibling = parent.GetChild(i);
            // Covering needs the same localPosition; a sibling that only overlaps from another
            // position does not block the tap.
            if (sibling.gameObject.activeInHierarchy && sibling.GetComponent<Button>() != null && sibling.localPosition == go.transform.localPosition)
            {
                Console.WriteLine(path + " is covered by " + sibling.name);
                return;
            }
        }
        button.onClick.Invoke();
    }

    static void Show(string path)
    {
        foreach (GameObject go in Player.AllObjects(true))
        {
            string p = Player.PathOf(go);
            // An empty path lists everything. Otherwise "Canvas" matches "Canvas" and
            // "Canvas/Coin" but not "CanvasX", because of the added "/".
            if (path != "" && p != path && !p.StartsWith(path + "/")) continue;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Console.WriteLine(p + (text != null ? " \"" + text.text + "\"" : "") + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : ""));
        }
    }

    // call Type.Member [ARG] or Type.instance.Member [ARG]: a public method, field or property of the game's own classes.
    static void CallGame(string text)
    {
        int space = text.IndexOf(' ');
        // Only the text before the first space is split at dots. "GameData.instance.playerCoin"
        // gives three names, and "UILevel.IsGate 16" gives two names with argument "16".
        string[] names = (space < 0 ? text : text.Substring(0, space)).Split('.');
        string argument = space < 0 ? null : text.Substring(space + 1);
        // The type is looked up by full name in the assembly that holds MapScene, so the game's
        // namespace-free classes are found by their plain names.
        Type type = typeof(MapScene).Assembly.GetType(names[0]);
        object target = null;
        // Only the three-part form with "instance" in the middle reads the static instance; any
        // other form leaves target null.
        if (type != null && names.Length == 3 && names[1] == "instance")
            target = Read(type, "instance", null);
        string member = names[names.Length - 1];
        // The binding follows the target: with target null, Type.Member finds static methods, and
        // Type.instance.Member finds instance methods.
        MethodInfo method = type == null ? null : type.GetMethod(member, BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance));
        if (method != null)
        {
            ParameterInfo[] parameters = method.GetParameters();
            // Only the first parameter is filled, converted from the argument text with the
            // invariant culture. "call UILevel.IsGate 16" passes int 16 and prints True.
            object[] args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                object result = method.Invoke(target, args);
                if (method.ReturnType != typeof(void)) Console.WriteLine(result);
            }
            catch (TargetInvocationException e)
            {
                // The game's own exception is unwrapped from the reflection wrapper and logged,
                // and the host goes on reading commands.
                Debug.LogException(e.InnerException);
            }
        }
        else if (type != null && (target != null || names.Length == 2))
            Console.WriteLine(Read(type, member, target));
        else
            Console.WriteLine("no public call " + text);
    }

    /// <summary>
    /// A public field is tried before a property, static when target is null. A missing name gives
    /// the text "no public member NAME" instead of null, and CallGame prints that text as it is.
    /// </summary>
    static object Read(Type type, string name, object target)
    {
        BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        FieldInfo field = type.GetField(name, flags);
        if (field != null) return field.GetValue(target);
        PropertyInfo property = type.GetProperty(name, flags);
        return property == null ? "no public member " + name : property.GetValue(target);
    }
}
