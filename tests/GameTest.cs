using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the host does, over its own PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        File.Delete(prefsFile);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Engine.Reset();
        ResetStatics();
    }

    /// <summary>The values the static fields had before any game code ran (a type initializer runs only once).</summary>
    static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();

    /// <summary>The game's static fields back to their start values, as a new process has them.</summary>
    static void ResetStatics()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var type in typeof(GameContext).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (var f in type.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                if (!startValues.TryGetValue(f, out var value)) startValues[f] = value = f.GetValue(null);
                f.SetValue(null, value is Array array ? array.Clone() : value);
            }
        }
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(prefsFile);
    }

    /// <summary>Sets saved values, then starts the game from scene 0.</summary>
    protected void Boot(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Host.Program.Boot();
    }

    /// <summary>Quits (PlayerPrefs are saved) and starts the game again over the same file, as a new process would.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        Engine.Reset();
        ResetStatics();
        Host.Program.Boot();
    }

    protected static string Run(string command) => Host.Program.Run(command);

    protected static int SceneIndex => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Runs frames until the scene is loaded, failing after the given seconds.</summary>
    protected static void WaitForScene(int index, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && SceneIndex != index; i++) Engine.Frame();
        Assert.Equal(index, SceneIndex);
    }
}
