// The host's part that a Unity scene did: builds the scene, then reads one command a line, does
// what the player would, runs the frames and prints the state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

var s = Scene.Build();
string line;
// The loop ends when input runs out or once Application.hasQuit is set, so after a "quit" line the
// state is still printed and then no more lines are read.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The frame count is read from the last word only when there are at least two words and it
    // parses as an integer. For example, "up 10" gives 10 frames, "wait" gives 1, and "key
    // UpArrow" gives 1 because "UpArrow" is no number. A count of zero or below runs no frames.
    int frames = w.Length > 1 && int.TryParse(w[^1], out var n) ? n : 1;
    // A held press is undone only after all frames have run, so the button or key counts as held
    // for every frame of the command.
    Action release = null;
    switch (w.FirstOrDefault())
    {
        case "spawn": s.spawn.Spawn(); break;
        case "eat": s.eat.TryEat(); break;
        case "cancel": s.eat.CancelEat(); break;
        case "confirm": s.eat.FinalEat(); break;
        case "up": s.up.Press(); release = s.up.Release; break;
        case "down": s.down.Press(); release = s.down.Release; break;
        case "left": s.left.SwitchMenu(); break;
        case "right": s.right.SwitchMenu(); break;
        // A key name that fails to parse skips this case and falls to the default, which prints
        // the help.
        case "key" when Enum.TryParse(w.ElementAtOrDefault(1), out KeyCode key):
            Input.SetKey(key, true);
            // Input.SetKey marks the key as down only when it was not already held, and each frame
            // clears the down set, so GetKeyDown is true in the first frame only.
            release = () => Input.SetKey(key, false);
            break;
        case "drop":
            // This takes the first child of the spawner's current entity. With no entity or no
            // child, nothing is sent.
            var fruit = s.Fruit().FirstOrDefault();
            // SendMessage calls OnCollisionEnter by reflection on every MonoBehaviour of the
            // border, just as a physics contact would.
            if (fruit) s.border.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = fruit.gameObject });
            break;
        case "wait": break;
        case "quit": s.quit.QuitGame(); break;
        default:
            Console.WriteLine("commands: spawn, eat, cancel, confirm, up N, down N, left, right, key UpArrow|DownArrow|LeftArrow|RightArrow N, drop, wait N, quit");
            // An unknown or empty line skips both the frames and the state print.
            continue;
    }
    for (int i = 0; i < frames; i++) Player.Frame();
    release?.Invoke();
    // The sound count adds the spawn and eat sources, so it rises by one for each play of either.
    Console.WriteLine($"fruit {s.Fruit().Count()} (with Rigidbody {s.Fruit().Count(f => f.GetComponent<Rigidbody>())}), " +
        $"eat menu {(s.eat.tryMenu.activeSelf ? "shown" : "hidden")}, sounds {s.spawn.audioSources[0].timesPlayed + s.eat.audioSource.timesPlayed}, " +
        $"camera forward {s.spawner.cameraStick.transform.forward}, menu x {s.menu.transform.position.x:0.00}, label {s.label.transform.position}");
}

public class Scene
{
    public FruitSpawner spawner;
    public MenuSwitch menu;
    public DestroyerBorder border;
    public HoldUIPos bowl;
    public WorldUI label;
    public ButtonSpawnFruit spawn;
    public ButtonEat eat;
    public ButtonHoldRotate up, down;
    public ButtonSwitchMenu left, right;
    public InterfaceQuit quit;

    /// <summary>
    /// The fruit are the child transforms of the spawner's current entity, or none while there is
    /// no entity.
    /// </summary>
    public IEnumerable<Transform> Fruit() => spawner.currentEntity?.transform.Cast<Transform>() ?? [];

    /// <summary>
    /// Each object made here is a scene object, not an asset, so it gets frames and FindWithTag can
    /// reach it.
    /// </summary>
    static T Add<T>(string name, string tag = "Untagged") where T : Component, new() =>
        new GameObject(name) { tag = tag }.AddComponent<T>();

    public static Scene Build()
    {
        // Reset empties the static scene, coroutines, keys and quit flag, so each Build starts
        // from nothing.
        Player.Reset();
        var s = new Scene();
        var stick = new GameObject("CameraStick");
        stick.transform.position = new Vector3(0, 1, -6);

        s.spawner = Add<FruitSpawner>("GameController", "GameController");
        // The entity is an asset: it stays out of the scene and gets no frames.
        s.spawner.transEntity = new GameObject("Entity", asset: true);
        s.spawner.maxFruitCount = 3;
        s.spawner.spawnRadius = new Vector2(1, 2);
        s.spawner.spawnHeight = new Vector2(2, 3);
        // At 90 degrees a second and 0.02 s a frame, the camera turns 1.8 degrees each frame.
        s.spawner.cameraRotSpeed = 90;
        s.spawner.cameraStick = stick;
        s.spawner.gameObject.AddComponent<GameControllerScript>().main_Camera = stick.AddComponent<Camera>();

        s.menu = Add<MenuSwitch>("Menu", "Player");
        s.menu.changeMenuDuration = 0.5f;

        var fruit = new GameObject("Fruit", asset: true);
        fruit.AddComponent<Rigidbody>();
        // With rbLastTime 1, the tests expect the Rigidbody to stay after 45 frames (0.9 s) and to
        // be gone after 55 frames (1.1 s).
        fruit.AddComponent<IgnoreRb>().rbLastTime = 1;

        s.border = Add<DestroyerBorder>("Border");
        s.label = Add<WorldUI>("Label");
        // The 40 in y shows in the label's screen y: 540 (half of 1080) plus 40 gives 580.
        s.label.anchoredPosOffset = new Vector3(0, 40, 0);
        s.bowl = Add<HoldUIPos>("Bowl");
        s.bowl.holdingUI = s.label.gameObject;
        s.bowl.uiOffset = Vector3.up;

        s.spawn = Add<ButtonSpawnFruit>("SpawnButton");
        s.spawn.toSpawn = fruit;
        s.spawn.spawnCount = 2;
        s.spawn.audioSources = new[] { s.spawn.gameObject.AddComponent<AudioSource>() };
        s.eat = Add<ButtonEat>("EatButton");
        s.eat.tryMenu = new GameObject("TryMenu");
        s.eat.tryMenu.SetActive(false);
        s.eat.audioSource = s.eat.gameObject.AddComponent<AudioSource>();
        s.up = Add<ButtonHoldRotate>("UpButton");
        s.up.isUp = true;
        s.down = Add<ButtonHoldRotate>("DownButton");
        s.left = Add<ButtonSwitchMenu>("LeftButton");
        s.left.isLeft = true;
        s.right = Add<ButtonSwitchMenu>("RightButton");
        s.quit = Add<InterfaceQuit>("QuitButton");
        return s;
    }
}
