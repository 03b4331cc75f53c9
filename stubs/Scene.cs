// Stand-in for the Unity scene and prefabs, built in code as ../shared/scene.md lists them: the
// names, child order, components and tags that src/ looks up, with blank art. Every scene button
// is wired as the inspector would wire it (Tool.addBt_act), the sound toggle to Game.changeSound.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    static bool prefab;

    static Transform N(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.prefab = prefab;
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent);
        return go.transform;
    }

    static T C<T>(Transform t) where T : Component, new() => t.gameObject.AddComponent<T>();

    static Transform Img(Transform parent, string name, bool active = true)
    {
        var t = N(parent, name, active);
        C<Image>(t);
        return t;
    }

    static Transform Txt(Transform parent, string name, string text = "")
    {
        var t = N(parent, name);
        C<Text>(t).text = text;
        return t;
    }

    static Transform Bt(Transform parent, string name, string label = null, string tag = "Untagged")
    {
        var t = Img(parent, name);
        C<Button>(t);
        t.gameObject.tag = tag;
        if (label != null) Txt(t, "Text", label);
        return t;
    }

    // A slider: [0] Background, [1] Fill Area > [0] Fill.
    static Transform Bar(Transform parent, string name)
    {
        var t = N(parent, name);
        C<Slider>(t);
        Img(t, "Background");
        Img(N(t, "Fill Area"), "Fill");
        return t;
    }

    // Builds the scene and the prefabs, and returns the Game behaviour that Unity would start.
    public static Game Build()
    {
        Engine.Reset();
        prefab = false;
        var cav = N(null, "Canvas");
        cav.localPosition = new Vector3(640, 360);
        ((RectTransform)cav).rect = new Rect(1280, 720);

        var scene = N(cav, "gameScence");
        var up = N(scene, "up");
        Txt(up, "money", "$0");
        Bt(Bar(up, "food"), "buy_food");
        Bt(up, "farm", "饲养圈1");
        foreach (var name in new[] { "egg", "sell", "sell_spe", "handBook", "set", "showAd" }) Bt(up, name);
        Img(Bt(scene, "sleep"), "Image").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        var acts = N(N(scene, "mid"), "acts");
        var items = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            var act = N(acts, i + "");
            act.localPosition = new Vector3(1280 * i, 0);
            ((RectTransform)Img(act, "bc")).rect = new Rect(1280, 720);
            if (i == 0) Img(act, "eat").localPosition = new Vector3(-560, 0);
            items[i] = N(act, "items");
            C<GridLayoutGroup>(items[i]);
            Bt(act, "into" + (1 - i));
        }

        var flash = N(cav, "flash");
        Img(flash, "bc");
        var bc1 = Img(flash, "bc1", false);
        Img(bc1, "img");
        Txt(bc1, "text");

        var set = N(cav, "set", false);
        C<Toggle>(N(set, "sound")).onValueChanged.AddListener(on => Game.instance.changeSound());
        Bt(set, "clear");
        Bt(set, "back");

        var sn = N(cav, "sn", false);
        var info = N(sn, "info");
        foreach (var name in new[] { "grade", "weight", "heat" }) Txt(info, name);
        Bar(N(info, "hunger"), "Slider");
        foreach (var name in new[] { "life", "sex", "nob" }) Txt(info, name);
        Bt(sn, "sell_sn", "$0");
        Bt(sn, "heat_cont", "$500");
        Bt(sn, "back");

        var egg = N(cav, "egg", false);
        var bts = N(egg, "bts");
        for (int i = 0; i < 3; i++)
        {
            var b = N(bts, i + "");
            Bt(b, "egg" + i);
            Txt(b, "Text", "x0");
        }
        Txt(egg, "time");
        Txt(N(egg, "egging"), "Text");
        Bt(egg, "finish_egg", "");
        Bt(egg, "back");

        var farm = N(cav, "farm", false);
        var farms = N(farm, "items");
        for (int i = 0; i < 12; i++) Bt(farms, i + "", "饲养圈" + (i + 1), "farm");
        Bt(farm, "back");

        var sell = N(cav, "sell", false);
        var sellUp = N(sell, "up");
        for (int i = 0; i < 4; i++) Txt(Img(N(sellUp, i + ""), "Image"), "Text", "x0");
        Bt(sell, "sell0", "$500");
        Bt(sell, "sell1", "$1500");
        Bt(sell, "sell2", "$3000");
        Bt(sell, "buy_farm", "");
        Bt(sell, "iap", null, "iap");
        Bt(sell, "back");

        var spe = N(cav, "sell_spe", false);
        Txt(N(spe, "info"), "text");
        N(N(N(spe, "snView"), "Viewport"), "Content");
        Bt(spe, "sell_");
        Bt(spe, "backSell_spe");

        var book = N(cav, "handBook", false);
        for (int i = 0; i < 3; i++) N(book, "hb" + i);
        Bt(book, "backHB");

        Txt(N(cav, "alert", false), "Text");
        Txt(cav, "money_str").gameObject.SetActive(false);

        foreach (var b in Walk(cav)) if (b.GetComponent<Button>() != null) Tool.addBt_act(b);

        var host = N(null, "game");
        var game = C<Game>(host);
        game.cav = cav;
        game.gameScence = scene.gameObject;
        game.flash = flash;
        game.sn_items = items;
        game.sounds = new AudioClip[9];
        for (int i = 0; i < 9; i++) game.sounds[i] = new AudioClip { name = "sound" + i };
        game.auSources = new[] { C<AudioSource>(host) };
        Engine.Register(() =>
        {
            foreach (var grid in items) if (grid.GetComponent<GridLayoutGroup>() is var g && g.enabled) g.Layout();
        });

        BuildPrefabs();
        return game;
    }

    static void BuildPrefabs()
    {
        prefab = true;
        int[,] heads = { { 10, 9 }, { 2, 2 }, { 1, 2 } };
        for (int g = 0; g < 3; g++)
        {
            for (int s = 0; s < 2; s++)
                for (int h = 0; h < heads[g, s]; h++)
                {
                    var pet = Prefab(Img(null, "sn" + h), "grade" + g + "/" + s + "/sn" + h);
                    C<Pet>(pet);
                    Img(pet, "head");
                    C<Animator>(Img(pet, "leg"));
                }
            for (int s = 0; s < 2; s++)
                for (int h = 0; h < 15; h++) Resources.items["head/" + g + "/" + s + "/m" + h] = new Sprite { name = "m" + h };
            Prefab(Img(null, "egg" + g), "egg" + g);
            Prefab(Bt(null, "bian" + g), "bian" + g);
        }
        var head = Prefab(Bt(null, "head_img", null, "sell_spe"), "head_img");
        Txt(head, "Text");
        Txt(head, "Text");
        Prefab(Bt(null, "start_info"), "start_info");
        var help = Prefab(N(null, "help_info"), "help_info");
        Img(help, "hand");
        Img(help, "cir", false);
        Txt(help, "text");
        prefab = false;
    }

    static Transform Prefab(Transform t, string path)
    {
        Engine.roots.Remove(t.gameObject);
        Resources.items[path] = t.gameObject;
        return t;
    }

    // The object and all below it, depth first.
    public static System.Collections.Generic.IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (var c in Walk(t.GetChild(i))) yield return c;
    }
}
