using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a fresh save folder, an empty engine, the game's static fields as at launch and
/// the example's scenes registered.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Directory.CreateTempSubdirectory().FullName;

    static readonly (FieldInfo field, object value)[] launch = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral);
        })
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Application.persistentDataPath = saveFolder;
        Restart();
    }

    /// <summary>
    /// As when the program starts again with the same save folder.
    /// </summary>
    protected static void Restart()
    {
        Host.Reset();
        foreach (var (field, value) in launch)
            field.SetValue(null, value);
        Scenes.Register();
    }

    public void Dispose() { Directory.Delete(saveFolder, true); }

    protected string SaveFile { get { return Path.Combine(saveFolder, "playerInfo.dat"); } }

    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>
    /// Starts at scene 0 for its kept AdManager and AudioManager, then loads the level and lets its
    /// intro end, with no spawning.
    /// </summary>
    protected static GameManager StartLevel(int buildIndex = 4)
    {
        Host.LoadScene(0);
        Host.Step();
        Host.LoadScene(buildIndex);
        Host.Run(10.5f);
        WaveSpawner.spawnIsActive = false;
        return UnityEngine.Object.FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// A character of that kind from the level's own prefab, where the spawner would put one.
    /// </summary>
    protected static Movement Spawn(string kind, float x = 0f)
    {
        var prefab = UnityEngine.Object.FindObjectOfType<WaveSpawner>().AllCharacters.First(c => c.tag == kind);
        return UnityEngine.Object.Instantiate(prefab, new Vector3(x, -2f, 0f), Quaternion.identity).GetComponent<Movement>();
    }

    protected static void Tap(Movement character)
    {
        Host.Tap(character.transform.position);
        Host.Step();
    }

    protected static string Output(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return output.ToString();
    }
}
