// The start: sets the data folder, builds scene 0 and runs one command a line from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".minigolf");
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Scenes.Start();
        bool echo = Console.IsInputRedirected;
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (echo) Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        return 0;
    }
}
