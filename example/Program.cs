/*
 * Plays the game's one scene from the console: Main builds a Scene, which clears the engine's
 * scene, wires the objects and runs a first frame for Start. It then feeds each input line to Play
 * and prints Screen's text rendering after each one.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part for the game's one scene: builds its objects, wires their serialized fields as
// loading the scene does, runs the frames and passes the player's input to the scripts.
public class Scene
{
    public RectTransform panel;
    public GridLayoutGroup grid;
    public InputField sizeField;
    public Button resetButton;
    public Text timerText;
    public Test test;

    public Scene()
    {
        // Empties any earlier Scene's objects, so each Scene, as each test makes, starts with only
        // its own.
        Engine.NewScene();
        var panelObject = new GameObject("Panel", typeof(RectTransform), typeof(GridLayoutGroup));
        panel = (RectTransform)panelObject.transform;
        panel.sizeDelta = new Vector2(400, 400);
        grid = panelObject.GetComponent<GridLayoutGroup>();
        // Template cell; Cells reads its label as child 0, so the Text must stay first.
        var cell = new GameObject("Cell", typeof(MyGrid), typeof(Button), typeof(AudioSource));
        cell.transform.parent = panel;
        var label = new GameObject("Text", typeof(Text));
        label.transform.parent = cell.transform;
        MyGrid template = cell.GetComponent<MyGrid>();
        Wire(template, ("text", label.GetComponent<Text>()), ("btn", cell.GetComponent<Button>()), ("audioSource", cell.GetComponent<AudioSource>()),
            ("normalClip", new AudioClip { name = "normal" }), ("successClip", new AudioClip { name = "success" }), ("failClip", new AudioClip { name = "fail" }));
        sizeField = new GameObject("Size", typeof(InputField)).GetComponent<InputField>();
        resetButton = new GameObject("Reset", typeof(Button)).GetComponent<Button>();
        timerText = new GameObject("Timer", typeof(Text)).GetComponent<Text>();
        Wire(new GameObject("Table", typeof(CreateTable)).GetComponent<CreateTable>(), ("inputField", sizeField), ("panelTrans", panel),
            ("gridLayoutGroup", grid), ("gridTemplate", template), ("resetBtn", resetButton), ("timerText", timerText));
        new GameObject("Capture", typeof(CaptureScreen));
        var bullet = new GameObject("Bullet", typeof(Bullet));
        // Out of the running scene, the bullet never gets Start or Update.
        Engine.Prefab(bullet);
        test = new GameObject("Test", typeof(Test)).GetComponent<Test>();
        test.bullet = bullet;
        new GameObject("Star", typeof(StarController));
        // Runs Start on the active behaviours with no time passed, before any input.
        Engine.Frame(0);
    }

    static void Wire(Component target, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // Only non-public instance fields are found; a wrong or public name makes GetField
            // return null and SetValue throw.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }

    /// <summary>
    /// Null when nothing is fired, or once the bullet is destroyed, since a destroyed object equals
    /// null.
    /// </summary>
    public GameObject FiredBullet => (GameObject)typeof(Test).GetField("myBullet", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(test);

    // The cells on screen in the grid's order, without the hidden template.
    public Text[] Cells() => Enumerable.Range(0, panel.childCount).Select(panel.GetChild).Where(cell => cell.gameObject.activeSelf)
        .Select(cell => cell.GetChild(0).GetComponent<Text>()).ToArray();

    // Runs the frame that brings the time up to the input, then a frame with the input in it.
    public void Play(string line, float deltaTime)
    {
        // "size 12" gives ["size", "12"]; a bare "size" gives one part, and the field is set
        // empty.
        string[] words = line.Trim().Split(' ', 2);
        // Any other word names a cell: the first visible cell labelled with it is pressed, and no
        // match does nothing. Space passes its key to the frame instead of an action.
        Action input = words[0] switch
        {
            "space" => null,
            "reset" => resetButton.onClick.Invoke,
            "size" => () => sizeField.onEndEdit.Invoke(sizeField.text = words.Length > 1 ? words[1] : ""),
            _ => () => Cells().FirstOrDefault(text => text.text == words[0])?.transform.parent.gameObject.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData()),
        };
        // Time passes in a frame without input; the input comes in a zero-length frame, whose
        // Update already sees the Space key.
        Engine.Frame(deltaTime);
        Engine.Frame(0, input, words[0] == "space" ? [KeyCode.Space] : []);
    }

    public string Screen()
    {
        string colour = timerText.color == Color.red ? "red" : timerText.color == Color.yellow ? "yellow" : "white";
        // Labels are padded to three characters, and a row ends after every constraintCount cells:
        // with 3, after indices 2, 5 and 8.
        string rows = string.Concat(Cells().Select((text, i) => text.text.PadLeft(3) + ((i + 1) % grid.constraintCount == 0 ? "\n" : "")));
        GameObject bullet = FiredBullet;
        return $"timer {timerText.text} ({colour})  size [{sizeField.text}]\n{rows}test at {test.transform.position}, bullet " + (bullet == null ? "none" : "at " + bullet.transform.position);
    }
}

public static class Program
{
    public static void Main()
    {
        var scene = new Scene();
        Console.WriteLine(scene.Screen());
        var clock = Stopwatch.StartNew();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Time since the previous line was read, so time spent typing counts too.
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            scene.Play(line, deltaTime);
            Console.WriteLine(scene.Screen());
        }
    }
}
