// Stand-in for the Unity engine (not Unity): the console screen in place of Unity's window. It
// prints one line for what a player would see or hear, and takes typed commands.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Shows the game as printed lines in place of Unity's rendered window, and takes typed
    /// commands in place of a mouse. A click names an object by its shortest unique path and
    /// reaches it only if it can be seen and used in the camera's place. After each command, frames
    /// run until nothing waits, not in real time.
    /// </summary>
    public static class ConsoleScreen
    {
        public static TextWriter Out = Console.Out;

        public static void Print(string line)
        {
            // Bold and italic rich-text tags are removed here, whereas Unity's Text would render
            // them as styling.
            if (!EngineLoop.building) Out.WriteLine(Regex.Replace(line, "</?[bi]>", ""));
        }

        static string Path(GameObject go, int depth)
        {
            Transform parent = go.transform.parent;
            return depth <= 1 || parent == null ? go.name : Path(parent.gameObject, depth - 1) + "/" + go.name;
        }

        // The shortest path that names only this object, such as "Vote 2/VoteCard".
        public static string Label(GameObject go)
        {
            for (int depth = 1; ; depth++)
            {
                string path = Path(go, depth);
                if (path == Path(go, depth + 1) || EngineLoop.objects.Count(o => !o.destroyed && Path(o, depth) == path) == 1) return path;
            }
        }

        // Shown, interactable, not moved off screen (the code sends the eliminated to y = -100), and
        // not in a place (an object tagged "Place") other than the one the camera stands in.
        static bool Clickable(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.position.y <= -100 || (t.gameObject.tag == "Place" && t.name != Camera.main?.place)) return false;
            }
            return c.gameObject.activeInHierarchy && (!(c is Button b) || b.interactable);
        }

        // A text on a button that can't be clicked says so, unless the button has only now been shown.
        internal static void Said(Text text, bool shownNow = false)
        {
            GameObject who = text.gameObject.name == "Text" && text.transform.parent != null ? text.transform.parent.gameObject : text.gameObject;
            Button button = who.GetComponent<Button>();
            Print("[" + Label(who) + (button != null && !button.interactable && !shownNow ? ", can't click" : "") + "] " + text.text);
        }

        internal static void Shown(GameObject go, bool shown)
        {
            Image image = go.GetComponent<Image>();
            Print((shown ? "[shown] " : "[hidden] ") + Label(go) + (shown && image?.sprite != null ? ": " + image.sprite.name : ""));
            if (!shown) return;
            foreach (Text text in go.GetComponentsInChildren<Text>().Where(t => t.text != "")) Said(text, true);
        }

        public static void ShowClickable()
        {
            var things = Object.FindObjectsOfType<Component>().Where(c => (c is Button || c is Toggle) && Clickable(c)).Select(c => Label(c.gameObject) + (c is Toggle t ? (t.isOn ? " (on)" : " (off)") : ""));
            Print("You can click: " + string.Join(", ", things));
            foreach (Dropdown d in Object.FindObjectsOfType<Dropdown>()) Print("You can select " + Label(d.gameObject) + " N (now " + d.value + "): " + string.Join(", ", d.options.Select((o, i) => i + " " + o)));
        }

        public static void Look()
        {
            foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            {
                Print("[" + Label(text.gameObject) + "] " + text.text + " (" + text.font?.name + " " + text.fontSize + (text.resizeTextForBestFit ? ", best fit" : "") + ")");
            }
            ShowClickable();
        }

        static T Find<T>(string name) where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => Clickable(c) && (c.name == name || Label(c.gameObject) == name || Path(c.gameObject, 9).EndsWith("/" + name)));
        }

        // Takes one typed command, then runs frames until nothing waits on time.
        public static void Do(string command)
        {
            string[] words = command.Trim().Split(' ');
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "click":
                    if (Cursor.lockState == CursorLockMode.Locked)
                    {
                        Print("The mouse is locked.");
                        return;
                    }
                    Button button = Find<Button>(rest);
                    Toggle toggle = Find<Toggle>(rest);
                    // The listeners are invoked directly, with no pointer events or button
                    // transitions as Unity's event system would send.
                    if (button != null) button.onClick.Invoke();
                    else if (toggle != null) toggle.isOn = !toggle.isOn;
                    else
                    {
                        Print("Nothing shown to click named " + rest + ".");
                        return;
                    }
                    break;
                case "select":
                    Dropdown dropdown = Find<Dropdown>(string.Join(" ", words.Skip(1).SkipLast(1)));
                    if (dropdown == null || !int.TryParse(words.Last(), out int n) || n < 0 || n >= dropdown.options.Count)
                    {
                        Print("Type select, a shown dropdown's name and an entry's number.");
                        return;
                    }
                    dropdown.value = n;
                    break;
                case "next":
                    Input.Press(0);
                    break;
                case "key":
                    if (!Enum.TryParse(rest, out KeyCode key))
                    {
                        Print("No key named " + rest + ".");
                        return;
                    }
                    Input.Press(key);
                    break;
                case "look":
                    Look();
                    return;
                case "quit":
                    EngineLoop.quit = true;
                    return;
                default:
                    Print("Commands: click NAME, select NAME N, next, key NAME, look, quit.");
                    return;
            }
            EngineLoop.RunUntilIdle();
        }

        // Plays until the input ends or the game quits.
        public static void Run(TextReader input)
        {
            EngineLoop.RunUntilIdle();
            string line;
            while (!EngineLoop.quit && (line = input.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Print("> " + line);
                Do(line);
            }
        }
    }
}
