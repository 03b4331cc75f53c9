/*
 * Info holds one message: its text, the transform it points at, a type, and how many seconds it
 * shows. Game's info list holds these records. Tool holds static helpers. Some turn stored date
 * strings into second differences, and others sum a transform's offsets up to a parent or clear
 * children. The rest keep the mating rate table, load prefabs under the canvas, build colors from
 * 0–255 values, and read a price from a button's text.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class Info
{
    Transform target;
    float time;
    string str;
    int type;
    /// <summary>
    /// Shown for 4 seconds unless a time is given. Pet passes 5 or 7 for its longer tips.
    /// </summary>
    public Info(string info,Transform target,int type = 0,float time = 4)
    {
        Info_str = info;
        Target = target;
        Type = type;
        Time = time;
    }
    public Transform Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
        }
    }
    public int Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;

        }
    }

    public string Info_str
    {
        get
        {
            return str;
        }
        set
        {
            str = value;
        }
    }
    public float Time
    {
        get
        {
            return time;
        }
        set
        {
            time = value;
            
        }
    }
}

public class Tool : MonoBehaviour
{
    /// <summary>
    /// Rate rows, built on the first getCombinRate call and shared by every caller after that.
    /// </summary>
    static ArrayList list = null;
    public static float getSecondToNow(string begin_time)
    {
        // Seconds from begin_time until now, positive for past times. The string must parse as a
        // date, so "-" placeholders have to be checked first.
        return (float)(DateTime.Now-DateTime.Parse(begin_time)).TotalSeconds;
    }

    public static float getSecond(string time1,string time0)//time1-time0
    {
        // Positive when time1 is later: ("12:10","12:00") gives 600.
        return (float)(DateTime.Parse(time1)-DateTime.Parse(time0)).TotalSeconds;
    }

    public int activeTime_second(string eat_time)
    {
        return 0;
    }
    public static void addBt_act(Transform bt)
    {
        bt.GetComponent<Button>().onClick.AddListener(
        delegate{
            Game.instance.buttonDown(bt.gameObject);
        });
    }
    /// <summary>
    /// Adds local positions up the hierarchy until it reaches parent, checking at most 5 ancestors.
    /// Example: (10,0) under a node at (0,-100) under the canvas gives (10,-100). Scale and
    /// rotation are ignored.
    /// </summary>
    public static Vector3 get_coord(Transform tr,Transform parent = null)
    {
        Vector3 res = tr.localPosition;
        if(parent == null)
            parent = Game.instance.cav;
        Transform its = tr;
        for(int i = 0,len = 5;i < len;++i)
        {
            if(its.parent != parent)
            {
                res += its.parent.localPosition;
                its = its.parent;
            }
            else
            {
                break;
            }
        }
        return res;
    }
    public static void clearChild(Transform par,bool imm = false)
    {
        if(!imm)
        {
            // Destroy is deferred to the end of the frame, so the child count and indices stay
            // valid in a forward loop.
            int n = par.childCount;
            for(int i = 0;i < n;++i)
            {
                GameObject.Destroy(par.GetChild(i).gameObject);
            }
        }
        else
        {
            // DestroyImmediate removes each child at once, so the loop walks backward to keep the
            // remaining indices valid.
            int i = par.childCount-1;
            for(; i >= 0;--i)
            {
                GameObject.DestroyImmediate(par.GetChild(i).gameObject);
            }
        }
    }

    public static Vector3 getCombinRate(int g0,int g1)
    {
        if(list == null)
        {
            list = new ArrayList(3);
            Vector3 r0 = new Vector3(38,8,4);
            Vector3 r1 = new Vector3(10,30,10);
            Vector3 r2 = new Vector3(6,10,34);
            list.Add(r0);
            list.Add(r1);
            list.Add(r2);
        }
        // g0 and g1 must each be 0, 1 or 2. Each row sums to 50, so the result sums to 100, which
        // createEgg treats as percentages.
        return (Vector3)list[g0]+(Vector3)list[g1];
    }
    public static Transform loadTr(string name)
    {
        GameObject obj = Instantiate ( Resources.Load (name) ) as GameObject;
        Transform tr = obj.transform;
        obj.name = name;
        tr.SetParent(Game.instance.cav);
        // SetParent keeps world scale by default, so local scale is reset to one under the canvas.
        tr.localScale = Vector2.one;
        return tr;
    }
    public static Color getColor(float r,float g,float b,float a = 255)
    {
        // Example: (200,255,204) gives about (0.784, 1, 0.8, 1).
        return new Color(r/255,g/255,b/255,a/255);
    }
    public static int getBtMoney(Transform tr)
    {
        string str_t = tr.GetChild(0).GetComponent<Text>().text;
        // Drops the first character of the first child's text and parses the rest as an integer.
        // The rest must be digits only, or int.Parse throws.
        return int.Parse(str_t.Substring(1,str_t.Length-1));
    }
}
