/*
 * Base class for the scene tests. It wraps the Host verb runner and the engine object lookups in
 * short static helpers, and captures console output so tests can count logged events. Test
 * parallelization is turned off for the assembly because the console writer, PlayerPrefs and the
 * configuration singleton are all process-wide.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs and a freshly loaded scene, driven through the host's verbs.
public abstract class SceneTest
{
    /// <summary>
    /// Takes all console output of one test; Logged searches it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    protected SceneTest(string scene)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        GameConfiguration.instance = new GameConfiguration();
        // Redirected before the load so that messages written while the scene starts are counted
        // too.
        System.Console.SetOut(log);
        Run("load " + scene);
    }

    /// <summary>
    /// Runs the verbs in order, one Host line each.
    /// </summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static float Fill(string name)
    {
        return Find(name).GetComponent<Image>().fillAmount;
    }

    /// <summary>
    /// Searches every engine object by name, so an object that has been destroyed counts as
    /// missing.
    /// </summary>
    protected static bool Exists(string name)
    {
        return Engine.Objects().Any(g => g.name == name);
    }

    /// <summary>
    /// Counts non-overlapping literal matches of the line, since Regex.Escape turns off pattern
    /// characters.
    /// </summary>
    protected int Logged(string line)
    {
        return Regex.Matches(log.ToString(), Regex.Escape(line)).Count;
    }
}
