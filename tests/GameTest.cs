/*
 * Base for the level tests: Start writes the given lines to a fresh temp file named by
 * PLAYERPREFS, resets statics, loads a scene, runs one frame and zeroes axes, space and tilt. Run
 * sends typed commands to Commands.Run and returns only what they printed on the redirected
 * console. Shared console and statics are why parallel tests are switched off.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as example/ does, with its own saved-scores file, and runs typed commands.</summary>
public abstract class GameTest
{
    private readonly StringWriter output = new StringWriter();

    protected readonly string prefsFile = Path.GetTempFileName();

    protected void Start(int scene, params string[] savedPrefs)
    {
        // Invariant culture, so decimals print with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        File.WriteAllLines(prefsFile, savedPrefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        Console.SetOut(output);
        // These statics outlast earlier tests, so they are reset before the scene loads.
        MainMenuManager.TraktorSelected = TraktorBrand.NONE;
        Animation321GO.IS_RUNNING_ANIMATION_321GO = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineLoop.Frame();
        Run("axis Vertical 0", "axis Horizontal 0", "space up", "tilt 0");
    }

    /// <summary>Everything printed since the test began.</summary>
    protected string Printed => output.ToString();

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = Printed.Length;
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
        return Printed.Substring(start);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
