/*
 * Reads one line at a time until input ends or the quit flag is set, and answers each line with
 * Show's state line or the usage text. Command parses the words after the verb as
 * invariant-culture floats. It then switches on the verb plus the argument count, so "wait 2" is
 * looked up as "wait 1". Scene.Build has to come before the first frame so that the scripts exist
 * to be started.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: builds the scene, runs the frame loop and turns typed commands into touches and
// button presses, then prints the screen on one line.
bool quit = false;
Application.quitting += () => quit = true;
Scene.Build();
// This frame awakes and starts the new scripts, so the first Show reads a level that is already
// set up.
Engine.Frame();
Console.WriteLine(Show());
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0)
    {
        Console.WriteLine(Command(words) ? Show() : "usage: tap X Y | play | restart | exit | next | last | edit | delete | wait S | look");
    }
}

bool Command(string[] words)
{
    LevelManager level = Scene.levelManager;
    float[] n = new float[words.Length - 1];
    // All is true on an empty range, so a bare verb gives count 0. A single unparsable argument
    // empties the key, which matches no case and brings up the usage text.
    bool numbers = Enumerable.Range(0, n.Length).All(i => float.TryParse(words[i + 1], CultureInfo.InvariantCulture, out n[i]));
    switch (numbers ? words[0] + " " + n.Length : "")
    {
        case "tap 2":
            Engine.Touch(n[0], n[1], false);
            Engine.Frame();
            return true;
        case "play 0":
            return Press(Scene.uIManager.ClickOnce, true);
        case "restart 0":
            return Press(Scene.uIManager.Restart, true);
        case "exit 0":
            return Press(Scene.uIManager.Exit, true);
        case "next 0":
            // With the button hidden its method is skipped, but both frames still run and the
            // command still counts as done.
            return Press(level.NextLevel, level.nextLevelButton.activeSelf);
        case "last 0":
            return Press(level.LastLevel, level.lastLevelButton.activeSelf);
        case "edit 0":
            return Press(Scene.player.Click, true);
        case "delete 0":
            level.Delete();
            return true;
        case "wait 1" when n[0] >= 0:
            Engine.Run(n[0]);
            return true;
        case "look 0":
            foreach (BoxCollider2D box in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>())
            {
                Transform item = box.transform;
                bool marked = item.childCount > 0 && item.GetChild(0).gameObject.name == "Marker";
                Console.WriteLine($"  {item.gameObject.name} {Position(item.position)} angle {item.localEulerAngles.z:0} collider {On(box.enabled)}"
                    + (marked ? " marker " + On(item.GetChild(0).gameObject.activeSelf) : ""));
            }
            return true;
    }
    return false;
}

// A press is a touch over the UI for one frame, which the game ignores, then the button's method.
bool Press(Action button, bool shown)
{
    // 400, 300 is the middle of the 800 by 600 screen. The touch is cleared at the end of this
    // frame, before the button's method runs.
    Engine.Touch(400, 300, true);
    Engine.Frame();
    if (shown)
    {
        button();
    }
    Engine.Frame();
    return true;
}

string Show()
{
    LevelManager level = Scene.levelManager;
    Animator face = Scene.player.transform.GetChild(0).GetComponent<Animator>();
    // Names the set flags in this order, e.g. "Blink,Hit", or "plain" when none is set.
    string expression = string.Join(",", new[] { "Blink", "Hit", "Vectory" }.Where(face.GetBool).DefaultIfEmpty("plain"));
    return $"level {level.levelNow} \"{level.levelText.text}\" | pause {On(Scene.uIManager.stopInterface.activeSelf)} | mid {On(Scene.uIManager.mid.activeSelf)}"
        + $" | next {On(level.nextLevelButton.activeSelf)} | last {On(level.lastLevelButton.activeSelf)} | edit {On(Scene.player.isCreAndDes)}"
        + $" | ball {Position(Scene.player.transform.position)} | face {expression} | blocks {level.walls.childCount}";
}

string On(bool shown) => shown ? "on" : "off";

string Position(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
