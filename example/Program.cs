// Plays the engine's part: builds the scenes, presses the menu button and Start, then steps the loop
// one second (50 steps) for each line of held keys read from standard input.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // Exactly one argument, "1" or "2", is accepted; anything else prints the usage line and
        // returns before any scene is built.
        if (args.Length != 1 || (args[0] != "1" && args[0] != "2"))
        {
            Console.WriteLine("usage: dotnet run --project example -- 1|2   (1: against the computer, 2: two players)");
            return;
        }
        Open(args[0] == "1" ? 1 : 2);
        Object.FindObjectsOfType<Starter>()[0].StartCountDown();
        var ball = Object.FindObjectsOfType<BallMover>()[0];
        // The stub finds components in creation order, so paddles[0] is Player 1 at x -8 and
        // paddles[1] the paddle at x 8.
        var paddles = Object.FindObjectsOfType<PlayerMover>();
        string line;
        for (int second = 1; (line = Console.ReadLine()) != null; second++)
        {
            // Keys are replaced, not added, per line: a key left off the next line counts as
            // released for that whole second.
            Input.held.Clear();
            // Names must match KeyCode members exactly, case included; an unknown name is reported
            // and skipped, and the rest of the line still applies.
            foreach (var key in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                if (Enum.IsDefined(typeof(KeyCode), key)) Input.held.Add(Enum.Parse<KeyCode>(key));
                else Console.WriteLine("unknown key: " + key);
            // 50 steps of Time.fixedDeltaTime 0.02 s make one second of game time.
            for (int step = 0; step < 50; step++) Engine.Step();
            var position = ball.transform.position;
            Console.WriteLine($"{second}s: ball x {position.x:F2} z {position.z:F2}, paddles z {paddles[0].transform.position.z:F2} and {paddles[1].transform.position.z:F2}; {ball.player1ScoreText.text}, {ball.player2ScoreText.text}");
        }
    }

    /// <summary>Loads the menu, presses its button for scene 1 or 2, and runs one step so that Start runs.</summary>
    public static void Open(int scene)
    {
        FillBuildList();
        SceneManager.LoadScene(0);
        var menu = Object.FindObjectsOfType<StareTheGamw>()[0];
        if (scene == 1) menu.LoadScene1(); else menu.LoadScene2();
        // Besides Start, this step also runs one FixedUpdate, Update and physics move.
        Engine.Step();
    }

    static void FillBuildList()
    {
        SceneManager.buildList.Clear();
        // Build index 0 is the menu, 1 the court with a computer paddle, 2 the two-player court.
        SceneManager.buildList.Add(() => new GameObject("Menu").AddComponent<StareTheGamw>());
        SceneManager.buildList.Add(() => Court(false));
        SceneManager.buildList.Add(() => Court(true));
    }

    /// <summary>
    /// Position is the box centre and localScale its full size; y is 0 and height 1 for every box,
    /// so the stub's overlap test always passes on y (0 * 2 &lt; 1 + 1).
    /// </summary>
    static GameObject Box(string name, string tag, float x, float z, float width, float depth)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, 0, z);
        box.transform.localScale = new Vector3(width, 1, depth);
        box.AddComponent<Collider>();
        return box;
    }

    static void Court(bool twoPlayers)
    {
        Box("Top wall", "Wall", 0, 6.5f, 18, 1);
        Box("Bottom wall", "Wall", 0, -6.5f, 18, 1);
        Box("Right goal", "GoalPost", 9.5f, 0, 1, 14);
        Box("Left goal", "GoalPost2", -9.5f, 0, 1, 14);
        Paddle("Player 1", -8, true, KeyCode.W, KeyCode.S);
        Paddle(twoPlayers ? "Player 2" : "Computer", 8, twoPlayers, KeyCode.UpArrow, KeyCode.DownArrow);
        var ball = Box("Ball", "Ball", 0, 0, 0.5f, 0.5f);
        ball.AddComponent<Rigidbody>();
        var mover = ball.AddComponent<BallMover>();
        // speed is not public, so it is set by reflection to 8; without such an instance field
        // GetField gives null and SetValue throws NullReferenceException.
        typeof(BallMover).GetField("speed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mover, 8f);
        mover.a = new GameObject("Hit sound").AddComponent<AudioSource>();
        mover.b = new GameObject("Goal sound").AddComponent<AudioSource>();
        mover.player1ScoreText = Score("Player 1: 0");
        mover.player2ScoreText = Score("Player 2: 0");
        var start = new GameObject("Start button");
        // When the Animator's 3 s clip ends, the stub sends StartGame to each behaviour on this
        // object, here the Starter.
        start.AddComponent<Animator>().endEvent = "StartGame";
        start.AddComponent<Starter>();
    }

    static void Paddle(string name, float x, bool isPlayer, KeyCode up, KeyCode down)
    {
        var paddle = Box(name, "Player", x, 0, 0.5f, 2);
        paddle.AddComponent<Rigidbody>();
        var mover = paddle.AddComponent<PlayerMover>();
        (mover.isPlayer, mover.up, mover.down) = (isPlayer, up, down);
    }

    static Text Score(string text)
    {
        var score = new GameObject(text).AddComponent<Text>();
        score.text = text;
        return score;
    }
}
