// The start: plays Unity's part. It registers the scenes and prefabs (Scenes.cs), loads scene 0 and runs the
// player loop, reading one command a line from standard input (see Help).
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const string Help = "commands: click <name>[#n] | key <KeyCode> | type <name> <text> | trigger <name> [<other name>] | frames <N> | show | quit";

    static void Main()
    {
        Scenes.Register();
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem", typeof(EventSystem), typeof(InputModule)));
        Engine.LoadFirstScene();
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (cmd == "quit") break;
            if (cmd == "") continue;
            if (!Run(cmd, arg)) Console.WriteLine(Help);
        }
        PlayerPrefs.Save(); // as Unity does when the player quits
        foreach (Exception e in Engine.Exceptions) Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
    }

    static bool Run(string cmd, string arg)
    {
        switch (cmd)
        {
            case "click": Click(arg); break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key)) return false;
                Input.Press(key);
                break;
            case "type": Type(arg); break;
            case "trigger": Trigger(arg); break;
            case "frames":
                int n;
                if (!int.TryParse(arg, out n)) return false;
                Engine.Step(n);
                return true;
            case "show": Show(); return true;
            default: return false;
        }
        Engine.Step();
        return true;
    }

    // The active object of that name; one that fits (e.g. has a click handler) first, then the one on the topmost
    // window (UIManager's canvas order). "name#n" takes the n-th of that name that fits, in hierarchy order.
    static GameObject Find(string name, Func<GameObject, bool> fits = null)
    {
        int hash = name.LastIndexOf('#'), n;
        GameObject go = hash > 0 && int.TryParse(name.Substring(hash + 1), out n)
            ? Live().Where(g => g.name == name.Substring(0, hash) && (fits == null || fits(g))).Skip(n - 1).FirstOrDefault()
            : Live().Where(g => g.name == name).OrderBy(g => fits != null && fits(g) ? 0 : 1)
                .ThenByDescending(g => UIManager.Canvases.IndexOf(g.transform.root.GetComponent<Canvas>())).FirstOrDefault();
        if (go == null) Console.WriteLine("no active object named '" + name + "'");
        return go;
    }

    // Has an enabled pointer click/up handler.
    static bool Clickable(GameObject g)
    {
        return g.GetComponents<Component>().Any(c => (c is IPointerClickHandler || c is IPointerUpHandler) && (!(c is Behaviour) || ((Behaviour)c).enabled));
    }

    // A tap: in the next frame, pointer up and click go to every handler on the object.
    static void Click(string name)
    {
        GameObject go = Find(name, Clickable);
        if (go == null) return;
        InputModule.pending = () =>
        {
            var data = new PointerEventData(null);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        };
    }

    // The object's name may hold no space; the rest of the line is the text.
    static void Type(string arg)
    {
        int space = arg.IndexOf(' ');
        string text = space < 0 ? "" : arg.Substring(space + 1);
        float number;
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        GameObject go = Find(space < 0 ? arg : arg.Substring(0, space), g => g.GetComponent<InputField>() != null || g.GetComponent<Slider>() != null || g.GetComponent<Dropdown>() != null);
        if (go == null) return;
        if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = text;
        else if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = number;
        else if (go.GetComponent<Dropdown>() != null) go.GetComponent<Dropdown>().value = (int)number;
        else Console.WriteLine(go.name + " has no InputField, Slider or Dropdown");
    }

    // As physics would: OnTriggerEnter on the trigger's object with the other's collider (by default the player's).
    static void Trigger(string arg)
    {
        string[] names = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (names.Length == 0) return;
        GameObject trigger = Find(names[0], g => g.GetComponent<Collider>() != null);
        GameObject other = names.Length > 1 ? Find(names[1], g => g.GetComponent<Collider>() != null) : GameObject.FindWithTag("Player");
        Collider collider = other == null ? null : other.GetComponent<Collider>();
        if (trigger == null || collider == null) { if (other != null) Console.WriteLine("no collider to enter with"); return; }
        trigger.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
    }

    // The scene, its active panels (objects named ...Panel), the active buttons (a repeated name numbered name#n) and
    // every active text (rich-text tags stripped, as the Text draws them).
    static void Show()
    {
        List<GameObject> live = Live();
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("panels: " + string.Join(", ", live.Where(g => g.name.EndsWith("Panel") && g.GetComponent<Button>() == null).Select(g => g.name)));
        List<string> buttons = live.Where(Clickable).Select(g => g.name).ToList();
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Select((b, i) => buttons.Count(x => x == b) > 1 ? b + "#" + buttons.Take(i + 1).Count(x => x == b) : b)));
        foreach (GameObject g in live)
        {
            Text t = g.GetComponent<Text>();
            if (t != null && t.enabled) Console.WriteLine("  " + g.name + ": " + Regex.Replace(t.text, "</?(color|b|i|size)[^>]*>", "").Replace("\n", " / "));
            InputField f = g.GetComponent<InputField>();
            if (f != null) Console.WriteLine("  " + g.name + ": [" + f.text + "]");
            Slider sl = g.GetComponent<Slider>();
            if (sl != null) Console.WriteLine("  " + g.name + ": [" + sl.value.ToString(CultureInfo.InvariantCulture) + "]");
        }
    }

    // Every active object, in hierarchy order.
    static List<GameObject> Live()
    {
        var live = new List<GameObject>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Walk(root.transform, live);
        return live;
    }

    static void Walk(Transform t, List<GameObject> live)
    {
        if (!t.gameObject.activeInHierarchy) return;
        live.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), live);
    }
}

// Plays the scene's event system: a tap reaches its handlers once the frame's scripts have run their Update, as
// in Unity, where the event system, made with the scene, updates after the objects made later (windows, clones).
class InputModule : MonoBehaviour
{
    public static Action pending;

    void LateUpdate()
    {
        Action tap = pending;
        pending = null;
        if (tap != null) tap();
    }
}
