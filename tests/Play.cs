using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the start's own input lines, on a fresh scene and empty prefs.
static class Play
{
    // A new game; without the intro unless asked. `set` edits the save before the start.
    public static void New(bool intro = false, Action set = null)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        if (!intro) PlayerPrefs.SetInt("flash0", 1);
        if (set != null) { Restart(); Do("wait 7"); set(); }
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

    public static string Ago(double hours) => DateTime.Now.AddHours(-hours).ToString();

    // Pet n's place on the canvas, as `look` prints it.
    public static Vector2 At(int n)
    {
        var m = Regex.Match(Do("look"), "pet " + n + @" at \((\S+), (\S+)\)");
        return m.Success ? new Vector2(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value)) : new Vector2(9999, 9999);
    }

    public static string DragOnto(int n, int other)
    {
        var p = At(other);
        return Do("drag " + n + " " + p.x + " " + p.y);
    }
}
