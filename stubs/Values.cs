// A plain stand-in for the Unity engine, written from the scripts' calls: vectors, colours and
// the engine's maths.
namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static Vector2 one => new Vector2(1, 1);

    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public Vector3 normalized => this * (1 / System.MathF.Sqrt(x * x + y * y + z * z));

    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

// Holds no rotation: identity is the only one that the scripts use.
public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Rect
{
    public float width, height;
}

#pragma warning disable 660, 661
public struct Color(float r, float g, float b)
{
    public float r = r, g = g, b = b;

    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
    public static Color yellow => new Color(1, 1, 0);

    public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b;
    public static bool operator !=(Color x, Color y) => !(x == y);
}

public static class Mathf
{
    public static float Min(float a, float b) => a < b ? a : b;

    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    static readonly System.Random source = new System.Random();

    // The float range includes its maximum; the int range leaves it out.
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (source.Next(0x1000001) / (float)0x1000000);

    public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
}
