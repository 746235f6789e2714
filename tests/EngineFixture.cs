using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: every in-process test class joins this collection, so none run
// at the same time.
[CollectionDefinition("engine")]
public class EngineCollection
{
}

// A clean world for each in-process test: no scene objects but the kept ones, play mode, default
// remote config, a fresh map and its own PlayerPrefs file.
public abstract class EngineTest : IDisposable
{
    static EngineTest()
    {
        Engine.RegisterScene("Empty", () => { });
    }

    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected EngineTest()
    {
        Application.isPlaying = true;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.Reload();
        SayKit.gameConfig = new SayKitGameConfig();
        typeof(TileMapManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        if (SoundSingleton.Instance != null)
        {
            UnityEngine.Object.Destroy(SoundSingleton.Instance.gameObject);
        }
        SceneManager.LoadScene("Empty");
        Engine.Step();
        if (UnityEngine.Object.FindObjectOfType<ItemManager>() == null)
        {
            new GameObject("ItemManager").AddComponent<ItemManager>();
        }
    }

    public void Dispose()
    {
        Application.isPlaying = true;
        File.Delete(prefs);
    }

    protected static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Host.SceneKit.Add<T>(name, parent, active);

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, "expected " + expected + ", got " + actual);
    }
}
