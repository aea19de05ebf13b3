using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Creates what the game's scene file would hold, wired as the inspector would wire it. Art is
/// blank and the layout is a placeholder: every level has the same floor, fail zone and positions.
/// </summary>
public static class Scene
{
    public const int Levels = 10;

    public static LevelManager levelManager;

    public static UIManager uIManager;

    public static Player player;

    public static GameObject flag;

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 5;
        new GameObject("EventSystem").AddComponent<EventSystem>();

        FlagPos flagpos = ScriptableObject.CreateInstance<FlagPos>();
        FlagPos playePos = ScriptableObject.CreateInstance<FlagPos>();
        SayScripts levelWords = ScriptableObject.CreateInstance<SayScripts>();
        SayScripts endWord = ScriptableObject.CreateInstance<SayScripts>();
        flagpos.flagPos = new List<Vector3>();
        playePos.flagPos = new List<Vector3>();
        levelWords.say = new List<string>();
        endWord.say = new List<string>();
        for (int i = 0; i < Levels; i++)
        {
            flagpos.flagPos.Add(new Vector3(6, -3, 0));
            playePos.flagPos.Add(new Vector3(-6, -3, 0));
            levelWords.say.Add("Level " + (i + 1));
            endWord.say.Add("Level " + (i + 1) + " cleared");
        }

        GameObject walls = new GameObject("Walls");
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject block = Child("Block", prefabs, Vector3.zero);
        block.tag = "Ground";
        block.layer = 8;
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<Ground>().color = new Color(0.6f, 0.4f, 0.2f, 1);

        flag = new GameObject("Flag");
        flag.AddComponent<BoxCollider2D>().isTrigger = true;
        flag.AddComponent<SuccessCollider>();
        Child("Marker", flag, Vector3.zero);

        GameObject ball = new GameObject("Player") { tag = "Player" };
        ball.transform.position = playePos.flagPos[0];
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BoxCollider2D>();
        ball.AddComponent<AudioSource>();
        player = ball.AddComponent<Player>();
        player.layerMask = 1 << 8;
        Set(player, "force", 10f);
        player.ground = block;
        player.walls = walls.transform;
        GameObject face = Child("Face", ball, Vector3.zero);
        face.AddComponent<PlayerFace>();
        face.AddComponent<Animator>();

        GameObject edges = new GameObject("Edges");
        for (int i = 0; i < Levels; i++)
        {
            GameObject level = Child("Level " + i, edges, Vector3.zero);
            level.SetActive(false);
            GameObject floor = Child("Floor", level, new Vector3(0, -4, 0));
            floor.layer = 8;
            Box(floor, 20, 1);
            GameObject fail = Child("Fail", level, new Vector3(-9, -2, 0));
            Box(fail, 1, 3).isTrigger = true;
            fail.AddComponent<FailCollider>();
            if (i == 1)
            {
                GameObject mover = Child("Mover", level, new Vector3(0, 0, 0));
                Box(mover, 1, 1);
                mover.AddComponent<MoveCollider>().targetsPos = new List<Vector3> { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
            }
            if (i == 2)
            {
                GameObject bar = Child("Bar", level, new Vector3(0, 0, 0));
                Box(bar, 4, 0.5f);
                Set(bar.AddComponent<RotateCollider>(), "isRandom", true);
            }
            if (i >= 8)
            {
                NextCollider head = Target("Target 1", level, -2);
                NextCollider second = Target("Target 2", level, 2);
                head.isHead = true;
                head.next = second.gameObject;
                second.next = flag;
            }
        }

        GameObject canvas = new GameObject("Canvas");
        GameObject stopInterface = Child("StopInterface", canvas, Vector3.zero);
        GameObject mid = Child("Mid", canvas, Vector3.zero);
        GameObject nextLevelButton = Child("NextLevelButton", canvas, Vector3.zero);
        GameObject lastLevelButton = Child("LastLevelButton", canvas, Vector3.zero);
        Text levelText = Child("LevelText", canvas, Vector3.zero).AddComponent<Text>();

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        uIManager = new GameObject("UIManager").AddComponent<UIManager>();
        gameManager.levelManager = levelManager;
        gameManager.uIManager = uIManager;
        gameManager.endWord = endWord;
        levelManager.flagpos = flagpos;
        levelManager.edges = edges;
        levelManager.flag = flag;
        levelManager.uIManager = uIManager;
        levelManager.levelWords = levelWords;
        levelManager.levelText = levelText;
        levelManager.playePos = playePos;
        levelManager.player = ball;
        levelManager.walls = walls.transform;
        levelManager.nextLevelButton = nextLevelButton;
        levelManager.lastLevelButton = lastLevelButton;
        uIManager.stopInterface = stopInterface;
        uIManager.levelManager = levelManager;
        uIManager.mid = mid;
    }

    private static GameObject Child(string name, GameObject parent, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = position;
        return child;
    }

    private static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// An ordered target on the floor: a trigger with a marker child.
    /// </summary>
    private static NextCollider Target(string name, GameObject level, float x)
    {
        GameObject target = Child(name, level, new Vector3(x, -3, 0));
        Box(target, 1, 1).isTrigger = true;
        Child("Marker", target, target.transform.position);
        return target.AddComponent<NextCollider>();
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
