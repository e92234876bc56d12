// Stand-in for the Unity engine, which these machines lack: the components that the scripts use.
// Colliders are axis-aligned boxes that only report when they begin to overlap: not a physics engine.
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    Dictionary<string, bool> bools = new Dictionary<string, bool>();
    /// <summary>
    /// Stores any name; Unity warns about parameters its controller lacks.
    /// </summary>
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

    internal override Component Clone()
    {
        var copy = (Animator)base.Clone();
        copy.bools = new Dictionary<string, bool>(bools);
        return copy;
    }
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}
