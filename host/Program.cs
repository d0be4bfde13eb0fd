// The start: does Unity's part for the game. It registers the scenes and prefabs, loads scene 0,
// runs frames and reads typed commands from standard input, one a line:
//   frames N | wait SECONDS | tap NAME | press X Y | drag X Y | release | key NAME
//   type NAME TEXT | notification ID | show [NAME] | prefs | scene | pause | resume | quit
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each typed line goes to Run, and whatever Run returns is written unchanged; Run's text
    /// either is empty or already ends in a newline, so the output stays one message a line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Boot runs once before any input is read. The loop stops when the input ends or when a
        /// command such as quit has set QuitRequested.
        /// </summary>
        public static void Main()
        {
            Boot();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Console.Write(Run(line));
            // Reached when the input ran out without a quit; the guard keeps Engine.Quit from
            // running a second time after a quit command.
            if (!Engine.QuitRequested) Engine.Quit();
        }

        /// <summary>Registers the scenes and prefabs and starts scene 0, whose start event loads scene 1.</summary>
        public static void Boot()
        {
            // Registration comes first because loading index 0 needs its builder registered, and
            // that builder is what creates the SceneMgr found next.
            Scenes.Register();
            Engine.LoadNow(0);
            // Relies on scene 0's builder having made a SceneMgr; if none exists, FindObjectOfType
            // gives null and this call throws.
            UnityEngine.Object.FindObjectOfType<SceneMgr>().StartLoadingScene();
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public static string Run(string line)
        {
            // Splits into at most two pieces, the command word and everything after it; e.g. "type
            // Name hello world" gives "type" and "Name hello world", with inner spaces kept.
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line prints nothing and runs no frame.
            if (parts.Length == 0) return "";
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "frames":
                    Engine.Frames(int.Parse(arg));
                    return "";
                case "wait":
                    // The invariant culture makes "0.5" parse the same under locales that write
                    // decimals with a comma.
                    Engine.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    return "";
                case "tap":
                    // GameObject.Find only returns active objects, so a hidden object gets the
                    // same message as a misspelled name.
                    var target = GameObject.Find(arg);
                    if (target == null) return "no active object " + arg + "\n";
                    Engine.Tap(target);
                    return "";
                case "press":
                    // Press, drag, release and key each set the input and then run one frame, so
                    // the game reads the input in that frame's updates.
                    UnityEngine.Input.Press(Point(arg));
                    Engine.Frame();
                    return "";
                case "drag":
                    UnityEngine.Input.Drag(Point(arg));
                    Engine.Frame();
                    return "";
                case "release":
                    // Releases where the pointer already is, which is where the last press or drag
                    // left it.
                    UnityEngine.Input.Release(UnityEngine.Input.mousePosition);
                    Engine.Frame();
                    return "";
                case "key":
                    // Case is ignored, so "escape" and "Escape" both name KeyCode.Escape.
                    UnityEngine.Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Frame();
                    return "";
                case "type":
                    // The name is the first word and the text is the rest, spaces included; "type
                    // Field" alone sets an empty text.
                    var words = arg.Split(new[] { ' ' }, 2);
                    var field = GameObject.Find(words[0]);
                    if (field == null) return "no active object " + words[0] + "\n";
                    var input = field.GetComponent<InputField>();
                    input.text = words.Length > 1 ? words[1] : "";
                    // The end-edit event is raised by hand, so listeners act as if the player had
                    // finished typing.
                    input.onEndEdit.Invoke(input.text);
                    return "";
                case "notification":
                    int id = int.Parse(arg);
                    // Only ids in LocalNotification.Scheduled can be tapped; after a tap, one
                    // frame runs so the game can react.
                    if (!LocalNotification.Scheduled.ContainsKey(id)) return "reminder " + id + " is not scheduled\n";
                    LocalNotification.Tap(id);
                    Engine.Frame();
                    return "";
                case "show":
                    return Show(arg);
                case "prefs":
                    return Engine.PrefsJson() + "\n";
                case "scene":
                    var s = SceneManager.GetActiveScene();
                    return "scene " + s.buildIndex + " " + s.name + "\n";
                case "pause":
                    // Pausing runs no frame, while resuming runs one so the game handles the
                    // unpause at once.
                    Engine.Pause(true);
                    return "";
                case "resume":
                    Engine.Pause(false);
                    Engine.Frame();
                    return "";
                case "quit":
                    Engine.Quit();
                    return "";
                default:
                    return "unknown command " + parts[0] + "\n";
            }
        }

        static Vector2 Point(string arg)
        {
            // Reads "X Y" with any number of spaces in between; e.g. "120 340" gives (120, 340).
            // Input with fewer than two numbers makes the indexing throw.
            var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector2(xy[0], xy[1]);
        }

        /// <summary>The active objects under NAME (all scene roots when empty), with their texts and values.</summary>
        public static string Show(string name)
        {
            var sb = new StringBuilder();
            // An empty name lists every scene root, and a name lists only the subtree under that
            // one object.
            if (name.Length == 0)
                foreach (var root in Engine.Roots())
                    Show(root.transform, 0, sb);
            else
            {
                var go = GameObject.Find(name);
                if (go == null) return "no active object " + name + "\n";
                Show(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object is skipped together with its whole subtree, because its children
            // are not active in the hierarchy either.
            if (!t.gameObject.activeInHierarchy) return;
            // Indents two spaces a level, so a grandchild of the starting object starts with four
            // spaces.
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            foreach (var c in t.GetComponents<Component>())
            {
                // Only telling states are printed: an empty Text, a full image (fill 1), or an
                // interactable button adds nothing. E.g. a fill of 0.333 prints " fill=0.33".
                switch (c)
                {
                    case Text text when text.text.Length > 0: sb.Append(" \"").Append(text.text).Append('"'); break;
                    case Slider slider: sb.Append(" value=").Append(slider.value.ToString("0.##")); break;
                    case Toggle toggle: sb.Append(" on=").Append(toggle.isOn); break;
                    case InputField input: sb.Append(" input=\"").Append(input.text).Append('"'); break;
                    case Image image when image.fillAmount < 1: sb.Append(" fill=").Append(image.fillAmount.ToString("0.##")); break;
                    case Button button when !button.interactable: sb.Append(" (not interactable)"); break;
                    case HPBar bar: sb.Append(" hp=").Append(bar.CurrentValue).Append('/').Append(bar.MaxValue); break;
                }
            }
            sb.Append('\n');
            // Children are visited in sibling order, one level deeper.
            foreach (Transform child in t) Show(child, depth + 1, sb);
        }
    }
}
