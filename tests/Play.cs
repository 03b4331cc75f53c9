using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the start's own input lines, on a fresh scene and empty prefs.
static class Play
{
    public static string log;

    public static void New(bool intro = false)
    {
        PlayerPrefs.DeleteAll();
        if (!intro) PlayerPrefs.SetInt("flash0", 1);
        Restart();
    }

    public static void Restart()
    {
        Debug.output = new StringWriter();
        Host.Begin();
    }

    // Runs the lines; returns what the last one printed.
    public static string Do(params string[] lines)
    {
        string last = "";
        foreach (var line in lines) last = Host.Do(line);
        return last;
    }
    public static string Log => Debug.output.ToString();
}
