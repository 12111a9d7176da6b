// A plain stand-in for the Unity engine, not Unity itself: only the members that the game's scripts
// call, plus Engine, with which the example host builds scenes, runs frames and feeds input. It draws
// nothing and simulates no physics; what a player would see or hear is printed as one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static readonly List<string> log = new List<string>();
    public static bool quit;
    internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
    internal static readonly List<Timer> timers = new List<Timer>();
    internal static bool building;
    internal static object pendingLevel;
    static (string name, Action build)[] scenes;

    public static void Log(string line)
    {
        log.Add(line);
        Console.WriteLine(line);
    }

    /// <summary>Starts afresh: builds the prefabs (kept for Resources.Load), then scene 0.</summary>
    public static void Boot(Action buildPrefabs, params (string, Action)[] sceneList)
    {
        foreach (var g in objects) g.Kill();
        objects.Clear(); log.Clear(); timers.Clear(); prefabs.Clear();
        PlayerPrefs.ints.Clear(); Input.held.Clear(); Input.axes.Clear();
        Input.acceleration = default;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Time.frame = 0; quit = false; pendingLevel = null;
        building = true;
        buildPrefabs();
        building = false;
        foreach (var g in objects) prefabs[g.name] = g;
        objects.Clear();
        scenes = sceneList;
        Load(0);
    }

    static void Load(object level)
    {
        int i = level is string s ? Array.FindIndex(scenes, x => x.name == s) : (int)level;
        foreach (var g in objects.Where(g => !g.Root.kept).ToList()) g.Kill();
        objects.RemoveAll(g => g.destroyed);
        building = true;
        scenes[i].build();
        building = false;
        Log("scene: " + scenes[i].name);
        foreach (var g in objects.ToList()) g.Wake();
    }

    /// <summary>One frame: Start where due, Update, due invokes and coroutines, then destroys and a level load.</summary>
    public static void Frame()
    {
        Time.frame++;
        foreach (var g in objects.ToList()) g.Wake();
        foreach (var b in Live()) if (!b.started) { b.started = true; b.Call("Start"); }
        foreach (var b in Live()) if (b.started) b.Call("Update");
        foreach (var t in timers.ToList()) if (t.due <= Time.time + 0.001f && timers.Contains(t)) t.Fire();
        foreach (var g in objects.Where(g => g.dying).ToList()) g.Kill();
        objects.RemoveAll(g => g.destroyed);
        Input.held.Clear();
        if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; Load(l); }
    }

    static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
        .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed);

    internal static MethodInfo Method(Type t, string name) =>
        t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>Calls a script method; what it throws is printed and the frame goes on, as in Unity.</summary>
    internal static void Run(MethodInfo m, object target, object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
    }
}

internal class Timer
{
    public MonoBehaviour behaviour;
    public string method;
    public IEnumerator routine;
    public float due, repeat = -1;

    public void Fire()
    {
        if (repeat < 0 || behaviour.destroyed) Engine.timers.Remove(this);
        else due += repeat;
        if (behaviour.destroyed) return;
        if (routine != null) behaviour.Step(routine);
        else behaviour.Call(method);
    }
}

public class Object
{
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object other && this == other;
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name;

    /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
    public static void Destroy(Object o)
    {
        // Only a GameObject is marked for destruction; destroying a component does nothing in this
        // stub, while Unity removes that component.
        if (o is GameObject g && g != null) g.dying = true;
    }

    /// <summary>
    /// A component passed here throws an InvalidCastException in this stub, whereas Unity accepts
    /// it and keeps its game object.
    /// </summary>
    public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

