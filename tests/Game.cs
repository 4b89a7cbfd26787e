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

    protected string Output => output.ToString();

    /// <summary>Runs the start's commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) Commands.Run(command);
        return output.ToString().Substring(from);
    }

    protected string File(string name) => Path.Combine(DataFolder, name);

    public void Dispose() => Directory.Delete(DataFolder, true);
}
