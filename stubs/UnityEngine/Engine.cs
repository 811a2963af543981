// A plain stand-in for the Unity engine's frame loop, time, input, scenes and application: the host
// (the example, a test) builds the objects, sets the input and runs each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new();
    internal static float time;
    static readonly HashSet<MonoBehaviour> started = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    // Bodies move and triggers are sent, then Start, Update, the invokes that are due and LateUpdate.
    public static void RunFrame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        foreach (var body in All<Rigidbody2D>())
            body.transform.position += body.velocity * deltaTime;
        SendTriggers();
        foreach (var behaviour in All<MonoBehaviour>().Where(started.Add))
            behaviour.Send("Start");
        foreach (var behaviour in All<MonoBehaviour>())
            behaviour.Send("Update");
        foreach (var call in invokes.Where(c => c.time <= time).OrderBy(c => c.time).ToList())
        {
            invokes.Remove(call);
            call.target.Send(call.method);
        }
        foreach (var behaviour in All<MonoBehaviour>())
            behaviour.Send("LateUpdate");
    }

    // Sets a serialized field by name, as Unity's scene loader does.
    public static T SetField<T>(T target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    static List<T> All<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToList();

    // Colliders are unit boxes; OnTriggerEnter2D goes to both objects once each time they begin to overlap.
    static void SendTriggers()
    {
        var colliders = All<Collider2D>().Where(c => c.enabled).ToList();
        var overlapping = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var pair = (colliders[i], colliders[j]);
                Vector3 apart = pair.Item1.transform.position - pair.Item2.transform.position;
                if (MathF.Abs(apart.x) < 1 && MathF.Abs(apart.y) < 1 && overlapping.Add(pair) && !touching.Contains(pair))
                {
                    Trigger(pair.Item1, pair.Item2);
                    Trigger(pair.Item2, pair.Item1);
                }
            }
        touching = overlapping;
    }

    static void Trigger(Collider2D receiver, Collider2D other)
    {
        foreach (var behaviour in receiver.gameObject.components.OfType<MonoBehaviour>())
            behaviour.Send("OnTriggerEnter2D", other);
    }

    internal static void Clear()
    {
        objects.ForEach(o => o.alive = false);
        objects.Clear();
        invokes.Clear();
        started.Clear();
        touching.Clear();
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    // Set by the host: the mouse in screen pixels, and which buttons are held.
    public static Vector3 mousePosition;
    public static readonly bool[] mouseButtons = new bool[3];

    public static bool GetMouseButton(int button) => mouseButtons[button];
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}
