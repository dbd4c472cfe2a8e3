// A plain stand-in for the Unity engine, written from the scripts' calls: objects, components and
// their copies. It plays no sound: a played clip is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable 660, 661 // Equals stays by reference, so collections tell objects apart.
public class Object
{
    public string name;

    internal virtual bool Destroyed => false;

    // A destroyed object compares equal to null.
    public static bool operator ==(Object x, Object y) => ReferenceEquals(x, y) || IsNull(x) && IsNull(y);
    public static bool operator !=(Object x, Object y) => !(x == y);
    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Destroyed;

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = GameObject.Copy(original, parent, copies);
        // References into the copied hierarchy are pointed at the copies.
        foreach (Component value in copies.Values.OfType<Component>())
        {
            for (Type type = value.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(value) is Object target && copies.TryGetValue(target, out Object mapped))
                    {
                        field.SetValue(value, mapped);
                    }
                }
            }
        }
        return copy;
    }

    /// <summary>
    /// Unlike Unity, which applies the rotation given, this stub ignores it and resets the copy's
    /// facing to +x; the copy has no parent.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Instantiate(original, null);
        copy.transform.position = position;
        copy.transform.right = new Vector3(1, 0, 0);
        return copy;
    }

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    internal bool destroyed;

    public Transform transform { get; private set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal override bool Destroyed => destroyed;

    GameObject(string name)
    {
        this.name = name;
        Engine.scene.Add(this);
    }

    // A RectTransform among the components takes the place of the plain Transform.
    public GameObject(string name, params Type[] components) : this(name)
    {
        transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
        foreach (Type type in components)
        {
            if (type != typeof(RectTransform))
            {
                AddComponent(type);
            }
        }
    }

    internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
        copies[original] = copy;
        foreach (Component component in original.components)
        {
            copy.components.Add((Component)(copies[component] = component.Copy(copy)));
        }
        copy.transform = (Transform)copies[original.transform];
        copy.transform.parent = parent;
        foreach (Transform child in original.transform.children)
        {
            Copy(child.gameObject, copy.transform, copies);
        }
        return copy;
    }

    // Leaves the running scene with its children: destroyed, or kept as a prefab asset.
    internal void Leave(bool destroy)
    {
        destroyed = destroy;
        Engine.scene.Remove(this);
        transform.children.ForEach(child => child.gameObject.Leave(destroy));
    }

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Exists(required.type.IsInstanceOfType))
            {
                AddComponent(required.type);
            }
        }
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => (T)(object)components.Find(component => component is T);

    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's behaviours, which
    /// this stub never does.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    internal override bool Destroyed => gameObject.destroyed;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Copies the field values; a copy is not yet placed in the hierarchy, nor started.
    internal Component Copy(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        if (copy is Transform transform)
        {
            transform.children = new List<Transform>();
            transform.parentTransform = null;
        }
        if (copy is MonoBehaviour behaviour)
        {
            behaviour.started = false;
        }
        return copy;
    }
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();
    internal Transform parentTransform;

    /// <summary>
    /// A plain field that ignores the parent: moving a parent leaves its children where they are,
    /// whereas Unity's position is the world position, which follows the parents.
    /// </summary>
    public Vector3 position;
    // The facing; the stand-in keeps no other rotation.
    public Vector3 right = new Vector3(1, 0, 0);

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    /// <summary>
    /// Always the sizeDelta here; in Unity the rect's size also adds the anchors' span of the
    /// parent, so the two agree only when the anchors meet.
    /// </summary>
    public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Start and Update are found by name, as the engine does.
    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public float pitch = 1;

    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"plays {clip.name}, pitch {pitch:0.##}, volume {volumeScale:0.##}");
}

public class SerializeField : Attribute
{
}

public class HeaderAttribute(string header) : Attribute
{
    public string header = header;
}

public class RequireComponent(Type type) : Attribute
{
    public Type type = type;
}
