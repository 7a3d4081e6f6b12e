using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// Each test plays a fresh game through the host, with its own save folder and log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Directory.CreateTempSubdirectory("offshore-safety-").FullName;
    protected readonly StringWriter Log = new StringWriter();
    protected Game Game;

    protected GameTest()
    {
        Application.persistentDataPath = SaveDir;
        StubRuntime.Out = Log;
        Game = new Game();
    }

    /// <summary>Runs host commands.</summary>
    protected void Run(params string[] lines) => Array.ForEach(lines, Game.Run);

    /// <summary>Picks English, starts a new game past the tutorial and waits until the sea is set up.</summary>
    protected void StartNewGame(bool easy = false)
    {
        Run("click IntroSceneManager SetLanguage EN", "wait 1",
            "click IntroSceneManager PrepareNewGame " + easy, "wait 1",
            "click IntroSceneManager NewGame", "wait 3");
    }

    public void Dispose()
    {
        StubRuntime.Out = null;
        Directory.Delete(SaveDir, true);
    }
}
