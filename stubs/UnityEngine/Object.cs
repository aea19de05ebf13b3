// A plain stand-in for the Unity engine, written for this project from what the game calls; not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public string name { get; set; }

    // A destroyed object compares equal to null, as the game's checks expect.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        // Only GameObjects can be copied here; Unity can also instantiate a component together
        // with its object.
        GameObject copy = ((GameObject)(Object)original).Copy(parent);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return (T)(Object)copy;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public string tag = "Untagged";

    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// This stub only sets the flag; Unity also calls OnEnable or OnDisable on the scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Here Awake waits for the next Engine.Frame, whereas Unity calls it during AddComponent on an
    /// active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() => Attach(new T());

    private T Attach<T>(T component) where T : Component
    {
        component.gameObject = this;
        component.awoken = component.started = false;
        components.Add(component);
        return component;
    }

    // Copies the object with its components' field values and its children.
    internal GameObject Copy(Transform parent)
    {
        GameObject copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
        copy.transform.SetParent(parent);
        copy.transform.position = transform.position;
        copy.transform.localEulerAngles = transform.localEulerAngles;
        foreach (Component component in components.Where(c => c != transform))
        {
            copy.Attach(component.Clone());
        }
        foreach (Transform child in transform)
        {
            child.gameObject.Copy(copy.transform);
        }
        return copy;
    }
}

public class Component : Object
{
    internal bool awoken, started;

    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;

    /// <summary>
    /// This is a shallow copy, so a clone shares lists and other reference fields with its
    /// original; Unity copies serialized lists.
    /// </summary>
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);

    // Calls the script's own method of that name, private or not, if it has one.
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

// Positions are world positions: moving a parent does not move its children.
public class Transform : Component, IEnumerable
{
    private readonly List<Transform> children = new List<Transform>();

    public Vector3 position;

    public Vector3 localEulerAngles;

    public Transform parent { get; private set; }

    public Quaternion rotation
    {
        get => new Quaternion { eulerAngles = localEulerAngles };
        set => localEulerAngles = value.eulerAngles;
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}
