/*
 * Tests run one at a time because Engine, Scene, Time and the PlayerPrefs file are static and
 * shared. The constructor wipes saved progress before each test. Start clears the engine,
 * optionally seeds LevelNow and MaxLevel, then builds the scene and runs one frame; the game opens
 * paused, so most tests call Play before tapping. Tap turns world units into pixels and runs a
 * frame, and Win chains Play, a tap on the flag and 75 frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game from its scene and drives it through frames, touches and the buttons'
// methods, as the host does.
public class GameTests
{
    public GameTests() => PlayerPrefs.DeleteAll();

    private static LevelManager Level => Scene.levelManager;

    private static UIManager UI => Scene.uIManager;

    private static Transform Ball => Scene.player.transform;

    private static Vector2 Velocity => Scene.player.GetComponent<Rigidbody2D>().velocity;

    private static int Blocks => Level.walls.childCount;

    /// <summary>
    /// The -1 defaults leave the prefs as they are, so a later Start in the same test picks up what
    /// the earlier run saved.
    /// </summary>
    private static void Start(int levelNow = -1, int maxLevel = -1)
    {
        Engine.Clear();
        if (levelNow >= 0)
        {
            PlayerPrefs.SetInt("LevelNow", levelNow);
            PlayerPrefs.SetInt("MaxLevel", maxLevel);
        }
        Scene.Build();
        Engine.Frame();
    }

    // A touch at a world point, through the camera's 60 pixels a unit.
    private static void Tap(float x, float y, bool overUI = false)
    {
        // Tap(6, -3) gives pixel (760, 120), which the camera maps back to (6, -3).
        Engine.Touch(400 + 60 * x, 300 + 60 * y, overUI);
        Engine.Frame();
    }

    private static void Play()
    {
        UI.ClickOnce();
        Engine.Frame();
    }

    private static void Win()
    {
        Play();
        Tap(6, -3);
        Engine.Run(1.5f);
    }

    private static bool Face(string expression) => Ball.GetChild(0).GetComponent<Animator>().GetBool(expression);

    // Places a block in edit mode and tells whether it is still there after the next frame.
    private static bool BlockStays(float x, float y)
    {
        // Ten frames run first, because a tap one frame after a placement places nothing.
        Engine.Run(0.2f);
        Tap(x, y);
        int placed = Blocks;
        // A block inside a trigger is seen in this frame's physics step and removed at the frame's
        // end. The placed > 0 check stops a tap that placed nothing from counting as a block that
        // stayed.
        Engine.Frame();
        return Blocks == placed && placed > 0;
    }

    [Fact]
    public void StartOpensPausedOnTheSavedLevel()
    {
        Start(3, 5);
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 10).Where(i => Level.edges.transform.GetChild(i).gameObject.activeSelf));
        Assert.True(Ball.position.Equals(Level.playePos.flagPos[3]) && Level.flag.transform.position.Equals(Level.flagpos.flagPos[3]));
        Assert.Equal("Level 4", Level.levelText.text);
        Assert.True(Time.timeScale == 0 && UI.stopInterface.activeSelf && UI.mid.activeSelf);
        Assert.True(Level.nextLevelButton.activeSelf && Level.lastLevelButton.activeSelf);
        PlayerPrefs.DeleteAll();
        Start();
        // With no saved keys the game opens on level 0, with neither level button shown.
        Assert.False(Level.levelNow > 0 || Level.nextLevelButton.activeSelf || Level.lastLevelButton.activeSelf);
    }

    [Fact]
    public void LastOrderedTargetArmsTheFlag()
    {
        Start(8, 8);
        Play();
        BoxCollider2D flag = Level.flag.GetComponent<BoxCollider2D>();
        // On level index 8 the flag's collider is off until the targets are hit in order.
        Assert.False(flag.enabled);
        Ball.position = new Vector3(4, -3, 0);
        // Launched from x 4, the ball reaches the flag without passing a target, so MaxLevel stays
        // at 8.
        Tap(6, -3);
        Engine.Run(0.5f);
        Assert.Equal(8, PlayerPrefs.GetInt("MaxLevel"));
        // Moved back to the start with its speed kept, the ball passes the head at x -2 and the
        // second target at x 2 before reaching the flag. That wins the level and lifts MaxLevel to
        // 9.
        Ball.position = new Vector3(-6, -3, 0);
        Engine.Run(1.5f);
        Assert.True(flag.enabled);
        Assert.Equal(9, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void GoingBackFromLevel8LeavesTheFlagLive()
    {
        Start(8, 9);
        Engine.Frame();
        // Going back to index 7, which has no targets, must turn the flag collider back on;
        // otherwise Win could not show index 7's "Level 8 cleared".
        Level.LastLevel();
        Win();
        Assert.Equal("Level 8 cleared", Level.levelText.text);
    }

    [Fact]
    public void WhilePausedTapsObstaclesAndTimersWait()
    {
        Start(1, 1);
        Tap(6, -3);
        Scene.player.Click();
        Tap(0, 2);
        Scene.player.Click();
        Transform mover = Object.FindObjectOfType<MoveCollider>().transform;
        // While paused, timeScale is 0, so deltaTime and Time.time don't advance and physics is
        // skipped. The ball, the mover and the timers therefore all stand still.
        Engine.Run(4);
        Assert.True(Velocity.x == 0 && Blocks == 0 && mover.position.x == 0 && !Face("Blink"));
        Play();
        Engine.Run(0.5f);
        Assert.True(mover.position.x > 0 && !UI.stopInterface.activeSelf);
        Play();
        Assert.True(Time.timeScale == 0 && UI.stopInterface.activeSelf);
    }

    [Fact]
    public void TapLaunchesFromTheGroundWithFixedForce()
    {
        Start();
        Play();
        Assert.True(Scene.player.GetComponent<AudioSource>().isPlaying && Face("Hit"));
        Tap(6, -3);
        // A 12-unit tap gives velocity 10, the force itself, because the stub's body has mass 1.
        Assert.Equal(10, Velocity.x, 0.01);
        Tap(-6, 3);
        Assert.Equal(0, Velocity.y, 0.01);
        Engine.Run(0.3f);
        Assert.False(Face("Hit"));
        // A tap one unit behind the ball adds -10 to the +10 it had, leaving 0: the impulse is the
        // same size whatever the tap distance.
        Tap(Ball.position.x - 1, -3);
        Assert.Equal(0, Velocity.x, 0.01);
        Engine.Run(0.2f);
        // Lifted to y 2, the ball has no ground under it, so the tap adds nothing.
        Ball.position = new Vector3(0, 2, 0);
        Tap(3, 2);
        Assert.Equal(0, Velocity.x, 0.01);
        Engine.Run(1.5f);
        Tap(6, -3, true);
        Assert.Equal(0, Velocity.x, 0.01);
    }

    [Fact]
    public void EditModePlacesAndRemovesNewBlocks()
    {
        Start();
        Play();
        Tap(6, -3);
        // Edit mode holds the ball where it is; leaving edit mode gives back the velocity of 10
        // that is checked below.
        Scene.player.Click();
        Vector3 frozen = Ball.position;
        Tap(0, 0);
        Tap(2, 0);
        Assert.Equal(1, Blocks);
        Engine.Run(0.2f);
        // The tap on the ball below places nothing, so the count of 0 shows that this tap removed
        // the block.
        Tap(0, 0);
        Engine.Run(0.2f);
        Tap(frozen.x, frozen.y);
        Assert.Equal(0, Blocks);
        Assert.Equal(frozen, Ball.position);
        // Centres 0.8 apart put a 1-unit block inside the ball, so the block is removed.
        Assert.False(BlockStays(frozen.x + 0.8f, frozen.y));
        Assert.True(BlockStays(0, 0));
        Scene.player.Click();
        Assert.Equal(10, Velocity.x, 0.01);
        Ground block = Level.walls.GetChild(0).GetComponent<Ground>();
        Assert.Equal(block.color, block.GetComponent<SpriteRenderer>().color);
        Scene.player.Click();
        Engine.Run(0.2f);
        // Tapping a block placed in an earlier edit session does not remove it.
        Tap(0, 0);
        Assert.Equal(1, Blocks);
    }

    [Fact]
    public void ReachingTheFlagWinsTheLevel()
    {
        Start();
        Win();
        Assert.True(Face("Vectory") && Time.timeScale == 0 && !UI.mid.activeSelf && Level.nextLevelButton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal("Level 1 cleared", Level.levelText.text);
        Start(2, 5);
        Win();
        Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
        Start(9, 9);
        Win();
        // Winning the last index, 9, saves MaxLevel 10 and hides the next button.
        Assert.True(PlayerPrefs.GetInt("MaxLevel") == 10 && !Level.nextLevelButton.activeSelf);
    }

    [Fact]
    public void FailZoneRestartsTheLevel()
    {
        Start();
        Play();
        Scene.player.Click();
        Tap(0, 0);
        Scene.player.Click();
        // Launched left into the fail zone at x -9, the level reloads: the ball is back at -6, the
        // placed blocks are gone and the game is not paused.
        Tap(-9, -3);
        Engine.Run(1);
        Assert.Equal(-6, Ball.position.x, 0.01);
        Assert.True(Blocks == 0 && Time.timeScale == 1);
    }

    [Fact]
    public void RestartButtonReloadsAndResumes()
    {
        Start();
        Play();
        Tap(6, -3);
        Engine.Run(0.3f);
        UI.ClickOnce();
        UI.Restart();
        Engine.Frame();
        Assert.Equal(-6, Ball.position.x, 0.01);
        Assert.True(Time.timeScale == 1 && !UI.stopInterface.activeSelf);
    }

    [Fact]
    public void LevelButtonsStayWithinUnlockedLevels()
    {
        Start(0, 2);
        Enumerable.Range(0, 3).ToList().ForEach(_ => Level.NextLevel());
        Assert.True(Level.levelNow == 2 && !Level.nextLevelButton.activeSelf);
        Enumerable.Range(0, 3).ToList().ForEach(_ => Level.LastLevel());
        Assert.True(Level.levelNow == 0 && Level.nextLevelButton.activeSelf && !Level.lastLevelButton.activeSelf);
        Level.NextLevel();
        Assert.False(Level.edges.transform.GetChild(0).gameObject.activeSelf);
        Start();
        // Switching levels saves LevelNow, so a fresh start opens level 1.
        Assert.Equal(1, Level.levelNow);
    }

    [Fact]
    public void ExitButtonQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        UI.Exit();
        Assert.True(quit);
    }

    [Fact]
    public void ObstaclesMoveExceptInEditMode()
    {
        Start(1, 2);
        Play();
        Transform mover = Object.FindObjectOfType<MoveCollider>().transform;
        Engine.Run(2.5f);
        Assert.Equal(-0.5, mover.position.x, 0.1);
        Engine.Run(2);
        Assert.Equal(0.5, mover.position.x, 0.1);
        Scene.player.Click();
        Engine.Run(0.5f);
        Assert.Equal(0.5, mover.position.x, 0.1);
        Scene.player.Click();
        Level.NextLevel();
        Engine.Run(0.2f);
        Transform bar = Object.FindObjectOfType<RotateCollider>().transform;
        Assert.Equal(10, System.Math.Abs(bar.localEulerAngles.z), 0.01);
        Scene.player.Click();
        Engine.Run(0.5f);
        Assert.Equal(10, System.Math.Abs(bar.localEulerAngles.z), 0.01);
    }

    [Fact]
    public void GoalFailZoneAndActiveTargetRemoveBlocks()
    {
        Start();
        Play();
        Scene.player.Click();
        // (6.8, -2.5) overlaps the flag at (6, -3), and (-8.2, -2) overlaps the fail zone at (-9,
        // -2). On x each is 0.8 off, and 0.8 × 2 = 1.6 < 2.
        Assert.False(BlockStays(6.8f, -2.5f) || BlockStays(-8.2f, -2));
        Start(8, 8);
        Play();
        Scene.player.Click();
        // (-2, -2.2) overlaps the head target, which removes the block. The second target at x 2
        // isn't active yet, so a block over it stays.
        Assert.False(BlockStays(-2, -2.2f));
        Assert.True(BlockStays(2, -2.2f));
    }

    [Fact]
    public void FaceBlinksStaysUprightAndCheers()
    {
        Start();
        Play();
        Ball.localEulerAngles = new Vector3(0, 0, 30);
        for (int i = 0; i < 150 && !Face("Blink"); i++)
        {
            Engine.Frame();
        }
        Assert.True(Face("Blink"));
        Assert.Equal(-30, Ball.GetChild(0).localEulerAngles.z);
        Engine.Run(1);
        Assert.False(Face("Blink"));
        Start();
        Win();
        UI.ClickOnce();
        Engine.Run(0.3f);
        Assert.False(Face("Vectory"));
    }

    [Fact]
    public void DeleteClearsProgress()
    {
        Start(3, 5);
        Level.Delete();
        Assert.False(PlayerPrefs.HasKey("LevelNow") || PlayerPrefs.HasKey("MaxLevel"));
        Start();
        Assert.Equal(0, Level.levelNow);
    }

    [Fact]
    public void SecondGameManagerDestroysItself()
    {
        Start();
        GameManager first = GameManager._instance;
        GameManager second = new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Frame();
        // The duplicate destroys itself during its first frame, so the reference now compares
        // equal to null.
        Assert.True(second == null);
        Assert.Same(first, GameManager._instance);
    }
}
