// The host's part, which Unity plays for the game: loads the scenes, runs the frames, hands on
// the keys held and the buttons clicked, typed as lines on standard input, and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("menu");
        // LoadLevel only queues the menu, so one frame is run to build it before the first screen
        // is printed.
        Engine.Frame();
        Print();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // A number alone runs that many frames with nothing pressed. A word may be followed by
            // a count, else it runs one frame: "W 10" holds W for ten frames.
            var word = int.TryParse(words[0], out var frames) ? null : words[0];
            if (word != null && !(words.Length > 1 && int.TryParse(words[1], out frames)))
                frames = 1;
            // Keys stay held for all the frames of this line and are let go after them.
            if (word != null && Enum.TryParse(word, out KeyCode key))
                Input.Held.Add(key);
            else if (word != null && !Click(word))
            {
                // An unknown word runs no frame and prints no screen.
                Console.WriteLine($"no live behaviour has {word}");
                continue;
            }
            for (var i = 0; i < frames && !Engine.Quit; i++)
                Engine.Frame();
            Input.Held.Clear();
            if (!Engine.Quit)
                Print();
        }
    }

    // A UI button's click: the public method of that name on every live behaviour that has one.
    static bool Click(string method)
    {
        // Only parameterless public methods declared on the behaviour's own class count, so
        // inherited MonoBehaviour members cannot be clicked. The list is built before any call, as
        // a click may create or destroy objects.
        var clicks = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Select(b => (b, m: b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
            .Where(c => c.m != null).ToList();
        clicks.ForEach(c => c.m.Invoke(c.b, null));
        return clicks.Count > 0;
    }

    static void Print()
    {
        Console.WriteLine($"scene {Engine.Loaded}, timeScale {Time.timeScale}");
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var p = o.transform.position;
            // TrimEnd drops the trailing space left by an object without Text.
            Console.WriteLine($"  {o.name} {o.tag} {p.x:0.00} {p.y:0.00} {o.transform.rotation.eulerAngles.z:0} {o.GetComponent<Text>()?.text}".TrimEnd());
        }
    }
}
