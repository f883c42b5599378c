using System;
using System.IO;
using System.Reflection;
using FENRIREX;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty stand-in scene, since the scene is global.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Reset();
        FENRIREXDebug.LogLevel = DebugLogLevels.Normal;
        TSEffectsGroup.SelectIsAlsoHover = false;
    }

    protected static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Sets a serialized private field, as scene loading would.
    /// </summary>
    protected static void SetSerialized(object target, string field, object value)
    {
        Type type = target.GetType();
        FieldInfo info = null;
        while (info == null)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            type = type.BaseType;
        }
        info.SetValue(target, value);
    }

    protected static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step(deltaTime);
        }
    }

    /// <summary>
    /// Runs the action and returns what it wrote to the console (Debug writes there).
    /// </summary>
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return captured.ToString();
    }
}
