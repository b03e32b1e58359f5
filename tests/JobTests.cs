/*
 * These tests check the scripts through the same scene that Scene.Build makes for the host,
 * calling button methods, setting keys and running Player.Frame. They then assert on fruit counts
 * and places, camera tilt, menu position, label screen position and the quit flag. Each test
 * builds a new scene, which resets the static player state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the stand-in's one scene, run one after another.
public class JobTests
{
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Player.Frame();
    }

    /// <summary>
    /// The key is down only in the first of these frames and counts as held in all of them.
    /// </summary>
    static void HoldKey(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        Frames(frames);
        Input.SetKey(key, false);
    }

    [Fact]
    public void SpawnPutsFruitOnTheRingUpToTheCap()
    {
        var s = Scene.Build();
        s.spawn.Spawn();
        Assert.Equal(2, s.Fruit().Count());
        s.spawn.Spawn();
        s.spawn.Spawn();
        // Two fruit per spawn with a cap of 3: the second spawn adds one and the third adds none.
        Assert.Equal(3, s.Fruit().Count());
        foreach (var p in s.Fruit().Select(f => f.position))
        {
            // The horizontal distance from the centre must lie within spawnRadius (1, 2), with a
            // small margin for float rounding.
            Assert.InRange(MathF.Sqrt(p.x * p.x + p.z * p.z), 0.999f, 2.001f);
            Assert.InRange(p.y, 2, 3);
        }
        // Each of the three presses plays a sound, even the third, which adds no fruit.
        Assert.Equal(3, s.spawn.audioSources[0].timesPlayed);
    }

    [Fact]
    public void EatAsksFirstThenEmptiesTheBowl()
    {
        var s = Scene.Build();
        s.spawn.Spawn();
        s.eat.TryEat();
        Assert.True(s.eat.tryMenu.activeSelf);
        s.eat.CancelEat();
        Assert.False(s.eat.tryMenu.activeSelf);
        Assert.Equal(2, s.Fruit().Count());
        s.eat.TryEat();
        s.eat.FinalEat();
        Assert.False(s.eat.tryMenu.activeSelf);
        Assert.Empty(s.Fruit());
        // The four eat calls above are expected to give four plays.
        Assert.Equal(4, s.eat.audioSource.timesPlayed);
        s.spawn.Spawn();
        s.spawn.Spawn();
        // Once the bowl is empty, the cap counts from zero again.
        Assert.Equal(3, s.Fruit().Count());
    }

    [Fact]
    public void ButtonsAndArrowKeysTurnTheCamera()
    {
        var s = Scene.Build();
        var stick = s.spawner.cameraStick.transform;
        s.up.Press();
        Frames(10);
        s.up.Release();
        // These frames after the release check that the turning has stopped.
        Frames(5);
        // 90 degrees a second for 10 frames of 0.02 s: 18 degrees, the view tilted down.
        Assert.Equal(-MathF.Sin(18 * MathF.PI / 180), stick.forward.y, 3);
        s.down.Press();
        Frames(10);
        s.down.Release();
        Assert.Equal(0, stick.forward.y, 3);
        HoldKey(KeyCode.UpArrow, 10);
        Assert.Equal(-MathF.Sin(18 * MathF.PI / 180), stick.forward.y, 3);
        HoldKey(KeyCode.DownArrow, 10);
        Assert.Equal(0, stick.forward.y, 3);
    }

    [Fact]
    public void ButtonsAndArrowKeysSlideTheMenuPages()
    {
        var s = Scene.Build();
        // One frame first, so that every Start has run before the first switch.
        Player.Frame();
        s.right.SwitchMenu();
        Frames(25);
        // 25 frames of 0.02 s is the 0.5 s changeMenuDuration, and one page is 8 units.
        Assert.Equal(-8, s.menu.transform.position.x);
        s.right.SwitchMenu();
        s.right.SwitchMenu();
        Frames(50);
        // Two more presses end one page further, at -16, not two pages.
        Assert.Equal(-16, s.menu.transform.position.x);
        for (int i = 0; i < 3; i++) HoldKey(KeyCode.LeftArrow, 1);
        Frames(50);
        Assert.Equal(0, s.menu.transform.position.x);
        // The key is read in Update, after the frame's physics step, so the page moves from the
        // next frame on; a key pressed on a frame with no physics step counts too.
        HoldKey(KeyCode.RightArrow, 26);
        // The slide starts one frame after the key press, so it needs 26 frames rather than 25.
        Assert.Equal(-8, s.menu.transform.position.x);
        Input.SetKey(KeyCode.RightArrow, true);
        // A frame with no physics step still runs Update, so the key press is read.
        Player.Frame(physicsStep: false);
        Input.SetKey(KeyCode.RightArrow, false);
        Frames(26);
        Assert.Equal(-16, s.menu.transform.position.x);
    }

    [Fact]
    public void BorderRemovesTheFruitThatTouchesIt()
    {
        var s = Scene.Build();
        s.spawn.Spawn();
        var fruit = s.Fruit().First().gameObject;
        s.border.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = fruit });
        // After Destroy, the implicit bool conversion gives false.
        Assert.False(fruit);
        Assert.Single(s.Fruit());
    }

    [Fact]
    public void FruitLosesItsRigidbodyAfterRbLastTimeInPlace()
    {
        var s = Scene.Build();
        s.spawn.Spawn();
        var fruit = s.Fruit().First();
        var place = fruit.position;
        Frames(45);
        Assert.NotNull(fruit.GetComponent<Rigidbody>());
        Frames(10);
        Assert.Null(fruit.GetComponent<Rigidbody>());
        // The fruit stays where it spawned when the Rigidbody goes.
        Assert.Equal(place, fruit.position);
        // The prefab keeps its Rigidbody, so a later fruit has one again.
        s.eat.FinalEat();
        s.spawn.Spawn();
        Assert.All(s.Fruit(), f => Assert.NotNull(f.GetComponent<Rigidbody>()));
    }

    [Fact]
    public void LabelFollowsTheBowlAndLeavesTheScreen()
    {
        var s = Scene.Build();
        Frames(2);
        // The bowl's label point (0, 1, 0) is straight ahead of the camera at (0, 1, -6).
        Assert.Equal(new Vector3(960, 580, 6), s.label.transform.position);
        s.bowl.transform.position = new Vector3(0, 0, 4);
        Frames(2);
        // With the bowl at z 4, the label point (0, 1, 4) is 10 ahead of the camera: the same
        // pixel, with depth 10.
        Assert.Equal(new Vector3(960, 580, 10), s.label.transform.position);
        s.bowl.transform.position = new Vector3(0, 0, 1000);
        Frames(2);
        // At z 1000 and behind the camera at z -20 (depth -14), the label is placed at (10000,
        // 10000, 0).
        Assert.Equal(new Vector3(10000, 10000, 0), s.label.transform.position);
        s.bowl.transform.position = new Vector3(0, 0, -20);
        Frames(2);
        Assert.Equal(new Vector3(10000, 10000, 0), s.label.transform.position);
    }

    [Fact]
    public void QuitButtonQuits()
    {
        var s = Scene.Build();
        Assert.False(Application.hasQuit);
        // Application.Quit only sets hasQuit; the next Build clears it again.
        s.quit.QuitGame();
        Assert.True(Application.hasQuit);
    }
}
