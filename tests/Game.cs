using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

// Plays the example's scenes with typed commands, as a user would, and returns what was printed.
static class Game
{
    // From the start, in the Menu scene.
    public static string Start(params string[] commands) => Printed(() =>
    {
        Program.Start();
        Play(commands);
    });

    /// <summary>
    /// Carries on from whatever state the last Start or Run left, so a test can check the scenes
    /// between steps.
    /// </summary>
    public static string Run(params string[] commands) => Printed(() => Play(commands));

    // The words of the first row on screen, left to right.
    public static List<WordDisplay> FirstRow() =>
        Engine.Shown().Select(shown => shown.obj.GetComponent<WordDisplay>()).Where(word => word != null).Take(3).ToList();

    // Steers the car from the middle lane into the lane at x.
    public static string SteerTo(float x) => x > 0f ? "press D" : x < 0f ? "press A" : "wait 0";

    static void Play(string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    static string Printed(Action play)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            play();
        }
        finally
        {
            // Restored in finally so that a failing command still gives later tests the real
            // console.
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
