/*
 * Build makes the camera, the managers, the position and text assets, an inactive block template,
 * the flag, the player, one inactive root per level and the canvas objects. It then links the
 * managers to each other and keeps three scripts in static fields for the host and tests. No
 * script runs during Build; the next Engine.Frame awakes and starts the ones on active objects.
 * After Engine.Clear it can be called again, and it overwrites the static fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Creates what the game's scene file would hold, wired as the inspector would wire it. Art is blank
// and the layout is a placeholder: every level has the same floor, fail zone and positions.
public static class Scene
{
    public const int Levels = 10;

    public static LevelManager levelManager;

    public static UIManager uIManager;

    public static Player player;

    public static void Build()
    {
        // A height of 600 pixels over 2 × 5 units gives 60 pixels a unit, which the tests' Tap
        // relies on.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 5;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        uIManager = new GameObject("UIManager").AddComponent<UIManager>();
        LevelManager level = levelManager;

        level.flagpos = Asset<FlagPos>(a => a.flagPos = Enumerable.Repeat(new Vector3(6, -3, 0), Levels).ToList());
        level.playePos = Asset<FlagPos>(a => a.flagPos = Enumerable.Repeat(new Vector3(-6, -3, 0), Levels).ToList());
        // Index i holds "Level i+1", so saved level 3 shows "Level 4". endWord below appends "
        // cleared" to the same entries.
        level.levelWords = Asset<SayScripts>(a => a.say = Enumerable.Range(1, Levels).Select(i => "Level " + i).ToList());
        gameManager.endWord = Asset<SayScripts>(a => a.say = level.levelWords.say.Select(s => s + " cleared").ToList());

        level.walls = new GameObject("Walls").transform;
        GameObject prefabs = new GameObject("Prefabs");
        // The inactive parent keeps the template out of frames, searches and physics. The Block
        // itself stays activeSelf, so copies put under another parent are live.
        prefabs.SetActive(false);
        GameObject block = Child("Block", prefabs, 0, 0);
        block.tag = "Ground";
        // Layer 8 is bit 256 of the player's mask, and the floors and this block share that layer.
        block.layer = 8;
        Box(block, 1, 1).AddComponent<SpriteRenderer>();
        block.AddComponent<Ground>().color = new Color(0.6f, 0.4f, 0.2f, 1);

        level.flag = new GameObject("Flag");
        Box(level.flag, 1, 1, true).AddComponent<SuccessCollider>();
        // Children don't follow their parent here, so the marker is placed at the flag spot (6,
        // -3) that every level uses.
        Child("Marker", level.flag, 6, -3);

        level.player = new GameObject("Player") { tag = "Player" };
        level.player.transform.position = new Vector3(-6, -3, 0);
        Box(level.player, 1, 1).AddComponent<Rigidbody2D>();
        level.player.AddComponent<AudioSource>();
        player = level.player.AddComponent<Player>();
        player.layerMask = 1 << 8;
        // force is private; 10 is the impulse size that the tests expect as the launch velocity.
        Set(player, "force", 10f);
        player.ground = block;
        player.walls = level.walls;
        // The face is the player's first child; the host and tests find its Animator with
        // GetChild(0).
        GameObject face = Child("Face", level.player, -6, -3);
        face.AddComponent<PlayerFace>();
        face.AddComponent<Animator>();

        level.edges = new GameObject("Edges");
        for (int i = 0; i < Levels; i++)
        {
            GameObject edge = Child("Level " + i, level.edges, 0, 0);
            // Every root starts inactive; the tests expect only the saved level's root to be
            // active after the first frame.
            edge.SetActive(false);
            // The floor's top is at -4 + 0.5 = -3.5, where the 1-unit player centred at y -3
            // rests.
            Box(Child("Floor", edge, 0, -4), 20, 1).layer = 8;
            // A trigger spanning x -9.5 to -8.5 and y -3.5 to -0.5, to the left of the player
            // start.
            Box(Child("Fail", edge, -9, -2), 1, 3, true).AddComponent<FailCollider>();
            // Index 1 adds a moving obstacle, index 2 a turning one, and indexes 8 and 9 an
            // ordered pair of targets.
            if (i == 1)
            {
                Box(Child("Mover", edge, 0, 0), 1, 1).AddComponent<MoveCollider>().targetsPos =
                    new List<Vector3> { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
            }
            if (i == 2)
            {
                Set(Box(Child("Bar", edge, 0, 0), 4, 0.5f).AddComponent<RotateCollider>(), "isRandom", true);
            }
            // The chain runs from the head at x -2, to the target at x 2, to the flag.
            if (i >= 8)
            {
                NextCollider head = Target("Target 1", edge, -2), second = Target("Target 2", edge, 2);
                head.isHead = true;
                head.next = second.gameObject;
                second.next = level.flag;
            }
        }

        GameObject canvas = new GameObject("Canvas");
        uIManager.stopInterface = Child("StopInterface", canvas, 0, 0);
        uIManager.mid = Child("Mid", canvas, 0, 0);
        level.nextLevelButton = Child("NextLevelButton", canvas, 0, 0);
        level.lastLevelButton = Child("LastLevelButton", canvas, 0, 0);
        level.levelText = Child("LevelText", canvas, 0, 0).AddComponent<Text>();
        gameManager.levelManager = level;
        gameManager.uIManager = uIManager;
        level.uIManager = uIManager;
        uIManager.levelManager = level;
    }

    private static T Asset<T>(System.Action<T> fill) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        fill(asset);
        return asset;
    }

    private static GameObject Child(string name, GameObject parent, float x, float y)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = new Vector3(x, y, 0);
        return child;
    }

    private static GameObject Box(GameObject gameObject, float width, float height, bool isTrigger = false)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return gameObject;
    }

    // An ordered target on the floor: a trigger with a marker child.
    private static NextCollider Target(string name, GameObject edge, float x)
    {
        GameObject target = Box(Child(name, edge, x, -3), 1, 1, true);
        Child("Marker", target, x, -3);
        return target.AddComponent<NextCollider>();
    }

    // Sets a private serialized field, as the inspector does.
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
