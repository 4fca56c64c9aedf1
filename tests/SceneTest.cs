using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, with helpers to run frames, build objects and read the
/// log.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
    }

    protected static void Run(int frames, float seconds = 0.02f)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(seconds);
        }
    }

    /// <summary>
    /// The example's level scene after its first frame.
    /// </summary>
    protected static Level Start()
    {
        Level level = Level.Build();
        Engine.Step();
        return level;
    }

    /// <summary>
    /// The level with its five passengers spawned, boarded and seated in bus 0.
    /// </summary>
    protected static Level Board()
    {
        Level level = Start();
        level.Buses[0].SpawnPassanger();
        Run(50);
        return level;
    }

    protected static T Add<T>(string name, Vector3 position = default(Vector3), Transform parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = position;
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
