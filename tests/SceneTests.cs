/*
 * Plays the program's scene through Scene.Play with fixed frame times and checks the rendered
 * state and the printed clip lines. xUnit makes a new instance for each test, so each test gets a
 * fresh Scene, a captured console and its own empty temporary folder for screenshots.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Plays the program's own scene. The console and working folder are shared, so the tests run in
// one class, one by one.
public class SceneTests
{
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Built before the constructor body runs, so the first frame's output goes to the previous
    /// console, not to output.
    /// </summary>
    readonly Scene scene = new Scene();

    public SceneTests()
    {
        Console.SetOut(output);
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>
    /// Each tap is its own input line, after half a second.
    /// </summary>
    void Tap(params int[] values) => Array.ForEach(values, value => scene.Play(value.ToString(), 0.5f));

    /// <summary>
    /// Split gives one piece more than the number of matches, hence the minus one.
    /// </summary>
    int Played(string clip) => output.ToString().Split("plays " + clip).Length - 1;

    [Fact]
    public void SizeIsKeptToThreeToNineAndResetRebuilds()
    {
        // 12 is kept down to 9: 81 cells, each 400 / 9 wide across the 400-wide panel.
        scene.Play("size 12", 0);
        Assert.Equal(Enumerable.Range(1, 81), scene.Cells().Select(cell => int.Parse(cell.text)).Order());
        Assert.Equal(400f / 9, scene.grid.cellSize.x);
        Assert.Equal("9", scene.sizeField.text);

        scene.Play("size many", 0);
        Text[] before = scene.Cells();
        Assert.Equal(9, before.Length);
        Assert.Equal("3", scene.sizeField.text);

        scene.Play("reset", 0);
        Assert.Equal(9, scene.Cells().Length);
        // Reset builds new cell objects; none is the same reference as before.
        Assert.Empty(scene.Cells().Intersect(before));
    }

    [Fact]
    public void TapsInOrderAreTimedAndAWrongTapFailsUntilReset()
    {
        scene.Play("size 3", 0);
        Tap(1);
        Assert.Equal("0", scene.timerText.text);
        Tap(2, 3, 4, 5, 6, 7, 8, 9);
        // The timer starts at the tap on 1, and the eight later taps add half a second each: 8 ×
        // 0.5 = 4.
        Assert.Equal("4", scene.timerText.text);
        Assert.Equal(Color.yellow, scene.timerText.color);
        Assert.Equal(1, Played("success"));
        Tap(1, 5);
        Assert.Equal("4", scene.timerText.text);
        Assert.Equal(Color.yellow, scene.timerText.color);
        Assert.Equal(0, Played("fail"));

        scene.Play("reset", 0);
        Tap(1, 3);
        Assert.Equal("0.5", scene.timerText.text);
        Assert.Equal(Color.red, scene.timerText.color);
        Tap(2);
        Assert.Equal("0.5", scene.timerText.text);
        Assert.Equal(2, Played("fail"));

        scene.Play("reset", 1);
        Assert.Equal("0", scene.timerText.text);
        Assert.Equal(Color.white, scene.timerText.color);
    }

    [Fact]
    public void SpaceSavesNumberedScreenshots()
    {
        scene.Play("space", 0);
        scene.Play("space", 0);
        Assert.All(new[] { "饭的图0.png", "饭的图1.png" }, name => Assert.Equal("\x89PNG", string.Concat(File.ReadAllBytes(name).Take(4).Select(b => (char)b))));
    }

    [Fact]
    public void SpaceFiresABulletAndThenJumpsToIt()
    {
        scene.Play("space", 0);
        GameObject bullet = scene.FiredBullet;
        // A frame outside Play, so the bullet moves by its velocity times 0.5.
        Engine.Frame(0.5f);
        Vector2 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(10, MathF.Sqrt(velocity.x * velocity.x + velocity.y * velocity.y), 3);
        Assert.True(velocity.y > 0);
        Assert.Equal(velocity.y * 0.5f, bullet.transform.position.y, 3);

        scene.Play("space", 0);
        // The second space moves the test object onto the bullet and removes the bullet.
        Assert.Equal(bullet.transform.position.ToString(), scene.test.transform.position.ToString());
        Assert.True(scene.FiredBullet == null);

        scene.Play("space", 0);
        Assert.True(scene.FiredBullet != null);
    }
}
