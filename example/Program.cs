// Plays the game as the engine would: builds the scenes, runs the frames and takes the player's
// typed input, one command a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Setup();
        StandIn.Start();
        Play(Console.In);
    }

    public static void Play(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() != "") Execute(line.Trim());
        }
    }

    public static void Execute(string line)
    {
        Console.WriteLine("> " + line);
        var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        bool hasNumber = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        try
        {
            switch (words[0])
            {
                case "wait" when hasNumber:
                    StandIn.Run(number);
                    break;
                case "hold" when hasNumber:
                    StandIn.Mouse = true;
                    StandIn.Run(number);
                    StandIn.Mouse = false;
                    break;
                case "drag" when hasNumber:
                    StandIn.Touches = new[] { new Touch { deltaPosition = new Vector2(number, 0) } };
                    StandIn.Frame();
                    StandIn.Touches = new Touch[0];
                    break;
                case "click" when words.Length > 1:
                    int n = words.Length > 2 ? int.Parse(words[2]) : 0;
                    var buttons = Active(words[1]).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
                    if (n >= buttons.Count) Console.WriteLine("no button " + n + " on " + words[1]);
                    else buttons[n].onClick.Invoke();
                    break;
                case "type" when words.Length > 2:
                    var field = Active(words[1]).Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                    if (field == null) Console.WriteLine("no input field " + words[1]);
                    else
                    {
                        field.text = words[2];
                        field.onValueChanged.Invoke(words[2]);
                        field.onEndEdit.Invoke(words[2]);
                    }
                    break;
                case "screen":
                    Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                    foreach (var g in StandIn.Objects.Where(g => g.activeInHierarchy))
                    {
                        Text label = g.GetComponent<Text>();
                        TextMeshPro name = g.GetComponent<TextMeshPro>();
                        TextMeshProUGUI ui = g.GetComponent<TextMeshProUGUI>();
                        InputField input = g.GetComponent<InputField>();
                        var text = label && label.enabled ? label.text : name && name.enabled ? name.text : ui && ui.enabled ? ui.text : input ? input.text : null;
                        if (text != null) Console.WriteLine(g.name + ": " + text.Replace("\n", " | "));
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            StandIn.Report(e);
        }
    }

    static System.Collections.Generic.IEnumerable<GameObject> Active(string name)
    {
        return StandIn.Objects.Where(g => g.name == name && g.activeInHierarchy);
    }
}
