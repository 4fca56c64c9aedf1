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

    protected static T Add<T>(string name, Vector3 position = default(Vector3), Transform parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = position;
        return g.AddComponent<T>();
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
