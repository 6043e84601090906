// Host program standing in for Unity's player: runs the frames, plays the strip's animation event and does the typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// IsOpen as read on the previous Frame, so Frame can tell its false-to-true change; Start
    /// clears it so an IsOpen already true on the first strip frame counts as an opening.
    /// </summary>
    static bool wasOpen;

    /// <summary>
    /// Order matters: the directory exists before EngineHost is given its path, and the scenes are
    /// registered before LoadScene(0) asks for index 0, which Scenes.Register maps to the Loading
    /// scene.
    /// </summary>
    public static void Start(string persistentDir)
    {
        Directory.CreateDirectory(persistentDir);
        EngineHost.SetPaths(AppContext.BaseDirectory, persistentDir);
        Scenes.Register();
        wasOpen = false;
        EngineHost.LoadScene(0);
    }

    /// <summary>
    /// True only when the controller declares a parameter of that name and it reads true; the Any
    /// check keeps GetBool from being asked for a name the controller lacks, so a missing parameter
    /// counts as false.
    /// </summary>
    static bool Param(Animator a, string name)
    {
        return a.parameters.Any(p => p.name == name) && a.GetBool(name);
    }

    // One frame, then the strip's clip event: opening the ScrollHolder (IsOpen false -> true) or its "Refresh" trigger calls RefreshScrollFromAnimation.
    public static void Frame()
    {
        EngineHost.Frame();
        GameObject holder = EngineHost.FindPath("3DScroll/ScrollHolder");
        if (holder == null)
        {
            return;
        }
        Animator a = holder.GetComponent<Animator>();
        bool open = Param(a, "IsOpen"), refresh = Param(a, "Refresh");
        if (refresh)
        {
            // Clearing the trigger makes one Refresh give one refresh: set before frame 1, it
            // reads true there and is reset, so frame 2 reads false.
            a.ResetTrigger("Refresh");
        }
        // Read as (open && !wasOpen) || refresh: IsOpen true on two frames in a row refreshes on
        // the first only, while a Refresh trigger refreshes whatever IsOpen is.
        if (open && !wasOpen || refresh)
        {
            holder.GetComponent<ScrollMenager>().RefreshScrollFromAnimation();
        }
        wasOpen = open;
    }

    /// <summary>
    /// The first word picks the command and rest is the text after it with inner spaces kept, so
    /// tap and show take paths containing spaces. Any exception is logged, with a reflection
    /// wrapper unwrapped to the called method's own exception, and the line then answers an empty
    /// string.
    /// </summary>
    public static string Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        try
        {
            output = a.Length == 0 ? "" : Do(a, line.Trim().Substring(a[0].Length).Trim());
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
        if (output.Length > 0)
        {
            Console.WriteLine(output);
        }
        return output;
    }

    static string Do(string[] a, string rest)
    {
        switch (a[0])
        {
            case "frames":
                // A missing count runs one frame; zero or a negative count runs none, and text
                // that is not a whole number throws into Run's catch.
                for (int i = a.Length > 1 ? int.Parse(a[1]) : 1; i > 0; i--)
                {
                    Frame();
                }
                return "";
            case "tap":
                GameObject g = EngineHost.FindPath(rest);
                Collider col = g == null ? null : g.GetComponent<Collider>();
                if (col == null)
                {
                    return "error: no object with a collider at " + rest;
                }
                // Picks the first camera whose culling mask has the object's layer bit: for a
                // strip card on layer 10, the 3DCamera mask leaves 1 << 10 out while
                // UiCameraScroll's mask has it.
                Camera cam = Camera.allCameras.FirstOrDefault(c => (c.cullingMask & 1 << g.layer) != 0);
                if (cam == null)
                {
                    return "error: no camera shows layer " + g.layer;
                }
                Vector3 s = cam.WorldToScreenPoint(col.bounds.center);
                Vector3 p = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 0);
                // A negative z means the point is behind the camera; the x and y tests keep the
                // rounded pixel within 0..width-1 and 0..height-1.
                if (s.z < 0 || p.x < 0 || p.y < 0 || p.x >= Screen.width || p.y >= Screen.height)
                {
                    return "error: " + rest + " is off the screen, at " + p.x + " " + p.y;
                }
                Press(p, p, 0);
                return "tap " + p.x + " " + p.y;
            case "drag":
                // drag x1 y1 x2 y2 [n], parsed with invariant culture; fewer than four numbers
                // throws into Run's catch, and a fifth value is truncated to a whole frame count,
                // ten when absent.
                float[] v = a.Skip(1).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                Press(new Vector3(v[0], v[1], 0), new Vector3(v[2], v[3], 0), v.Length > 4 ? (int)v[4] : 10);
                return "";
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                Frame();
                return "";
            case "send":
                return Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
            case "show":
                return Show(rest);
        }
        return "error: unknown command " + a[0];
    }

    // Mouse down at one point (one frame), moved to the other over n frames, up (one frame).
    static void Press(Vector3 from, Vector3 to, int n)
    {
        EngineHost.mousePosition = from;
        EngineHost.SetMouseButton(0, true);
        Frame();
        // With n 10 the pointer sits 10%, 20% and so on up to 100% of the way on the ten move
        // frames, twelve frames in all; with n 0 the loop does not run and nothing divides by n.
        for (int i = 1; i <= n; i++)
        {
            EngineHost.mousePosition = Vector3.Lerp(from, to, (float)i / n);
            Frame();
        }
        EngineHost.SetMouseButton(0, false);
        Frame();
    }

    static object Arg(Type t, string s)
    {
        if (t == typeof(PointerEventData))
        {
            return new PointerEventData(null);
        }
        if (s.StartsWith("@"))
        {
            GameObject g = EngineHost.FindPath(s.Substring(1));
            object o = t == typeof(GameObject) ? g : g.GetComponent(t);
            return o ?? throw new ArgumentException(s);
        }
        return t.IsEnum ? Enum.Parse(t, s, true) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // Calls METHOD (a method or property setter, private included) on a component of the object, as a UI event, animation event or UnitySendMessage would.
    static string Send(string path, string method, string arg)
    {
        if (method == "InAppPurchased")
        {
            return "error: InAppPurchased is the store's report of a sale, and the billing stand-in answers unpaid";
        }
        GameObject g = EngineHost.FindPath(path);
        if (g == null)
        {
            return "error: no object " + path;
        }
        // Candidates are every instance method of that name, public or not, on every component, so
        // a property setter is reached by its accessor name such as set_Value. A method qualifies
        // when its parameter count matches the typed argument or its one parameter is a
        // PointerEventData. OrderBy puts string-parameter methods last, so with SetValue(float)
        // and SetValue(string) the text 3 goes to the float one.
        var calls = g.GetComponents<Component>()
            .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method).Select(m => (c, m)))
            .Where(x => x.m.GetParameters().Length == (arg == null ? 0 : 1) || x.m.GetParameters().Length == 1 && x.m.GetParameters()[0].ParameterType == typeof(PointerEventData))
            .OrderBy(x => x.m.GetParameters().Any(p => p.ParameterType == typeof(string)));
        // Only the first candidate whose arguments convert is called; an exception thrown inside
        // it is logged and still counts as handled, so no later candidate runs.
        foreach (var (c, m) in calls)
        {
            object[] args;
            try
            {
                args = m.GetParameters().Select(p => Arg(p.ParameterType, arg)).ToArray();
            }
            catch (Exception)
            {
                continue;
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return "";
        }
        return "error: no method " + method + (arg == null ? "()" : "(" + arg + ")") + " on " + path;
    }

    static string Mat(Material m)
    {
        if (m == null)
        {
            return "null";
        }
        // Lists the name and colour, _BaseColor only where the shader has it, then each of the
        // four textures that is set, by name.
        string s = m.name + " color=" + m.color + (m.HasProperty("_BaseColor") ? " _BaseColor=" + m.GetColor("_BaseColor") : "");
        foreach (string p in new[] { "_MainTex", "_BumpMap", "_DetailNormal", "_OcclusionMap" })
        {
            s += m.GetTexture(p) == null ? "" : " " + p + "=" + m.GetTexture(p).name;
        }
        return s;
    }

    public static string Show(string path)
    {
        GameObject g = EngineHost.FindPath(path);
        if (g == null)
        {
            return "error: no object " + path;
        }
        StringBuilder sb = new StringBuilder(path + (g.activeInHierarchy ? " active" : g.activeSelf ? " inactive (parent)" : " inactive"));
        foreach (Component c in g.GetComponents<Component>())
        {
            // Arms are tried top to bottom, so LineRenderer must stay above Renderer or its point
            // count would never show; components matching no arm, such as Transform, are left out.
            // Animator float and int parameters show their values and every other type, triggers
            // included, is read through GetBool.
            string s = c switch
            {
                Text t => "\"" + t.text + "\" font=" + (t.font == null ? "null" : t.font.name) + " color=" + t.color,
                Camera cm => "depthTextureMode=" + cm.depthTextureMode,
                Image i => "sprite=" + (i.sprite == null ? "null" : i.sprite.name) + " color=" + i.color + " enabled=" + i.enabled + " fillAmount=" + i.fillAmount,
                TextMesh t => "\"" + t.text + "\"",
                LineRenderer l => "points=" + l.positionCount,
                Renderer r => "enabled=" + r.enabled + " " + string.Join(" | ", r.sharedMaterials.Select(Mat)),
                Animator an => string.Join(" ", an.parameters.Select(p => p.name + "=" + (p.type == AnimatorControllerParameterType.Float ? an.GetFloat(p.name)
                    : p.type == AnimatorControllerParameterType.Int ? an.GetInteger(p.name) : (object)an.GetBool(p.name)))),
                Slider sl => "value=" + sl.value,
                InputField f => "\"" + f.text + "\"",
                Button b => "interactable=" + b.interactable,
                _ => null
            };
            if (s != null)
            {
                sb.Append("\n  " + c.GetType().Name + " " + s);
            }
        }
        return sb.ToString();
    }
}
