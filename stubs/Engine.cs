// A plain stand-in for the Unity engine, written from the scripts' calls: the frame that a host
// runs, time, input, the log and screenshots. There is no renderer and no gravity.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();

    // Starts an empty scene, as loading a scene does.
    public static void NewScene() => scene.ToList().ForEach(gameObject => gameObject.Leave(true));

    // Keeps an object out of the running scene, as a prefab asset is.
    public static void Prefab(GameObject gameObject) => gameObject.Leave(false);

    // Start before the first Update, then Update, then the frame's input events; then the bodies
    // move and pending Destroy calls end the frame.
    public static void Frame(float deltaTime, Action events = null, params KeyCode[] keys)
    {
        Time.deltaTime = deltaTime;
        Input.keysDown = keys;
        List<Component> running = scene.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components).ToList();
        List<MonoBehaviour> behaviours = running.OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        behaviours.ForEach(behaviour => behaviour.Call("Update"));
        events?.Invoke();
        foreach (Rigidbody2D body in running.OfType<Rigidbody2D>())
        {
            Vector3 position = body.transform.position;
            body.transform.position = new Vector3(position.x + body.velocity.x * deltaTime, position.y + body.velocity.y * deltaTime, position.z);
        }
        foreach (GameObject gameObject in destroyed)
        {
            gameObject.transform.parent = null;
            gameObject.Leave(true);
        }
        destroyed.Clear();
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public enum KeyCode
{
    Space = 32
}

public static class Input
{
    internal static KeyCode[] keysDown = [];

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

// A screenshot is a blank, black 400 x 400 PNG.
public static class ScreenCapture
{
    public static void CaptureScreenshot(string filename)
    {
        var pixels = new MemoryStream();
        using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            // Each of the 400 rows is a filter byte and then its RGB pixels, all 0.
            zlib.Write(new byte[(400 * 3 + 1) * 400]);
        }
        using var file = new BinaryWriter(File.Create(filename));
        file.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        // Width and height 400, 8 bits for each of R, G and B.
        WriteChunk(file, "IHDR", [0, 0, 1, 144, 0, 0, 1, 144, 8, 2, 0, 0, 0]);
        WriteChunk(file, "IDAT", pixels.ToArray());
        WriteChunk(file, "IEND", []);
    }

    static void WriteChunk(BinaryWriter file, string type, byte[] data)
    {
        byte[] typed = [.. Encoding.ASCII.GetBytes(type), .. data];
        file.Write(BinaryPrimitives.ReverseEndianness(data.Length));
        file.Write(typed);
        file.Write(BinaryPrimitives.ReverseEndianness(Crc32.HashToUInt32(typed)));
    }
}
