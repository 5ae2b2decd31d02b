// Stand-in for the Unity engine's object model (the host engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool m_Destroyed;

    public virtual string name { get; set; }

    static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;

    // A destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => Alive(o);
    public override bool Equals(object other) => this == other as Object;
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj) => Engine.s_Destroys.Add(obj);

    /// <summary>
    /// Any object here marks its root, so the whole tree survives a load; Unity applies this only
    /// to root GameObjects or to components on them.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => Engine.Root(target as GameObject ?? ((Component)target).gameObject).m_Keep = true;

    public static T Instantiate<T>(T original) where T : Object
    {
        // Only a GameObject can be cloned in this stub: a component as original gives no object to
        // clone and the call throws, while Unity copies the component's GameObject and returns the
        // copied component.
        var go = Clone(original as GameObject, null);
        if (!Engine.s_Building)
            Engine.AwakeTree(go);
        return (T)(object)go;
    }

    static GameObject Clone(GameObject src, Transform parent)
    {
        var go = (GameObject)src.MemberwiseClone();
        go.m_Keep = false;
        go.m_Components = new List<Component>();
        Engine.Register(go);
        foreach (var c in src.m_Components)
        {
            // Fields are copied shallowly, so a reference to another object in the source
            // hierarchy still points at the source; Unity remaps such references to the matching
            // copies.
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = go;
            go.m_Components.Add(copy);
            if (copy is Behaviour b)
                b.m_Awoken = b.m_Started = false;
            if (copy is Transform t)
            {
                go.transform = t;
                t.m_Children = new List<Transform>();
                t.m_Parent = null;
                t.SetParent(parent);
            }
        }
        foreach (Transform child in src.transform)
            Clone(child.gameObject, go.transform);
        return go;
    }

    public static T FindObjectOfType<T>() where T : Object => Engine.Scene<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Scene<T>().ToArray();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class SerializeField : Attribute
{
}

public class CreateAssetMenu : Attribute
{
}

public class GameObject : Object
{
    public int layer;
    public Transform transform;
    internal List<Component> m_Components = new List<Component>();
    internal bool m_Active = true, m_Scene, m_Keep;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        transform.gameObject = this;
        m_Components.Add(transform);
        if (!Engine.s_Template)
            Engine.Register(this);
        foreach (var type in components.Where(t => t != typeof(RectTransform)))
            AddComponent(type);
    }

    public bool activeSelf => m_Active;

    public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        m_Active = value;
        if (value && m_Scene && !Engine.s_Building)
            Engine.AwakeTree(this);
    }

    internal Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        m_Components.Add(c);
        if (c is Behaviour b && m_Scene && activeInHierarchy && !Engine.s_Building)
            Engine.Awake(b);
        return c;
    }

    public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        if (!includeInactive && !activeInHierarchy)
            return new T[0];
        return m_Components.OfType<T>().Concat(transform.m_Children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    /// <summary>
    /// A missing receiver passes silently in this stub; Unity logs an error by default when no
    /// component has the method.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var b in m_Components.OfType<Behaviour>().ToArray())
            Engine.Call(b, methodName, value);
    }

    /// <summary>
    /// Only an exact name match is found; Unity also accepts a path with '/' to reach a child.
    /// </summary>
    public static GameObject Find(string name) => Engine.s_Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool m_Awoken, m_Started;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

    // A negative rate marks a one-shot Invoke.
    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Name = methodName, m_Due = Time.time + time, m_Rate = repeatRate });

    public void CancelInvoke() => Engine.s_Invokes.RemoveAll(i => i.m_Owner == this);

    public void CancelInvoke(string methodName) => Engine.s_Invokes.RemoveAll(i => i.m_Owner == this && i.m_Name == methodName);
}

// Positions are world positions only: a parent does not move its children.
public class Transform : Component, IEnumerable
{
    public Vector3 position, localScale = Vector3.one, eulerAngles;
    internal Transform m_Parent;
    internal List<Transform> m_Children = new List<Transform>();

    public Transform parent { get => m_Parent; set => SetParent(value); }

    public void SetParent(Transform parent)
    {
        m_Parent?.m_Children.Remove(this);
        m_Parent = parent;
        parent?.m_Children.Add(this);
    }

    public int childCount => m_Children.Count;

    public Transform GetChild(int index) => m_Children[index];

    // Roots keep no sibling order here: index 0, and moving them does nothing.
    public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);

    public void SetSiblingIndex(int index)
    {
        if (m_Parent == null)
            return;
        m_Parent.m_Children.Remove(this);
        m_Parent.m_Children.Insert(Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
    }

    public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 anchorMin, anchorMax;
}
