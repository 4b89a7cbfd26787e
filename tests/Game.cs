// Test helper: a fresh data folder and a fresh engine with the start's scenes, driven by the
// start's commands; everything the engine prints is kept in Output.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "minigolf-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();

    protected Game()
    {
        Directory.CreateDirectory(DataFolder);
        Application.persistentDataPath = DataFolder;
        Engine.Out = output;
        Scenes.Start();
    }

    protected static GameController GC => GameController.control;
    protected static MainMenuControl Menu => MainMenuControl.control;
    protected static HudManagment Hud => HudManagment.control;
    protected static GameObject Ball => GameController.control.currentBall;

    protected string Output => output.ToString();

    /// <summary>Runs the start's commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) Commands.Run(command);
        return output.ToString().Substring(from);
    }

    protected string Screen() => Run("screen");

    protected string File(string name) => Path.Combine(DataFolder, name);

    /// <summary>The tutorial counts as seen, as after a first game.</summary>
    protected static void NoTutorial()
    {
        GameData.savedData.tutorial = false;
        GameData.savedData.Save();
    }

    protected string StartGame(int players = 1, int course = 0) =>
        Run("press MainMenuControl.PlayerSetupSelect", "press MainMenuControl.LevelSetSelect " + players,
            "press MainMenuControl.LevelOptionsSelect " + course, "press MainMenuControl.StartGame", "wait 1");

    /// <summary>Touch the circle at the tee, a little down, back up, then up to y and release.</summary>
    protected string Swing(int upTo = 225) => Run("touch 400 116", "move 400 88", "move 400 98", "move 400 " + upTo, "release");

    /// <summary>Puts the current ball at p, at rest.</summary>
    protected static void Put(Vector3 p)
    {
        Ball.transform.position = p;
        Ball.rigidbody.velocity = Vector3.zero;
    }

    public void Dispose() => Directory.Delete(DataFolder, true);
}
