using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the player's scene with its own commands, each test with a PlayerPrefs file of its own.</summary>
static class Play {
    /// <summary>A new run of the player on fresh PlayerPrefs holding these keys and values, one frame in.</summary>
    public static void Begin(params string[] prefs) {
        PlayerPrefs.path = Path.GetTempFileName();
        for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
        Application.LoadScene(Program.BuildScene);
        Run("frames 1");
    }

    /// <summary>Runs player commands; returns what they and the game printed.</summary>
    public static string Run(params string[] commands) {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try {
            foreach (var command in commands) Program.Execute(command, output);
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Click(string buttonText) => Run("click " + buttonText, "frames 1");

    public static void UntilGaming() {
        for (int i = 0; i == 0 || i < 3000 && Creator.state != Creator.GameState.Gaming; i++) Run("frames 1");
        Assert.Equal(Creator.GameState.Gaming, Creator.state);
    }

    /// <summary>A solved size-3 cube in play: the Load of a save that moves nothing.</summary>
    public static void SolvedCube() {
        Begin("uname", "Alice", "save1_3", "");
        Click("Load");
        UntilGaming();
    }

    /// <summary>Two clicks, on a world point and then another, and the time the turn takes.</summary>
    public static string Turn(Vector3 from, Vector3 to) => Run(
        $"aim {from.x} {from.y} {from.z}", "press Fire1", "frames 1", "release Fire1",
        $"aim {to.x} {to.y} {to.z}", "press Fire1", "frames 1", "release Fire1", "frames 40");

    /// <summary>Holds the right button while the pointer moves by dx, dy, then lets the camera settle.</summary>
    public static void Orbit(float dx, float dy) => Run("mouse 640 360", "frames 1", "press Fire2",
        $"mouse {640 + dx} {360 + dy}", "frames 1", "release Fire2", "frames 40");

    public static bool Shows(string line) => GUI.lines.Contains(line);

    public static Transform Piece(string name) => GameObject.Find(name).transform;

    /// <summary>Every piece's position and facing, by name.</summary>
    public static System.Collections.Generic.Dictionary<string, (Vector3, Vector3, Vector3)> Poses() =>
        GameObject.FindGameObjectsWithTag("Player").ToDictionary(p => p.name, p => (p.transform.position, p.transform.forward, p.transform.right));

    public static Vector3[] Pieces() => GameObject.FindGameObjectsWithTag("Player").Select(p => p.transform.position).ToArray();
}
