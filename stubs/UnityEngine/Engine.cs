// Stand-in for the Unity engine, which these machines lack: scenes, frames, time, input, saved prefs.
// Engine is the stand-in's own door for the host program, which registers scenes and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    internal class Call { public MonoBehaviour behaviour; public string method; public float due, every; }

    // The live objects of the loaded scene, children included; prefabs are not among them.
    public static readonly List<GameObject> Objects = new List<GameObject>();
    public static string Loaded { get; private set; }
    public static bool Quit { get; internal set; }
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static string pending;
    internal static float time;
    internal static readonly List<Call> calls = new List<Call>();
    internal static readonly List<(GameObject obj, float due)> doomed = new List<(GameObject, float)>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static void Register(string name, Action build) => scenes[name] = build;

    // Takes a template out of the scene: it is not updated, found or collided, only copied.
    public static GameObject Prefab(GameObject obj)
    {
        Objects.Remove(obj);
        foreach (var child in obj.transform.children)
            Prefab(child.gameObject);
        return obj;
    }

    // One frame of 1/60 s of game time, scaled by Time.timeScale.
    public static void Frame()
    {
        time += Time.timeScale / 60;
        var behaviours = Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
        foreach (var b in behaviours.Where(b => !b.started && Runs(b)))
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in behaviours.Where(b => b.started && Runs(b)))
            b.Send("Update");
        Collide();
        calls.RemoveAll(c => c.behaviour == null);
        foreach (var c in calls.Where(c => c.due <= time).ToArray())
        {
            if (c.every > 0)
                c.due += c.every;
            else
                calls.Remove(c);
            c.behaviour.Send(c.method);
        }
        foreach (var d in doomed.Where(d => d.due <= time).ToArray())
        {
            doomed.Remove(d);
            Kill(d.obj);
        }
        if (pending == null)
            return;
        foreach (var o in Objects.ToArray())
            Kill(o);
        calls.Clear();
        doomed.Clear();
        Loaded = pending;
        pending = null;
        scenes[Loaded]();
    }

    static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

    /// <summary>
    /// Any two overlapping boxes report contact here, with no Rigidbody2D needed, whereas Unity's
    /// 2D physics reports contacts only when one of the pair has a Rigidbody2D.
    /// </summary>
    static void Collide()
    {
        var boxes = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider2D>()).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (var i = 0; i < boxes.Length; i++)
            for (var j = i + 1; j < boxes.Length; j++)
            {
                BoxCollider2D a = boxes[i], b = boxes[j];
                Vector3 p = a.transform.position, q = b.transform.position;
                if (a.gameObject == b.gameObject || Math.Abs(p.x - q.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(p.y - q.y) >= (a.size.y + b.size.y) / 2)
                    continue;
                now.Add((a, b));
                if (touching.Contains((a, b)))
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        touching = now;
    }

    static void Send(GameObject obj, string method, object arg)
    {
        foreach (var b in obj.GetComponents<MonoBehaviour>())
            b.Send(method, arg);
    }

    static void Kill(GameObject obj)
    {
        if (obj == null)
            return;
        obj.destroyed = true;
        obj.components.ForEach(c => c.destroyed = true);
        obj.transform.children.ForEach(c => Kill(c.gameObject));
        Objects.Remove(obj);
    }
}

public static class Time
{
    public static float timeScale = 1;
}

/// <summary>
/// Only four keys are defined, whereas Unity's KeyCode names every key.
/// </summary>
public enum KeyCode { W, A, S, D }

public static class Input
{
    // The keys that the host holds down.
    public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
    public static bool GetKey(KeyCode key) => Held.Contains(key);
}

public static class Application
{
    // The scene is swapped at the end of the frame.
    public static void LoadLevel(string name) => Engine.pending = name;
    public static void Quit() => Engine.Quit = true;
}

// Kept as key=value lines in a plain text file in the working folder.
public static class PlayerPrefs
{
    const string path = "PlayerPrefs.txt";

    static Dictionary<string, string> Read() => File.Exists(path)
        ? File.ReadLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    static void Write(string key, string value)
    {
        var prefs = Read();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static void SetInt(string key, int value) => Write(key, value.ToString());
    /// <summary>
    /// Ints and strings share one text value per key here, so GetInt reads digits saved by
    /// SetString; Unity keeps the two kinds apart.
    /// </summary>
    public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
    public static void SetString(string key, string value) => Write(key, value);
    public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : "";
}