    public static T FindObjectOfType<T>() where T : Object =>
        Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    /// <summary>Clones a GameObject with its components and tag, named as Unity names clones.</summary>
    public static Object Instantiate(Object original)
    {
        var source = (GameObject)original;
        // Unlike Unity's copy, this one gets no children and a new Transform at the origin with no
        // parent. Its components are shallow copies of the originals.
        var g = new GameObject(source.name + "(Clone)") { tag = source.tag };
        foreach (var c in source.components.Where(c => !(c is Transform)))
            g.Attach((Component)c.MemberwiseClone());
        g.Wake();
        return g;
    }
}

public class GameObject : Object
{
    public readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public readonly Transform transform;
    internal bool active = true, kept, dying;

    public GameObject(string name)
    {
        this.name = name;
        transform = Attach(new Transform());
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

    /// <summary>
    /// Only the flag changes in this stub. Awake for a newly active object waits for the next
    /// Frame, and OnEnable and OnDisable are never called, whereas Unity runs them during
    /// SetActive.
    /// </summary>
    public void SetActive(bool value) => active = value;

    public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);

    public T AddComponent<T>() where T : Component, new()
    {
        var c = Attach(new T());
        if (!Engine.building) Wake();
        return c;
    }

    internal T Attach<T>(T c) where T : Component
    {
        c.gameObject = this;
        c.name = name;
        components.Add(c);
        return c;
    }

    /// <summary>Awake, once for each component, while the object is active.</summary>
    internal void Wake()
    {
        if (!activeInHierarchy) return;
        foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList()) { b.awake = true; b.Call("Awake"); }
    }

    internal void Kill()
    {
        if (destroyed) return;
        destroyed = true;
        foreach (var child in Engine.objects.Where(o => ReferenceEquals(o.transform.parent, transform)).ToList()) child.Kill();
        foreach (var c in components) c.destroyed = true;
    }

    /// <summary>Calls the method, public or not, on each script of this object; a missing parameter gets its default.</summary>
    public void SendMessage(string methodName, object value = null)
    {
        bool received = false;
        foreach (var b in components.OfType<MonoBehaviour>().ToList())
        {
            var m = Engine.Method(b.GetType(), methodName);
            if (m == null) continue;
            received = true;
            var ps = m.GetParameters();
            var type = ps.Length == 0 ? null : ps[0].ParameterType;
            Engine.Run(m, b, type == null ? null : new[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) });
        }
        if (!received) Engine.Log("SendMessage " + methodName + " has no receiver!");
    }

    /// <summary>
    /// In this stub a tag that is not defined gives null, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) =>
        Engine.objects.FirstOrDefault(g => g.tag == tag && !g.destroyed && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public AudioSource audio => GetComponent<AudioSource>();
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    Transform parentTransform;
    Quaternion localRotation = Quaternion.identity;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    /// <summary>Setting it keeps the world position and rotation, as Unity does.</summary>
    public Transform parent
    {
        get => parentTransform;
        set { var p = position; var r = rotation; parentTransform = value; position = p; rotation = r; }
    }

    public Vector3 position
    {
        // Scale is ignored in world positions here, while Unity applies each parent's localScale.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
    }

    /// <summary>In degrees, 0 to 360, applied z, then x, then y, as Unity does.</summary>
    public Vector3 eulerAngles
    {
        get
        {
            var q = rotation;
            double x = Math.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1));
            double y = Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
            return new Vector3(Quaternion.Degrees(x), Quaternion.Degrees(y), Quaternion.Degrees(z));
        }
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

    public void LookAt(Vector3 target)
    {
        var d = target - position;
        rotation = Quaternion.Euler(-Quaternion.Degrees(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z))),
            Quaternion.Degrees(Math.Atan2(d.x, d.z)), 0);
    }
}

public class MonoBehaviour : Component
{
    internal bool awake, started;

    internal void Call(string methodName)
    {
        var m = Engine.Method(GetType(), methodName);
        if (m != null) Engine.Run(m, this, null);
    }

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        if (Engine.Method(GetType(), methodName) == null)
            Engine.Log("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
        else
            Engine.timers.Add(new Timer { behaviour = this, method = methodName, due = Time.time + time, repeat = repeatRate });
    }

