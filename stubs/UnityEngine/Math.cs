// A plain stand-in for the Unity engine's math types: only what the scripts of src/ and the host call.
using System;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    /// <summary>
    /// Tiny non-zero vectors are scaled to length 1 here; Unity's Normalize sets them to zero.
    /// </summary>
    public void Normalize()
    {
        float length = MathF.Sqrt(x * x + y * y);
        if (length > 0) { x /= length; y /= length; }
    }

    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
}

public record struct Quaternion(System.Numerics.Quaternion value)
{
    // Rotates about z, then x, then y, as Unity does.
    public static Quaternion Euler(float x, float y, float z) =>
        new(System.Numerics.Quaternion.CreateFromYawPitchRoll(y / Mathf.Rad2Deg, x / Mathf.Rad2Deg, z / Mathf.Rad2Deg));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.value * b.value);

    internal Quaternion Inverse() => new(System.Numerics.Quaternion.Inverse(value));

    internal Vector3 Rotate(Vector3 v)
    {
        var turned = System.Numerics.Vector3.Transform(new(v.x, v.y, v.z), value);
        return new(turned.X, turned.Y, turned.Z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

/// <summary>
/// Three channels only, unlike Unity's Color, which also has alpha a, so white here is (1, 1, 1).
/// </summary>
public record struct Color(float r, float g, float b)
{
    public static Color white => new(1, 1, 1);
}
