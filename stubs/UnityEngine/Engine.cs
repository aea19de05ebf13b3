// A plain stand-in for the Unity engine, written for this project from what the game calls; not Unity.
// Engine is the host's side: it runs the frames, delivers touches and empties the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    public const float FrameTime = 0.02f;

    internal static readonly List<GameObject> objects = new List<GameObject>();

    internal static readonly List<GameObject> destroyed = new List<GameObject>();

    private static readonly List<(MonoBehaviour target, string method, float due, float repeat)> timers = new();

    internal static Touch? touch;

    internal static bool touchOverUI;

    internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

    private static List<MonoBehaviour> Scripts() =>
        Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();

    private static void Send(string message) => Scripts().Where(s => s.started).ToList().ForEach(s => s.Send(message));

    // One frame: Awake and Start for new scripts, FixedUpdate and a physics step unless paused,
    // Update, the timers that are due, then the frame's Destroy calls.
    public static void Frame()
    {
        List<MonoBehaviour> fresh = Scripts().Where(s => !s.started).ToList();
        foreach (MonoBehaviour script in fresh.Where(s => !s.awoken))
        {
            script.awoken = true;
            script.Send("Awake");
        }
        foreach (MonoBehaviour script in fresh)
        {
            script.started = true;
            script.Send("Start");
        }

        Time.deltaTime = FrameTime * Time.timeScale;
        Time.time += Time.deltaTime;
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
        }
        Send("Update");

        foreach (var timer in timers.Where(t => t.due <= Time.time + 0.001f).ToList())
        {
            timers.Remove(timer);
            if (timer.repeat > 0) timers.Add(timer with { due = timer.due + timer.repeat });
            if (timer.target != null) timer.target.Send(timer.method);
        }

        touch = null;
        destroyed.ToList().ForEach(Kill);
        destroyed.Clear();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / FrameTime); i++) Frame();
    }

    // A touch at a screen point, in pixels from the bottom left, seen during the next frame.
    public static void Touch(float x, float y, bool overUI)
    {
        touch = new Touch { position = new Vector2(x, y) };
        touchOverUI = overUI;
    }

    public static void Clear()
    {
        objects.ToList().ForEach(Kill);
        destroyed.Clear();
        timers.Clear();
        Physics2D.touching.Clear();
        touch = null;
        Time.timeScale = 1;
        Time.time = 0;
    }

    internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat) =>
        timers.Add((target, method, Time.time + delay, repeat));

    private static void Kill(GameObject gameObject)
    {
        foreach (Transform child in gameObject.transform)
        {
            Kill(child.gameObject);
        }
        gameObject.transform.SetParent(null);
        gameObject.destroyed = true;
        gameObject.components.ForEach(c => c.destroyed = true);
        objects.Remove(gameObject);
    }
}
