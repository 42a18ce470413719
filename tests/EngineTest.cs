using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in is static like the engine (clock, loop, console), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh loop and captures the console that Debug writes to.</summary>
public abstract class EngineTest : IDisposable
{
    private readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    protected readonly StringWriter log = new StringWriter();

    protected EngineTest()
    {
        EngineLoop.Reset();
        Console.SetOut(log);
        Console.SetError(log);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
    }

    protected string[] Lines => log.ToString().Split(Environment.NewLine);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");
}
