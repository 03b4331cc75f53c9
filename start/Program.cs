// The start: plays the host's part. It builds the scene (stubs/Scene.cs), runs Unity's frame
// loop and turns typed lines into a player's input; see README.md for the lines.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Root of the built scene; PathOf stops below it, and Look measures pet positions from it.
    /// </summary>
    static Transform canvas;

    // A new scene over the prefs as they are now; the game starts on the first frame.
    public static void Begin()
    {
        // Set before the scene is built so that any Parse or ToString relying on the current
        // culture reads and writes numbers the same way on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        canvas = Scene.Build().cav;
    }

    static bool Visible(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return false;
        for (; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0) return false;
        return true;
    }

    /// <summary>
    /// Names below the canvas are joined by '/', so the money text gives gameScence/up/money.
    /// </summary>
    static string PathOf(Transform t) => t.parent == canvas || t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static System.Collections.Generic.List<Transform> Shown() => Scene.Walk(canvas).Where(Visible).ToList();

    /// <summary>
    /// The pet number is compared as text: tap pet 3 finds the first shown pet whose Nober prints
    /// as 3, and the result is null if no shown pet matches.
    /// </summary>
    static Pet FindPet(string nob) =>
        Shown().Select(t => t.GetComponent<Pet>()).FirstOrDefault(p => p != null && p.Nober + "" == nob);

    // Canvas point (centre 0 0) to a screen point.
    static Vector2 Screen(float x, float y) => new Vector2(x + 640, y + 360);

    // Runs one typed line and returns what it prints.
    public static string Do(string line)
    {
        // Empty entries are dropped, so extra spaces between words do not shift the arguments.
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        var inv = CultureInfo.InvariantCulture;
        switch (w[0])
        {
            case "wait":
                // Engine.Run rounds to whole 0.02 s frames, so wait 1 runs 50 frames.
                Engine.Run(double.Parse(w[1], inv));
                return "";
            case "look":
                return Look();
            case "tap" when w.Length == 3 && w[1] == "pet":
            case "drag" when w.Length == 4:
                // tap pet N and drag N x y share this path; the pet number is the third word for a
                // tap and the second for a drag.
                bool drag = w[0] == "drag";
                var pet = FindPet(w[drag ? 1 : 2]);
                if (pet == null) return "no pet " + line + "\n";
                // The pet's world position serves as the screen point, because the canvas sits at
                // (640, 360) with scale 1.
                var at = (Vector2)pet.transform.position;
                pet.OnPointerDown(new PointerEventData { position = at });
                // drag 3 100 -50 releases at screen (740, 310); a tap releases where it pressed.
                var to = new PointerEventData { position = drag ? Screen(float.Parse(w[2], inv), float.Parse(w[3], inv)) : at };
                if (drag) pet.OnDrag(to);
                pet.OnPointerUp(to);
                if (drag) pet.OnEndDrag(to);
                return "";
            case "tap" when w.Length == 2:
                // A control matches by its whole path or by a trailing part after '/'. Of several
                // matches, the last in depth-first order wins, so tap back picks the last shown
                // .../back.
                var hit = Shown().LastOrDefault(t => (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null)
                    && (PathOf(t) == w[1] || PathOf(t).EndsWith("/" + w[1])));
                if (hit == null) return "nothing to tap: " + w[1] + "\n";
                var toggle = hit.GetComponent<Toggle>();
                // Flipping isOn fires the toggle's onValueChanged listeners.
                if (toggle != null) toggle.isOn = !toggle.isOn;
                else hit.GetComponent<Button>().onClick.Invoke();
                return "";
        }
        return "unknown line: " + line + "\n";
    }

    // What is on screen: texts, buttons, sliders, toggles, then the pets.
    public static string Look()
    {
        var sb = new StringBuilder();
        foreach (var t in Shown())
        {
            var text = t.GetComponent<Text>();
            // Empty texts, and texts faded to alpha 0.01 or less, are left out.
            if (text != null && text.color.a > 0.01f && text.text != "") sb.Append(PathOf(t)).Append(": ").Append(text.text).Append('\n');
            if (t.GetComponent<Button>() != null) sb.Append("[").Append(PathOf(t)).Append("]\n");
            var slider = t.GetComponent<Slider>();
            if (slider != null) sb.Append(PathOf(t)).Append(": ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) sb.Append(PathOf(t)).Append(": ").Append(toggle.isOn ? "on" : "off").Append('\n');
            var pet = t.GetComponent<Pet>();
            if (pet != null)
                sb.Append("pet ").Append(pet.Nober).Append(" at ").Append((Vector2)(t.position - canvas.position))
                  .Append(" head ").Append(t.Find("head").GetComponent<Image>().color)
                  .Append(" legs ").Append(t.Find("leg").GetComponent<Image>().color).Append('\n');
        }
        return sb.ToString();
    }

    public static void Main(string[] args)
    {
        var file = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
        Console.OutputEncoding = Encoding.UTF8;
        // Prefs are loaded before the scene is built and written back once, after the last input
        // line.
        PlayerPrefs.Load(file);
        Begin();
        for (string line; (line = Console.ReadLine()) != null;) Console.Write(Do(line));
        PlayerPrefs.Save(file);
    }
}
