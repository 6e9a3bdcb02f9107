/*
 * Drives the game through the stub engine: each test rebuilds a court with Program.Open or
 * Program.Main, moves the ball or holds keys directly, advances a counted number of Engine.Step
 * calls, and checks positions, score texts or console output captured by redirecting Console.Out.
 * Because scene objects, held keys and the console are static, tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static PlayerMover[] Open(int scene)
    {
        // Keys held by an earlier test stay in the static set, and Program.Open does not clear
        // them.
        Input.held.Clear();
        Program.Open(scene);
        return Object.FindObjectsOfType<PlayerMover>();
    }

    static void Steps(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    static StringWriter Capture()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void MenuButtonsOpenOnePlayerAndTwoPlayerCourts()
    {
        Assert.Equal(new[] { true, false }, Open(1).Select(paddle => paddle.isPlayer));
        Assert.Equal(new[] { true, true }, Open(2).Select(paddle => paddle.isPlayer));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BallStaysAtTheCentreUntilTheCountdownEnds()
    {
        var log = Capture();
        // Four empty lines make Main run four seconds with no key held, then stop at end of input.
        Console.SetIn(new StringReader("\n\n\n\n"));
        Program.Main(new[] { "1" });
        var seconds = log.ToString().Split('\n');
        // These first three lines fall within the 3 s countdown clip, 150 steps.
        Assert.All(seconds.Take(3), second => Assert.Contains("ball x 0.00 z 0.00", second));
        Assert.StartsWith("4s:", seconds[3]);
        Assert.DoesNotContain("ball x 0.00 z 0.00", seconds[3]);
    }

    [Fact]
    public void BallBouncesOffPaddleAndWall()
    {
        Open(1);
        var log = Capture();
        var ball = GameObject.FindWithTag("Ball").transform;
        // At x -7.8 the ball overlaps the paddle at x -8: 0.2 * 2 < 0.5 + 0.5 on x, and 0.6 * 2 <
        // 2 + 0.5 on z.
        ball.position = new Vector3(-7.8f, 0, 0.6f);
        Steps(1);
        Assert.Contains("Hit sound plays", log.ToString());
        // Away from the paddle: (0.2, 0.6) normalized has x 0.32, raised to minDirection 0.5.
        Steps(10);
        // 10 steps × 0.5 × speed 8 × 0.02 s = 0.8, so x reaches -7.0.
        Assert.Equal(-7.8f + 10 * 0.5f * 8 * 0.02f, ball.position.x, 3);
        Assert.True(ball.position.z > 0.6f + 10 * 0.5f * 8 * 0.02f);
        Steps(40);
        float z = ball.position.z;
        Steps(1);
        Assert.True(ball.position.z < z, "the top wall flips z");
    }

    [Fact]
    public void GoalCreditsThePlayerItLogsAndResetsTheBall()
    {
        Open(1);
        var log = Capture();
        var ball = GameObject.FindWithTag("Ball").transform;
        var mover = ball.GetComponent<BallMover>();
        // x 9.3 overlaps the right goal, 0.2 * 2 < 1 + 0.5, which credits Player 1.
        ball.position = new Vector3(9.3f, 0, 0);
        Steps(1);
        Assert.Contains("Goal for Player 1!", log.ToString());
        Assert.Equal(("Player 1: 1", "Player 2: 0"), (mover.player1ScoreText.text, mover.player2ScoreText.text));
        // With the scoring step this makes 146 steps, 2.92 s, with the ball still where it scored;
        // at 151 steps, 3.02 s, it must be near the centre.
        Steps(145);
        Assert.Equal(9.3f, ball.position.x);
        Steps(5);
        Assert.InRange(ball.position.x, -0.5f, 0.5f);
        ball.position = new Vector3(-9.3f, 0, 0);
        Steps(1);
        Assert.Contains("Goal for Player 2!", log.ToString());
        Assert.Equal(("Player 1: 1", "Player 2: 1"), (mover.player1ScoreText.text, mover.player2ScoreText.text));
    }

    [Fact]
    public void KeyboardPaddleMovesWhileHeldStopsWhenLetGoAndStaysWithinMaxZ()
    {
        var paddle = Open(2)[1].transform;
        Input.held.Add(KeyCode.UpArrow);
        Steps(10);
        Assert.True(paddle.position.z > 0.5f);
        Steps(100);
        // An exact 5.5 after 110 steps holds only if the paddle is clamped there rather than
        // overshooting.
        Assert.Equal(5.5f, paddle.position.z);
        Input.held.Clear();
        Input.held.Add(KeyCode.DownArrow);
        Steps(10);
        Input.held.Clear();
        Steps(2);
        float z = paddle.position.z;
        Steps(50);
        Assert.Equal(z, paddle.position.z);
    }

    [Fact]
    public void ComputerPaddleFollowsTheBall()
    {
        var paddles = Open(1);
        GameObject.FindWithTag("Ball").transform.position = new Vector3(0, 0, -3);
        Steps(100);
        Assert.InRange(paddles[1].transform.position.z, -4f, -2f);
        Assert.Equal(0f, paddles[0].transform.position.z);
    }
}
