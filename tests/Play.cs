/*
 * Gives each test a fresh start of a scene, a command runner and probes of the scene and printed
 * output. Start resets the host, the current level, shared page data and purchases before loading.
 * Because this state is static, the tests are not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A play from the example: a fresh start of the scene, the typed commands, and what was printed.
public abstract class Play
{
    /// <summary>
    /// Receives everything written to Console after Start.
    /// </summary>
    protected StringWriter printed = new StringWriter();

    static Play()
    {
        Scenes.Register();
    }

    protected void Start(string scene, params string[] purchases)
    {
        Host.Reset();
        UnlockManager.currentLv = 1;
        BasePageManager.sharedData.Clear();
        PluginManager.Instance.ClearPurchasesForTest();
        foreach (string purchase in purchases)
            PluginManager.Instance.SetPurchasedForTest(purchase);
        // Redirected before loading, so output from the scene's start is captured.
        Console.SetOut(printed);
        Host.LoadScene(scene);
    }

    protected void Run(string commands)
    {
        // Commands are not trimmed, so no spaces may surround the ';'.
        foreach (string line in commands.Split(';'))
            Program.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Shown(string name)
    {
        return Host.Find(name) != null;
    }

    protected int Count(string line)
    {
        // Matches whole lines exactly; a trailing carriage return would stop a match.
        return printed.ToString().Split('\n').Count(printedLine => printedLine == line);
    }
}
