// The start: loads "Menu", then steps frames and reads the player's commands from standard input.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game from the console: each command becomes frames, a key press held for one frame,
/// or a direct button call followed by one frame so the scripts react.
/// </summary>
public static class Host
{
    public const string Help = "commands: wait S | key down | touch | click NAME | show | quit";

    public static void Main()
    {
        Start();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line.Trim());
    }

    public static void Start()
    {
        // Engine.Load finds scenes in Engine.Scenes by name, so they are registered before the
        // first load.
        Scenes.Register();
        Engine.Start("Menu");
        Engine.Step();
    }

    public static void Run(string command)
    {
        string[] words = command.Split(new[] { ' ' }, 2);
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames of 1/60 s, parsed with a dot as the decimal mark;
                // wait 0.5 gives 30 frames, and wait 0.01 gives 0.6, rounded to 1.
                int frames = (int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameTime);
                for (int i = 0; i < frames; i++) Engine.Step();
                break;
            case "key":
                // Whatever follows it, key presses DownArrow; Step clears pressed keys at the end
                // of its frame.
                Engine.Press(KeyCode.DownArrow);
                Engine.Step();
                break;
            case "touch":
                Engine.Press(KeyCode.Mouse0);
                Engine.Step();
                break;
            case "click":
                // Only an active button with exactly this name counts; of several, the first found
                // wins.
                var button = Engine.All<UIButton>().FirstOrDefault(b => b.gameObject.name == words[1] && b.gameObject.activeInHierarchy);
                if (button == null) Console.WriteLine("no button " + words[1]);
                else if (!button.enabled) Console.WriteLine(words[1] + " is disabled");
                else button.onClick();
                Engine.Step();
                break;
            case "show":
                foreach (var label in Engine.All<UILabel>().Where(l => l.gameObject.activeInHierarchy))
                    Console.WriteLine(label.gameObject.name + " = " + label.text);
                Console.WriteLine("buttons: " + string.Join(", ", Engine.All<UIButton>().Where(b => b.enabled && b.gameObject.activeInHierarchy).Select(b => b.gameObject.name)));
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }
}
