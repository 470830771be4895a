// The example host: it does what Unity would do for the game, on the engine stand-in's host entry. It
// builds the scenes (Scenes.cs), starts at scene 0 and runs frames between the commands that it reads,
// one a line, from standard input:
//   wait SECONDS              run that many seconds of frames
//   tap X Y                   a finger touches world point (X, Y) for one frame
//   key NAME                  that KeyCode is pressed for one frame
//   click OBJECT METHOD [ARG] what a button's On Click does
//   show                      the scene's name, then each active object's name, position and text
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene(0);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
                continue;
            switch (word[0])
            {
                case "wait":
                    Host.Run(Number(word[1]));
                    continue;
                case "tap":
                    Host.Tap(new Vector2(Number(word[1]), Number(word[2])));
                    break;
                case "key":
                    Host.Press(Enum.Parse<KeyCode>(word[1]));
                    break;
                case "click":
                    Host.Click(word[1], word[2], word.Length > 3 ? word[3] : null);
                    break;
                case "show":
                    Host.StartPending();
                    Console.WriteLine(SceneManager.GetActiveScene().name);
                    foreach (var go in Host.objects)
                    {
                        var text = go.GetComponent<Text>();
                        Console.WriteLine("  " + go.name + " " + go.transform.position + (text != null ? " \"" + text.text + "\"" : ""));
                    }
                    continue;
                default:
                    Console.WriteLine("Unknown command: " + word[0]);
                    continue;
            }
            Host.Step();
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }
}
