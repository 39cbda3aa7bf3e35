// Plain stand-in for the Unity engine: what src/ calls, and what a host needs to build scenes, run frames
// and feed input. It runs the scripts on a fixed frame time with a plain 2D physics; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;
#pragma warning disable CS0660, CS0661, CS9113

public class Object
{
    internal virtual bool dead => false;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public static GameObject Instantiate(GameObject original)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.SetActive(original.activeSelf);
        copy.transform.position = original.transform.position;
        // Copies only this object's own components, shallowly, and none of its children, unlike
        // Unity, which clones the children as well.
        foreach (var c in original.components.Skip(1))
        {
            var component = (Component)c.MemberwiseClone();
            (component.gameObject, component.woken, component.started) = (copy, false, false);
            copy.components.Add(component);
        }
        return copy;
    }

    // At the end of the frame, with its children and pending invokes.
    public static void Destroy(GameObject gameObject) => GameObject.doomed.Add(gameObject);

    public static void DontDestroyOnLoad(GameObject gameObject) => gameObject.kept = true;
}

public class GameObject : Object
{
    internal static List<GameObject> all = new();
    internal static HashSet<GameObject> doomed = new();
    internal List<Component> components = new();
    internal bool kept, destroyed;
    internal override bool dead => destroyed;

    public string name, tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); all.Add(this); }

    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only sets the flag; no OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// Matches the whole name only, whereas Unity also accepts a path with slashes.
    /// </summary>
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    internal void Send(string message, object argument) { foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(message, argument); }
}

public class Component : Object
{
    internal bool woken, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    internal override bool dead => gameObject.dead;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component { public Vector3 position; public Transform parent; }

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Application.invokes.Add(new Application.Call { behaviour = this, method = methodName, at = Application.time + time, rate = repeatRate });

    // Messages reach private methods by name, with or without their argument.
    internal void Send(string message, object argument = null)
    {
        var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
    }
}

public static class Application
{
    internal class Call { public MonoBehaviour behaviour; public string method; public float at, rate; }
    internal static List<Call> invokes = new();
    static string next;

    // Host side: scenes by name, frame time, clock, scene loaded.
    public static Dictionary<string, Action> scenes = new();
    /// <summary>
    /// Fixed at 0.02 s for every frame, where Unity's varies with the frame rate.
    /// </summary>
    public const float deltaTime = 0.02f;
    public static float time;
    public static string loadedLevelName;

    // At the end of the frame.
    public static void LoadLevel(string name) => next = name;

    public static void Frame()
    {
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.woken)) { b.woken = true; b.Send("Awake"); }
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started)) { b.started = true; b.Send("Start"); }
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.started)) b.Send("Update");
        // Physics runs once per frame after Update, not in a fixed-step loop ahead of Update as in
        // Unity.
        Rigidbody2D.Step();
        time += deltaTime;
        foreach (var call in invokes.ToArray().Where(c => c.at <= time + 0.001f && !c.behaviour.dead))
        {
            if (call.rate > 0) call.at += call.rate; else invokes.Remove(call);
            call.behaviour.Send(call.method);
        }
        Input.mouseDown = false;
        if (next != null) GameObject.doomed.UnionWith(GameObject.all.Where(g => !g.kept));
        foreach (var g in GameObject.all)
            for (var t = g.transform; t is not null; t = t.parent) g.destroyed |= GameObject.doomed.Contains(t.gameObject);
        GameObject.all.RemoveAll(g => g.destroyed);
        invokes.RemoveAll(c => c.behaviour.dead);
        GameObject.doomed.Clear();
        if (next == null) return;
        loadedLevelName = next;
        next = null;
        scenes[loadedLevelName]();
    }
}

public class Rigidbody2D : Component
{
    static readonly HashSet<(Collider2D, Collider2D)> touching = new();

    /// <summary>
    /// Bodies have no gravity and keep their velocity between hits, unlike Unity's default gravity
    /// scale of 1.
    /// </summary>
    public Vector2 velocity;

