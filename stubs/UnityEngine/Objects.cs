// A plain stand-in for the Unity engine's objects and components: only what the scripts of src/ and the
// host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    public string name;
    public string tag = "Untagged";
    public readonly Transform transform = new();
    internal readonly List<Component> components = new();
    internal bool alive = true;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        Engine.objects.Add(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject copy)
    {
        var component = (Component)MemberwiseClone();
        component.gameObject = copy;
        return component;
    }
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

    /// <summary>
    /// Removes the object at once, so Find and the engine's lists stop seeing it in the same frame;
    /// Unity's Destroy takes effect only after the current Update loop.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.alive = false;
        Engine.objects.Remove(obj);
    }

    /// <summary>
    /// Copies only the object's own components and no children, unlike Unity, which copies the
    /// whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    // Calls a message such as Update or OnTriggerEnter2D, private or not, as Unity does.
    internal void Send(string message, params object[] args)
    {
        if (gameObject.alive)
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public class Transform
{
    Transform parentTransform;
    public Vector3 localPosition;
    Quaternion localRotation = Quaternion.Euler(0, 0, 0);

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation.Rotate(localPosition);
        set => localPosition = parentTransform == null ? value : parentTransform.rotation.Inverse().Rotate(value - parentTransform.position);
    }

    public Quaternion rotation
    {
        get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value;
    }

    // Setting the parent keeps the world position and rotation.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parentTransform = value;
            (position, rotation) = (worldPosition, worldRotation);
        }
    }
}

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1;

    /// <summary>
    /// The mode is ignored and the force always acts as an impulse; Unity also has
    /// ForceMode2D.Force, applied over the physics step.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new(velocity.x + force.x / mass, velocity.y + force.y / mass);
}

public class Collider2D : Component
{
    public bool enabled = true;
}

public class BoxCollider2D : Collider2D { }

public class Material
{
    public Color color = Color.white;
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new();
}

public class SpriteRenderer : Renderer { }

public class Camera : Component
{
    // An orthographic camera of size 5 on a screen of 800 by 600 pixels.
    const float orthographicSize = 5, width = 800, height = 600;

    public static Camera main => Engine.objects.Find(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unitsPerPixel = 2 * orthographicSize / height;
        return transform.position + new Vector3((position.x - width / 2) * unitsPerPixel, (position.y - height / 2) * unitsPerPixel, position.z);
    }
}

public class SerializeField : Attribute { }
