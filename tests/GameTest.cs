using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app afresh: no objects, no saved prefs, the game's statics at their
/// defaults, and what the game prints caught in output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Advertisement.result = ShowResult.Finished;
        foreach (var type in typeof(GameManager).Assembly.GetTypes())
            if (type.Namespace == null && !type.IsGenericTypeDefinition)
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Assert.DoesNotContain("Exception", output.ToString());
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    /// <summary>Carries out the typed commands as the host does; returns what the last one said.</summary>
    protected static string Play(params string[] commands)
    {
        string said = "";
        foreach (var command in commands) said = Host.Do(command);
        return said;
    }

    protected static GameObject Find(string name) { return Engine.All().First(go => go.name == name); }
    protected static bool Shown(string name) { return Engine.All().Any(go => go.name == name && go.activeInHierarchy); }
    protected static string Caption(string name) { return Find(name).GetComponent<Text>().text; }
    protected static bool Clickable(string name) { return Find(name).GetComponent<Button>().interactable; }

    /// <summary>Builds a scene as a scene load does, then runs the frame that loads it.</summary>
    protected static void Load(Action build)
    {
        Engine.AddScene(0, "Test", build);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }
}
