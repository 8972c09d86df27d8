using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives example/'s scenes through the stand-in's host calls.
/// </summary>
static class Play
{
    static StringWriter log;

    public static void Start(string scene)
    {
        Setup.Register();
        Engine.Out = log = new StringWriter();
        Engine.StartGame();
        if (scene != "Menu")
        {
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }
    }

    public static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(keys);
    }

    // Down for one frame, then up.
    public static void Press(KeyCode key)
    {
        Engine.Frame(key);
        Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    public static T Find<T>(string name) => Find(name).GetComponent<T>();

    public static T[] All<T>() => Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    public static void MoveTo(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y);

    /// <summary>
    /// How many printed lines are exactly this text after the frame number.
    /// </summary>
    public static int Printed(string text) => log.ToString().Split('\n').Count(l => l.TrimEnd().EndsWith("] " + text));
}
