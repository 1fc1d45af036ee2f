using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's scene and clock are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at time 0.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
    }

    protected static GameObject Tagged(string name, string tag)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        return obj;
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