    public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.behaviour == this && t.method == methodName);

    /// <summary>Runs to the first yield; resumes after a WaitForSeconds, else the next frame.</summary>
    public void StartCoroutine(IEnumerator routine) => Step(routine);

    /// <summary>
    /// StartCoroutine returns nothing here, where Unity returns a Coroutine that can be yielded or
    /// stopped. Any yielded value other than WaitForSeconds resumes the coroutine on the next
    /// frame.
    /// </summary>
    internal void Step(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.timers.Add(new Timer { behaviour = this, routine = routine,
                due = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2) });
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Rigidbody : Component
{
    public float mass = 1, angularDrag;
    public RigidbodyInterpolation interpolation;
    public Vector3 velocity;
    /// <summary>
    /// useGravity starts false and gravity is never applied in this stub, while Unity's default is
    /// true.
    /// </summary>
    public bool useGravity;

    /// <summary>A force changes velocity by force / mass x deltaTime; nothing moves the body by it here.</summary>
    public void AddForce(float x, float y, float z) => velocity = velocity + new Vector3(x, y, z) * (Time.deltaTime / mass);
    public void AddRelativeForce(float x, float y, float z) => velocity = velocity + transform.rotation * new Vector3(x, y, z) * (Time.deltaTime / mass);
}

public enum RigidbodyInterpolation { None, Interpolate }

public class AudioClip : Object { }

public class AudioSource : Component
{
    public float pitch = 1;

    public void Play() => Engine.Log("sound: " + gameObject.name + " plays");
    public void Pause() => Engine.Log("sound: " + gameObject.name + " paused");
    public void PlayOneShot(AudioClip clip, float volume) => Engine.Log("sound: " + gameObject.name + " plays " + clip + " once");
}

public class Camera : Component { }

public class Animator : Component
{
    public string trigger;
    public void SetTrigger(string name) => trigger = name;
}

public class ParticleEmitter : Component
{
    public bool emit;
}

public class ParticleSystem : Component
{
    public bool loop = true, enableEmission = true;
}

public class Collision { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    internal static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
    internal Quaternion Inverse => new Quaternion(-x, -y, -z, w);

    internal static float Degrees(double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        double half = degrees * Math.PI / 360;
        float s = (float)Math.Sin(half);
        return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
    }

    internal static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var p = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse;
        return new Vector3(p.x, p.y, p.z);
    }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
}

public static class Time
{
    internal static int frame;
    /// <summary>
    /// Every frame here takes exactly 0.02 s, whereas Unity's deltaTime varies with the frame rate.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time => frame * deltaTime;
}

public enum KeyCode { Escape }

/// <summary>The host holds a key for one frame (down in that frame alone), and sets axes and tilt.</summary>
public static class Input
{
    public static readonly HashSet<string> held = new HashSet<string>();
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static Vector3 acceleration;

    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetKeyDown(string name) => held.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
}

public enum RuntimePlatform { LinuxPlayer, Android }

public static class Application
{
    /// <summary>
    /// This field is writable so the host can pick a platform; Unity's is read-only.
    /// </summary>
    public static RuntimePlatform platform;

    /// <summary>Loads at the end of the frame.</summary>
    public static void LoadLevel(string name) => Engine.pendingLevel = name;
    public static void LoadLevel(int index) => Engine.pendingLevel = index;
    public static void OpenURL(string url) => Engine.Log("URL: " + url);
    public static void Quit() { Engine.quit = true; Engine.Log("quit"); }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Prefs here are kept in memory and wiped by each Boot, while Unity saves them to disk.
    /// </summary>
    internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
    public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Resources
{
    public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out var o) ? o : null;
    /// <summary>
    /// Does nothing in this stub, while Unity frees assets that are no longer referenced.
    /// </summary>
    public static void UnloadUnusedAssets() { }
}
