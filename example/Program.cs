// The start: plays the engine's part. Loads the menu with PlayerPrefs from a file, then reads the
// player's commands from standard input, one a line, until input ends or the game quits.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float Step = 0.02f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "player.prefs");
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start(string prefsFile)
    {
        Scenes.Register();
        Screen.width = 1080;
        Application.platform = RuntimePlatform.Android;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.Load(prefsFile);
        Host.Load("Menu");
        Host.Frame(Step);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Step) && !Application.quit; i++) Host.Frame(Step);
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "click" && words.Length > 1) Click(words[1], words.Length > 2 ? words[2] : null);
        else if (words[0] == "run" && words.Length > 1) Run(float.Parse(words[1]));
        else if (words[0] == "touch" && words.Length > 1)
        {
            Input.touching = words[1] != "off";
            Input.mousePosition = new Vector3(words[1] == "right" ? Screen.width * 0.75f : Screen.width * 0.25f, 0f, 0f);
        }
        else if (words[0] == "tilt" && words.Length > 1) Input.acceleration = new Vector3(float.Parse(words[1]), 0f, 0f);
        else if (words[0] == "key" && words.Length > 1 && words[1] == "escape")
        {
            Input.keysDown.Add(KeyCode.Escape);
            Host.Frame(Step);
        }
        else if (words[0] == "show") Console.Write(Show());
        else Console.WriteLine("unknown command: " + line);
    }

    // What a button's OnClick does, in the next frame: calls the public method on the active
    // component of that type; then one more frame shows what it did.
    static void Click(string target, string argument)
    {
        Host.Frame(Step, () =>
        {
            var parts = target.Split('.');
            var type = typeof(Menu).Assembly.GetType(parts[0]);
            var method = type == null || parts.Length != 2 ? null : type.GetMethod(parts[1]);
            var component = type == null ? null : UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType() == type);
            if (method == null || component == null)
            {
                Console.WriteLine("unknown: " + target);
                return;
            }
            var parameters = method.GetParameters();
            object[] values = parameters.Length == 0 ? new object[0]
                : new object[] { parameters[0].ParameterType == typeof(int) ? (object)int.Parse(argument ?? "0") : argument };
            Host.Send(component, method.Name, values);
        });
        Host.Frame(Step);
    }

    // The active scene's name and every shown Text.
    public static string Show()
    {
        var screen = new StringBuilder("scene: " + Host.activeScene + "\n");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled)) screen.Append(text.name + ": " + text.text + "\n");
        return screen.ToString();
    }
}
