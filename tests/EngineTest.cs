using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The engine stand-in keeps its objects and the screen in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for a test: creates GameObjects, sets serialized fields as the loader
/// would, runs frames, and destroys what the test made.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly List<GameObject> m_Created = new List<GameObject>();

    protected GameObject New(string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        m_Created.Add(go);
        return go;
    }

    protected static void SetField(object target, string name, object value)
    {
        var field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        field.SetValue(target, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, value) : value);
    }

    protected static void Frames(int count, float deltaTime = 1 / 60f)
    {
        for (int i = 0; i < count; i++)
            EngineHost.RunFrame(deltaTime);
    }

    protected static bool FramesUntil(Func<bool> done, double seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            EngineHost.RunFrame(1 / 60f);
            Thread.Sleep(2);
        }
        return done();
    }

    public void Dispose()
    {
        foreach (var go in m_Created)
            UnityEngine.Object.Destroy(go);
    }
}

/// <summary>
/// Takes the console's output and error until disposed.
/// </summary>
public sealed class ConsoleCapture : StringWriter
{
    readonly TextWriter m_Out = Console.Out;
    readonly TextWriter m_Error = Console.Error;

    public ConsoleCapture()
    {
        Console.SetOut(this);
        Console.SetError(this);
    }

    protected override void Dispose(bool disposing)
    {
        Console.SetOut(m_Out);
        Console.SetError(m_Error);
        base.Dispose(disposing);
    }
}
