// The example: plays the engine host's part from the console. It registers the scene loader, loads MenuScene,
// then runs one command a line from standard input (see README.md) and prints what it shows.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Maps each contact command to the Unity message that Run sends to the named object.
    /// </summary>
    static readonly Dictionary<string, string> messages = new Dictionary<string, string>
    {
        ["enter"] = "OnTriggerEnter2D", ["exit"] = "OnTriggerExit2D", ["hit"] = "OnCollisionEnter2D", ["leave"] = "OnCollisionExit2D",
    };

    public static void Main()
    {
        Start();
        // Run's text already ends in a newline or is empty, so Write adds none.
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            // A failing command, such as an unknown name, an unparsable number or a missing
            // argument, prints its message and the loop goes on.
            try
            {
                System.Console.Write(Run(line));
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Boot resets the engine and queues MenuScene; this Frame builds the scene through Scenes.Load
    /// and gives its scripts Awake and Start.
    /// </summary>
    public static void Start()
    {
        Engine.Boot(Scenes.Load, "MenuScene");
        Engine.Frame();
    }

    public static string Run(string line)
    {
        // The split makes at most three parts, so "move Player 0 5" gives move, Player and "0 5";
        // an empty line falls through to the help text.
        string[] words = line.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "click":
                GameObject button = Find(words[1]);
                // Selecting the button first lets the shared listener of the menu's ten physics
                // buttons tell which one fired.
                EventSystem.current.SetSelectedGameObject(button);
                button.GetComponent<Button>().onClick.Invoke();
                return "";
            case "tap":
                // This only arms the press; it becomes a mouse-down in the next frame, so a frames
                // command must follow.
                Engine.Press();
                return "";
            case "frames":
                // A count of zero or less runs no frame.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                return "";
            case "move":
                // Put where physics would have brought it, at rest vertically as after a landing.
                string[] xy = words[2].Split(' ');
                GameObject moved = Find(words[1]);
                moved.transform.position = new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
                Rigidbody2D body = moved.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
                return "";
            case "enter": case "exit": case "hit": case "leave":
                // A tag with no active object throws rather than sending a null contact.
                GameObject other = GameObject.FindWithTag(words[2]) ?? throw new KeyNotFoundException("no active object tagged " + words[2]);
                // Triggers get the other object's Collider2D and collisions get a Collision2D
                // naming it, the argument types Unity passes to these messages.
                object contact = words[0] == "enter" || words[0] == "exit" ? other.GetComponent<Collider2D>() : new Collision2D { gameObject = other };
                Find(words[1]).SendMessage(messages[words[0]], contact);
                return "";
            case "overlay":
                // "on" reaches the game's hide callback as false; any other word hides the
                // overlay.
                FB.ShowOverlay(words[1] == "on");
                return "";
            case "show" when words.Length == 1:
                return $"{Engine.Scene}, time scale {Time.timeScale}\n"
                    + string.Concat(Object.FindObjectsOfType<Text>().Select(text => $"{text.name}: {text.text}\n"));
            case "show":
                StringBuilder result = new StringBuilder();
                // DeclaredOnly leaves out inherited members such as gameObject, transform and
                // name.
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (GameObject shown in Named(words[1]))
                {
                    result.Append($"{shown.name} at {Show(shown.transform.position)}, {(shown.activeInHierarchy ? "active" : "inactive")}\n");
                    foreach (Component component in shown.GetComponents<Component>())
                    {
                        IEnumerable<string> values = component.GetType().GetFields(flags).Select(f => $"{f.Name} {Show(f.GetValue(component))}")
                            .Concat(component.GetType().GetProperties(flags).Select(p => $"{p.Name} {Show(p.GetValue(component))}"));
                        result.Append($"  {component.GetType().Name}: {string.Join(", ", values)}\n");
                    }
                }
                return result.ToString();
            default:
                return "commands: click NAME, tap, frames N, move NAME X Y, enter|exit|hit|leave NAME TAG, overlay on|off, show [NAME]\n";
        }
    }

    // The objects named NAME, the active ones first.
    static GameObject[] Named(string name)
    {
        // Inactive objects are included; the stable sort puts active ones first and keeps creation
        // order within each group.
        GameObject[] named = Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).ToArray();
        return named.Length > 0 ? named : throw new KeyNotFoundException("no object " + name);
    }

    static GameObject Find(string name) => Named(name)[0];

    /// <summary>
    /// Cases are tried in order, so a Vector3 with a nonzero z is caught first; (1.23456, 2, 0)
    /// prints as (1.235, 2).
    /// </summary>
    static string Show(object value) => value switch
    {
        Vector3 v when v.z != 0 => $"({v.x:0.###}, {v.y:0.###}, {v.z:0.###})",
        Vector3 v => Show((Vector2)v),
        Vector2 v => $"({v.x:0.###}, {v.y:0.###})",
        float f => f.ToString("0.###"),
        Object o => o.name,
        Material m => $"{m.GetColor("_TintColor")}",
        int[] a => string.Join(" ", a),
        _ => $"{value}",
    };
}
