// Stand-in for the Unity engine, which these machines lack: objects, components and behaviours,
// with only the members that the game's scripts and its host program call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        var copy = Copy(original, null, map);
        // References inside the copy to the original's own parts point at the copy's parts.
        foreach (var c in map.Values.OfType<MonoBehaviour>())
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var own))
                    f.SetValue(c, own);
        copy.name = original.name + "(Clone)";
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
        map[original] = copy;
        map[original.transform] = copy.transform;
        copy.transform.parent = parent;
        copy.transform.local = original.transform.local;
        copy.transform.localTurn = original.transform.localTurn;
        foreach (var c in original.components.Skip(1))
        {
            var k = c.Clone();
            k.gameObject = copy;
            copy.components.Add(k);
            map[c] = k;
        }
        foreach (var child in original.transform.children)
            Copy(child.gameObject, copy.transform, map);
        return copy;
    }

    /// <summary>
    /// Only a GameObject can be destroyed here, whereas Unity's Destroy takes any Object, including
    /// a component.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0)
    {
        if (obj != null)
            Engine.doomed.Add((obj, Engine.time + t));
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal bool active = true;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// No OnEnable or OnDisable message is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    static IEnumerable<GameObject> Live => Engine.Objects.Where(o => o.activeInHierarchy);
    public static GameObject Find(string name) => Live.FirstOrDefault(o => o.name == name);
    /// <summary>
    /// A tag that is not defined gives null here, or an empty array in the next method, whereas
    /// Unity throws.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Live.FirstOrDefault(o => o.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    /// <summary>
    /// This is a shallow copy of every field, private and unserialized ones included, so lists are
    /// shared with the original; Unity's Instantiate copies only serialized fields and duplicates
    /// lists.
    /// </summary>
    internal virtual Component Clone() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    /// <summary>
    /// This is a plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's
    /// property.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.calls.Add(new Engine.Call { behaviour = this, method = methodName, due = Engine.time + time, every = repeatRate });

    // Unity calls Start, Update and the collision messages by name, private or public.
    internal void Send(string method, object arg = null)
    {
        var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
    }

    internal override Component Clone()
    {
        var copy = (MonoBehaviour)base.Clone();
        copy.started = false;
        return copy;
    }
}

public class Transform : Component
{
    internal Vector3 local;
    internal Quaternion localTurn = Quaternion.identity;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    // Children keep their offset and turn from the parent; setting the parent keeps the world place.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            var (p, r) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            (position, rotation) = (p, r);
        }
    }

    public Vector3 position
    {
        get => parent == null ? local : parent.position + parent.rotation * local;
        set => local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localTurn : parent.rotation * localTurn;
        set => localTurn = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
}
