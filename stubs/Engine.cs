// Stand-in for the Unity engine's frame loop, scenes, messages, coroutines and time (the host engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine;

public static class Engine
{
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    internal static List<GameObject> s_Objects = new List<GameObject>();
    internal static List<Object> s_Destroys = new List<Object>();
    internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
    internal static List<Invocation> s_Invokes = new List<Invocation>();
    internal static bool s_Building, s_Template;
    internal static int s_Frame;
    static string s_Scene;
    static AsyncOperation s_Load;
    static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

    internal class Invocation
    {
        public MonoBehaviour m_Owner;
        public string m_Name;
        public float m_Due, m_Rate;
    }

    /// <summary>
    /// Only Awake, Start, Update, OnGUI and OnDestroy are sent by this stub; Unity also calls
    /// FixedUpdate, LateUpdate, OnEnable and OnDisable, which are never invoked here.
    /// </summary>
    public static void Step(float dt = 0.02f)
    {
        s_Frame++;
        // An async load reports 0.9 one frame before it runs.
        if (s_Scene != null && s_Load.progress < 0.9f)
            s_Load.progress = 0.9f;
        else if (s_Scene != null)
            Load();

        Time.deltaTime = dt * Time.timeScale;
        Time.time += Time.deltaTime;

        var live = Live();
        foreach (var b in live.Where(b => !b.m_Started && Active(b)))
        {
            b.m_Started = true;
            if (Call(b, "Start") is IEnumerator routine)
                StartCoroutine((MonoBehaviour)b, routine);
        }
        foreach (var b in live.Where(b => b.m_Started && Active(b)))
            Call(b, "Update");

        // A coroutine here keeps running while its owner's GameObject is inactive and stops only
        // once the owner is destroyed; Unity stops coroutines when the object is deactivated.
        foreach (var c in s_Coroutines.ToArray().Where(c => c.m_Owner && !c.m_Done && c.Ready))
            c.Run();
        s_Coroutines.RemoveAll(c => c.m_Done || !c.m_Owner);

        s_Invokes.RemoveAll(i => !i.m_Owner);
        foreach (var i in s_Invokes.ToArray().Where(i => Time.time >= i.m_Due && s_Invokes.Contains(i)))
        {
            if (i.m_Rate < 0f)
                s_Invokes.Remove(i);
            i.m_Due += i.m_Rate;
            Call(i.m_Owner, i.m_Name);
        }

        GUI.s_Lines.Clear();
        // OnGUI runs once per frame in this stub, whereas Unity calls it once per GUI event,
        // several times a frame.
        foreach (var b in Live().Where(Active))
            Call(b, "OnGUI");
        GUI.s_Click = null;

        for (var i = 0; i < s_Destroys.Count; i++)
            Kill(s_Destroys[i]);
        s_Destroys.Clear();
    }

    public static string ScreenText() =>
        string.Join("\n", Scene<Text>().Where(t => t.enabled).Select(t => t.text).Concat(GUI.s_Lines));

    internal static IEnumerable<T> Scene<T>() => s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components).OfType<T>();

    static List<Behaviour> Live() => Scene<Behaviour>().Where(b => b.enabled && b.m_Awoken).ToList();

    static bool Active(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

    internal static void Register(GameObject go)
    {
        go.m_Scene = true;
        s_Objects.Add(go);
    }

    internal static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

    internal static AsyncOperation ScheduleLoad(string name, bool async)
    {
        s_Scene = name;
        return s_Load = new AsyncOperation { progress = async ? 0f : 0.9f };
    }

    static void Load()
    {
        var name = s_Scene;
        s_Scene = null;
        s_Load.progress = 1f;
        s_Load.isDone = true;
        if (!scenes.TryGetValue(name, out var build))
        {
            Debug.LogError("Scene '" + name + "' is not in Engine.scenes");
            return;
        }
        foreach (var go in s_Objects.ToArray().Where(go => !Root(go).m_Keep))
            Kill(go);
        s_Building = true;
        build();
        s_Building = false;
        foreach (var b in Scene<Behaviour>().ToArray().Where(b => !b.m_Awoken))
            Awake(b);
    }

    internal static void Awake(Behaviour b)
    {
        b.m_Awoken = true;
        Call(b, "Awake");
    }

    internal static void AwakeTree(GameObject go)
    {
        foreach (var b in go.GetComponentsInChildren<Behaviour>().Where(b => !b.m_Awoken))
            Awake(b);
    }

    static void Kill(Object o)
    {
        if (!o)
            return;
        if (o is GameObject go)
        {
            foreach (Transform child in go.transform)
                Kill(child.gameObject);
            go.m_Components.ForEach(KillComponent);
            go.transform.SetParent(null);
            s_Objects.Remove(go);
        }
        else if (o is Component c)
        {
            KillComponent(c);
            c.gameObject.m_Components.Remove(c);
        }
        o.m_Destroyed = true;
    }

    static void KillComponent(Component c)
    {
        if (c is Behaviour b && b.m_Awoken)
            Call(b, "OnDestroy");
        c.m_Destroyed = true;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { m_Owner = owner };
        c.m_Stack.Push(routine);
        s_Coroutines.Add(c);
        c.Run();
        return c;
    }

    // Messages are found by name on the type or any base type, private ones included.
    internal static object Call(object target, string name, object value = null)
    {
        var key = (target.GetType(), name);
        if (!s_Methods.TryGetValue(key, out var method))
        {
            for (var t = key.Item1; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length < 2);
            s_Methods[key] = method;
        }
        var args = method?.GetParameters().Length == 1 ? new[] { value } : null;
        return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

public class Coroutine
{
    internal MonoBehaviour m_Owner;
    internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    internal object m_Wait;
    internal float m_Until;
    internal int m_Frame;
    internal bool m_Done;

    // Whatever it waits for, a coroutine resumes no earlier than the next frame.
    internal bool Ready => Engine.s_Frame > m_Frame && (m_Wait is WaitForSeconds ? Time.time >= m_Until
        : m_Wait is AsyncOperation op ? op.isDone : !(m_Wait is WWW www) || www.isDone);

    // A yielded IEnumerator runs at once as a sub-routine; the outer one resumes when it ends.
    internal void Run()
    {
        while (m_Stack.Count > 0)
        {
            var e = m_Stack.Peek();
            if (!e.MoveNext())
                m_Stack.Pop();
            else if (e.Current is IEnumerator nested)
                m_Stack.Push(nested);
            else
            {
                m_Wait = e.Current;
                m_Frame = Engine.s_Frame;
                m_Until = Time.time + ((m_Wait as WaitForSeconds)?.m_Seconds ?? 0f);
                return;
            }
        }
        m_Done = true;
    }
}

public class YieldInstruction
{
}

public class WaitForSeconds : YieldInstruction
{
    internal float m_Seconds;

    public WaitForSeconds(float seconds)
    {
        m_Seconds = seconds;
    }
}

public class AsyncOperation : YieldInstruction
{
    public float progress;
    public bool isDone;
}

public static class Time
{
    /// <summary>
    /// These are plain writable fields in this stub; in Unity time and deltaTime are read-only.
    /// </summary>
    public static float time, deltaTime, timeScale = 1f;
}
