using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scene as the start does, with a save folder of its own.</summary>
public static class TestScene
{
    public static Main Start(string saveFolder = null)
    {
        Engine.DataPath = saveFolder ?? NewSaveFolder();
        Main main = SceneBuilder.Build();
        Engine.Run(1);
        return main;
    }

    public static string NewSaveFolder()
    {
        return Path.Combine(Path.GetTempPath(), "tapgame-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Runs commands of the start, e.g. "click SkillItem 0 LevelUp".</summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command.Split(' '));
        }
    }
}
