// Test helper: starts a scene through the host's builders and runs the frame loop, pressing keys
// as a player would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Clears the engine, loads data/ once and starts the scene.</summary>
    public static void Start(string scene, int seed = 1)
    {
        EngineLoop.Reset();
        UnityEngine.Random.InitState(seed);
        GameHost.Init();
        SceneManager.LoadScene(scene);
        EngineLoop.Step();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 60000)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            EngineLoop.Step();
        }
        Assert.True(condition(), "条件が満たされませんでした");
    }

    /// <summary>Presses a key for one frame, then lets a few frames pass.</summary>
    public static void Press(KeyCode key, int after = 2)
    {
        Input.Press(key);
        Frames(1 + after);
    }
}

public static class Run
{
    /// <summary>Loads data/ without starting a scene.</summary>
    public static void Data()
    {
        EngineLoop.Reset();
        GameHost.Init();
    }

    /// <summary>Runs frames until the UniTask is done and returns its result.</summary>
    public static T Wait<T>(Cysharp.Threading.Tasks.UniTask<T> task)
    {
        var awaiter = task.GetAwaiter();
        for (int i = 0; i < 6000 && !awaiter.IsCompleted; i++)
        {
            EngineLoop.Step();
        }
        return awaiter.GetResult();
    }
}
