using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host;

public class Game
{
    public const float Step = 1f / 30f;
    const string Usage = "usage: click TARGET METHOD [ARG] | drag DX DY | wait SECONDS | show | quit";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public Game(int width = 1080, int height = 1920, int seed = 0)
    {
        StubRuntime.Reset();
        ResetStatics(typeof(OS.OffshoreSafetyManager).Assembly);
        UnityEngine.Random.InitState(seed);
        Screen.SetResolution(width, height, false);
        SceneManager.Register("Intro", Scenes.BuildIntro);
        SceneManager.Register("Sea", SeaScene.Build);
        SceneManager.LoadScene("Intro");
        StubRuntime.Frame(Step);
        StubRuntime.Frame(Step);
    }

    static void ResetStatics(Assembly assembly)
    {
        foreach (var type in assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer != null) RunInitializer(type.TypeInitializer);
        }
    }

    static void RunInitializer(ConstructorInfo initializer)
    {
        var method = new DynamicMethod("cctor", null, Type.EmptyTypes, initializer.Module, true);
        var il = method.GetILGenerator();
        il.Emit(OpCodes.Call, initializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    public void Run(string line)
    {
        Execute(line ?? "");
    }

    void Execute(string line)
    {
        var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "drag" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, Inv, out var dx) && float.TryParse(words[2], NumberStyles.Float, Inv, out var dy):
                Drag(dx, dy);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, Inv, out var seconds):
                Wait(seconds);
                break;
            case "show":
                StubRuntime.Out.Write(Show());
                break;
            case "quit":
                break;
            default:
                StubRuntime.Out.WriteLine(Usage);
                break;
        }
    }

    public void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Step);
        for (int i = 0; i < frames; i++) StubRuntime.Frame(Step);
    }

    void Drag(float dx, float dy)
    {
        var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        StubRuntime.SetPointer(start, true);
        StubRuntime.Frame(Step);
        for (int i = 1; i <= 6; i++)
        {
            StubRuntime.SetPointer(start + new Vector3(dx * i / 6f, dy * i / 6f, 0), true);
            StubRuntime.Frame(Step);
        }
        StubRuntime.SetPointer(start + new Vector3(dx, dy, 0), false);
        StubRuntime.Frame(Step);
    }

    void Click(string target, string method, string arg)
    {
        var es = EventSystem.current;
        if (es != null && !es.enabled)
        {
            StubRuntime.Out.WriteLine("click ignored");
            return;
        }
        var live = StubRuntime.AllObjects().ToList();
        var components = live.SelectMany(o => o.GetComponents<Component>())
            .Where(c => c != null && c.GetType().Name == target)
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).Take(1).ToList();
        if (components.Count == 0)
            components = live.Where(o => o.activeInHierarchy && o.name == target)
                .SelectMany(o => o.GetComponents<Component>())
                .Where(c => c != null && Find(c, method, arg) != null).ToList();
        if (components.Count == 0)
        {
            StubRuntime.Out.WriteLine($"click: no {target} with {method}");
            return;
        }
        foreach (var c in components)
        {
            var m = Find(c, method, arg);
            if (m == null)
            {
                StubRuntime.Out.WriteLine($"click: {target} has no method {method}");
                continue;
            }
            try
            {
                var ps = m.GetParameters();
                var args = ps.Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : Default(p.ParameterType)).ToArray();
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                StubRuntime.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                StubRuntime.LogException(e);
            }
        }
        StubRuntime.Frame(Step);
    }

    static MethodInfo Find(Component c, string method, string arg)
    {
        var ms = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method).ToList();
        return ms.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? ms.FirstOrDefault(m => m.GetParameters().Length >= (arg == null ? 0 : 1));
    }

    static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return bool.Parse(s);
        if (t == typeof(int)) return int.Parse(s, Inv);
        if (t == typeof(float)) return float.Parse(s, Inv);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return System.Convert.ChangeType(s, t, Inv);
    }

    public string Show()
    {
        var sb = new StringBuilder();
        sb.Append("scene ").AppendLine(SceneManager.GetActiveScene().name);
        var objects = StubRuntime.AllObjects().Where(o => o.activeInHierarchy).ToList();
        foreach (var cam in objects.SelectMany(o => o.GetComponents<Camera>()).Where(c => c.enabled))
        {
            var p = cam.transform.position;
            sb.AppendLine(string.Format(Inv, "camera {0} ({1:0.##}, {2:0.##}, {3:0.##}) size {4:0.##}", Path(cam.transform), p.x, p.y, p.z, cam.orthographicSize));
        }
        var ordered = new List<GameObject>();
        foreach (var root in objects.Where(o => o.transform.parent == null)) Walk(root.transform, ordered);
        foreach (var o in ordered)
            foreach (var t in o.GetComponents<TMP_Text>())
                sb.Append(Path(o.transform)).Append(": ").AppendLine((t.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        foreach (var o in ordered)
            foreach (var b in o.GetComponents<Button>())
                sb.Append(Path(o.transform)).AppendLine(b.interactable ? " [button]" : " [disabled]");
        return sb.ToString();
    }

    static void Walk(Transform t, List<GameObject> into)
    {
        if (!t.gameObject.activeInHierarchy) return;
        into.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), into);
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