    // In steps of at most 0.1, so that no body passes through a brick or a wall.
    internal static void Step()
    {
        var colliders = Object.FindObjectsOfType<BoxCollider2D>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            var own = body.GetComponent<BoxCollider2D>();
            int steps = 1 + (int)(Math.Max(Math.Abs(body.velocity.x), Math.Abs(body.velocity.y)) * Application.deltaTime / 0.1f);
            for (int i = 0; i < steps; i++)
            {
                float d = Application.deltaTime / steps;
                body.transform.position += new Vector3(body.velocity.x * d, body.velocity.y * d, 0);
                foreach (var other in colliders)
                    if (own != null && own.enabled && other.enabled && other.gameObject != body.gameObject) body.Meet(own, other);
            }
        }
    }

    // On a new overlap: OnTriggerEnter2D with a trigger; else the body bounces out along the axis
    // of least overlap, then OnCollisionEnter2D. Both objects get the message.
    void Meet(BoxCollider2D own, BoxCollider2D other)
    {
        float dx = transform.position.x - other.transform.position.x, dy = transform.position.y - other.transform.position.y;
        float ox = (own.size.x + other.size.x) / 2 - Math.Abs(dx), oy = (own.size.y + other.size.y) / 2 - Math.Abs(dy);
        if (ox <= 0 || oy <= 0) { touching.Remove((own, other)); return; }
        if (!touching.Add((own, other))) return;
        if (own.isTrigger || other.isTrigger)
        {
            gameObject.Send("OnTriggerEnter2D", other);
            other.gameObject.Send("OnTriggerEnter2D", own);
            return;
        }
        float sx = dx < 0 ? -1 : 1, sy = dy < 0 ? -1 : 1;
        if (ox < oy) { transform.position += new Vector3(sx * ox, 0, 0); velocity.x = sx * Math.Abs(velocity.x); }
        else { transform.position += new Vector3(0, sy * oy, 0); velocity.y = sy * Math.Abs(velocity.y); }
        gameObject.Send("OnCollisionEnter2D", new Collision2D());
        other.gameObject.Send("OnCollisionEnter2D", new Collision2D());
    }
}

public class Collider2D : Behaviour { public bool isTrigger; }

public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

/// <summary>
/// Carries no contacts or colliders, unlike Unity's Collision2D.
/// </summary>
public class Collision2D { }

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    /// <summary>
    /// The first active camera, with no check of the MainCamera tag that Unity uses.
    /// </summary>
    public static Camera main => Object.FindObjectOfType<Camera>();

    // Orthographic: the screen is 2 * orthographicSize high around the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float height = orthographicSize, width = height * Screen.width / Screen.height;
        var c = transform.position;
        return new Vector3(c.x + (2 * position.x / Screen.width - 1) * width, c.y + (2 * position.y / Screen.height - 1) * height, c.z + position.z);
    }
}

public class AudioClip : Object { }

public class Sprite : Object { }

// Sounds only keep whether they play.
public class AudioSource : Behaviour
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    /// <summary>
    /// Plays nothing, whereas Unity creates a temporary object to play the clip.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
}

public class SpriteRenderer : Behaviour { public Sprite sprite; }

public class ParticleSystem : Component
{
    public bool isPlaying = true;
    public void Stop() => isPlaying = false;
}

public struct Touch { public Vector2 position; }

// Set by the host: a click in this frame, the mouse, the touches held.
public static class Input
{
    public static bool mouseDown;
    public static Vector3 mousePosition;
    public static Touch[] touches = new Touch[0];

    /// <summary>
    /// Only button 0 can report a press, whereas Unity also tracks buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
}

/// <summary>
/// Writable fields so that a host can set the size; Unity's are read-only.
/// </summary>
public static class Screen { public static int width = 720, height = 1280; }

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Random
{
    static readonly System.Random generator = new();
    public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public class HeaderAttribute(string header) : Attribute;

public class TooltipAttribute(string tooltip) : Attribute;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}
