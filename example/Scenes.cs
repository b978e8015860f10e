/*
 * Builds the game's world in code instead of from scene files. Start makes templates for the
 * paint, the ball and the mode 2 house, registers the Canvas and three blots as resources, hooks
 * Build onto every scene load and loads Home. Build then fills each loaded scene by its name. Home
 * gets only the lasting manager with settings and audio. Every other scene gets a camera, a swipe
 * detector and an event system, and then either mode 2's hose, target, canvas and manager or mode
 * 1's two-sided house, ball and manager, with the templates handed on or copied.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Commom;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would hold: the scenes Home, Level 1 to Level 17 and Mode2, the
/// Resources "Canvas" and "Blots", the prefabs and the HouseAsset. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Templates made once by Start and read by Build for every later scene.
    /// </summary>
    static GameObject ball, paint, house;

    // Starts a fresh world with the game's assets and loads Home.
    public static void Start()
    {
        Host.Reset();
        // Paint is made before Ball, because Ball hands it to Move and SwipeLogger; in the other
        // order both would get null.
        paint = Prefab("Paint", "Trail");
        paint.AddComponent<Renderer>().sharedMaterial = new Material { name = "Paint" };
        ball = Ball();
        house = House();
        Host.AddResource("Canvas", Canvas());
        // Three blots named Blot1 to Blot3, stored together under the single key Blots.
        Host.AddResource("Blots", Enumerable.Range(1, 3).Select(i => Blot("Blot" + i)).ToArray());
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene("Home");
        Host.Frame(1 / 60f);
    }

    /// <summary>
    /// Makes a named, tagged object; a null parent leaves it at the root, and position is local to
    /// the parent.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", GameObject parent = null, Vector3 position = default)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = position;
        return g;
    }

    static void Build(string scene)
    {
        // Home returns early. Its manager carries GameSettings and Com_Audio, which keep their
        // object across later loads, so the other scenes do not add them again.
        if (scene == "Home")
        {
            var manager = new GameObject("GameManager");
            manager.AddComponent<GameSettings>();
            manager.AddComponent<AndroidUtil>();
            var audio = manager.AddComponent<Com_Audio>();
            audio.switchClip = new AudioClip { name = "switch" };
            audio.failureClip = new AudioClip { name = "failure" };
            audio.congratulationClip = new AudioClip { name = "congratulation" };
            audio.cleanClip = new AudioClip { name = "clean" };
            audio.waterClip = new AudioClip { name = "water" };
            return;
        }
        Prefab("Main Camera", "MainCamera", null, new Vector3(0, 30, -5));
        Prefab("SwipeDetector").AddComponent<SwipeDetector>();
        Prefab("EventSystem").AddComponent<EventSystem>();
        if (scene == "Mode2")
        {
            // A copy of the Canvas resource, so mode 2 gets EventCenter and its four panels; the
            // level scenes' plain Canvas has neither.
            Object.Instantiate(Resources.Load<Canvas>("Canvas"));
            // The target sits at the house centre (0, 4, 0), and the hose stands 40 units in front
            // of it on -z.
            var target = Prefab("Target", "Untagged", null, new Vector3(0, 4, 0));
            var hose = Prefab("Hose", "Untagged", null, new Vector3(0, 0, -40)).AddComponent<HoseControl>();
            hose.water = Prefab("Water", "Untagged", hose.gameObject).AddComponent<ParticleSystem>();
            hose.water.collisionEnabled = true;
            hose.target = target.transform;
            var m2 = Prefab("GameManager").AddComponent<M2_GameManager>();
            m2.houseAsset = ScriptableObject.CreateInstance<HouseAsset>();
            // With one house in the array, M2_GameManager's (level - 1) % length always picks
            // index 0, so every mode 2 level shows this house.
            m2.houseAsset.houseAsset = new[] { house };
            return;
        }
        // Every level scene shares one layout: two sides, each a walled path with one turn.
        Prefab("Canvas").AddComponent<Canvas>();
        var houseObject = Prefab("House", "House");
        houseObject.AddComponent<House>().faces = 2;
        var spawn = Prefab("SpawnPosition");
        // The ball copy starts at the spawn object's position, which Prefab left at the origin.
        Object.Instantiate(ball, spawn.transform.position, Quaternion.identity);
        var m1 = Prefab("GameManager").AddComponent<M1_GameManager>();
        m1.face1 = Face(houseObject, "face1", 1);
        m1.face2 = Face(houseObject, "face2", -1);
        m1.player = ball;
        m1.trail = paint;
        m1.spawnPosition = spawn;
        m1.gameOverConfetti = Prefab("Confetti");
    }

    // Up three tiles, then two to the side given by turn; Obstacle walls all round.
    static GameObject Face(GameObject houseObject, string name, int turn)
    {
        var face = Prefab(name, "Untagged", houseObject);
        // For turn 1 the tiles are (0,0), (0,1), (0,2), (1,2) and (2,2); turn -1 mirrors the last
        // two to (-1,2) and (-2,2).
        var tiles = new[] { (0, 0), (0, 1), (0, 2), (turn, 2), (2 * turn, 2) };
        // Walls are the four edge neighbours of every tile, without repeats and without tiles: 11
        // walls for either turn. Diagonal cells stay open, yet the path is still closed to moves
        // along x and z.
        var walls = tiles.SelectMany(t => new[] { (t.Item1 + 1, t.Item2), (t.Item1 - 1, t.Item2), (t.Item1, t.Item2 + 1), (t.Item1, t.Item2 - 1) })
            .Distinct().Except(tiles);
        foreach (var (x, z) in tiles)
            Prefab("Tile", "Complete", face, new Vector3(x, 0, z)).AddComponent<BoxCollider>().isTrigger = true;
        foreach (var (x, z) in walls)
            Prefab("Wall", "Obstacle", face, new Vector3(x, 0, z)).AddComponent<BoxCollider>();
        return face;
    }

    static GameObject Ball()
    {
        var g = Prefab("Ball", "Player");
        // A radius of 0.4 keeps the ball inside a one-unit tile.
        g.AddComponent<SphereCollider>().radius = 0.4f;
        g.AddComponent<Renderer>().sharedMaterial = new Material { name = "Ball" };
        g.AddComponent<AudioSource>();
        // One particle system, shared by Move and SwipeLogger.
        var particles = Prefab("Trail Particles", "Untagged", g).AddComponent<ParticleSystem>();
        var move = g.AddComponent<Move>();
        move.paint = paint;
        move.particles = particles;
        var swipe = g.AddComponent<SwipeLogger>();
        swipe.paint = paint;
        swipe.particles = particles;
        return g;
    }

    static GameObject Canvas()
    {
        var g = Prefab("Canvas");
        g.AddComponent<Canvas>();
        var events = g.AddComponent<EventCenter>();
        events.gameFailure = Panel(g, "GameFailure");
        events.gameSucceed = Panel(g, "GameSucceed");
        events.settingsPanel = Panel(g, "Settings");
        events.levelPanel = Panel(g, "LevelSelect");
        var slider = Prefab("Slider", "Untagged", g);
        slider.AddComponent<Slider>();
        Prefab("Fill", "Untagged", Prefab("Fill Area", "Untagged", slider)).AddComponent<Image>();
        // In screen coordinates, where y grows upward, this is a 200 by 120 area at the top of the
        // left edge of a 1080 by 1920 screen.
        Prefab("SettingsButton", "Untagged", g).AddComponent<Button>().screenRect = new Rect(0, 1800, 200, 120);
        return g;
    }

    static GameObject Panel(GameObject canvas, string name)
    {
        var panel = Prefab(name, "Untagged", canvas);
        // Panels start hidden; EventCenter switches them on when needed.
        panel.SetActive(false);
        return panel;
    }

    static GameObject Blot(string name)
    {
        var g = Prefab(name);
        g.AddComponent<BlotTrigger>();
        g.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name, color = new Color(1, 1, 1) };
        // A flat collider, 2 by 2 and only 0.02 deep.
        g.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.02f);
        return g;
    }

    // Mode 2's house: 8 units a side, with the electricity box and a window on side 1.
    static GameObject House()
    {
        // Centred at height 4 with size 8, so the base rests at y 0 and the local -z side, at z
        // -4, faces the hose before any turn.
        var g = Prefab("House", "Untagged", null, new Vector3(0, 4, 0));
        g.AddComponent<BoxCollider>().size = new Vector3(8, 8, 8);
        g.AddComponent<BlotSpawn>();
        g.AddComponent<HouseScript>();
        var box = Prefab("ElectricityBox", "ElectricityBox", g, new Vector3(2, -2, -4));
        box.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1);
        box.AddComponent<ElectricityBox>().electric = Prefab("Spark").AddComponent<ParticleSystem>();
        // Tagged Obstacle and a trigger, so it reports contacts without blocking them.
        var window = Prefab("Window", "Obstacle", g, new Vector3(-2, 1, -4)).AddComponent<BoxCollider>();
        window.size = new Vector3(2, 2, 0.5f);
        window.isTrigger = true;
        return g;
    }
}
