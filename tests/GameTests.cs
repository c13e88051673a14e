/*
 * Drives GameScene only through Host.Run commands and checks the scripts' fields, static values
 * and the texts shown. xUnit builds a new GameTests for each test, so the constructor restarts the
 * run through MenuTests.Start and clicks Start before every test. Static fields such as
 * GameController's platform codes are therefore read after that restart. Land and Spin wrap
 * command sequences that several tests repeat.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    readonly PlayerController player;
    readonly Platform[] platforms;

    public GameTests()
    {
        MenuTests.Start();
        // The lookups below need GameScene built, hence one frame after the click.
        Run("click Start", "frames 1");
        player = GameObject.Find("Player").GetComponent<PlayerController>();
        // The inactive platform template is skipped, so these are the first level's platforms in
        // creation order.
        platforms = UnityEngine.Object.FindObjectsOfType<Platform>();
    }

    /// <summary>
    /// Output is discarded, and an exception from a command fails the test, since only Main
    /// catches.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, line => Host.Run(line));

    Rigidbody2D Body => player.GetComponent<Rigidbody2D>();

    Color Trail => player.GetComponent<TrailRenderer>().material.GetColor("_TintColor");

    // Lands the player dx from the middle of the platform's combo zone, dy above the platform.
    void Land(Platform platform, float dx = 0, float dy = .6f)
    {
        Vector3 at = platform.transform.position;
        float x = at.x + .279f * platform.comboBox.transform.localPosition.x * platform.transform.localScale.x / .5f - .35f + dx;
        // Each landing replays exit, move, enter and hit in that order, then one frame, so
        // repeated calls on one platform start again from an exit.
        Run("exit Player LowerTrigger", $"move Player {x} {at.y + dy}", "enter Player LowerTrigger", "hit Player Platform", "frames 1");
    }

    [Fact]
    public void LevelCreatesTenPlatformsWithinTheWallsAndThreeComboCodes()
    {
        Assert.Equal(10, platforms.Length);
        for (int i = 0; i < 10; i++)
        {
            Vector3 at = platforms[i].transform.localPosition;
            float width = platforms[i].transform.localScale.x;
            // Platform i should sit near -2.28029 + 3.65 i: for i = 2 that is 5.01971, with
            // 4.81971 to 5.51971 accepted.
            Assert.InRange(at.y - (-2.28029f + 3.65f * i), -.2f, .5f);
            Assert.InRange(width, 220 / 400f, 225 / 400f);
            // Wider platforms get less room: a width of 0.55 allows |x| up to 5.4 - 3.982 = 1.418.
            Assert.InRange(Math.Abs(at.x), 0, 5.4f - 7.24f * width);
        }
        Assert.Equal(3, GameController.platformTypeCode.Distinct().Count());
    }

    [Fact]
    public void ComboBoxesFollowTheComboCodes()
    {
        int[] codes = GameController.platformTypeCode;
        float[] before = platforms.Select(p => p.comboBox.transform.localPosition.x).ToArray();
        Run("frames 1");
        for (int counter = 1; counter <= 10; counter++)
        {
            Transform box = platforms[counter - 1].comboBox.transform;
            // none, whole, or a random width from 1.5 to 5; only the random ones slide, on every movingCombo-th
            float width = counter % codes[0] == 0 ? 0 : counter % codes[1] == 0 ? 8.68f : Math.Clamp(box.localScale.x, 1.5f, 5f);
            Assert.Equal(width, box.localScale.x);
            Assert.InRange(Math.Abs(box.localPosition.x), 0, 12.91f - 1.48733f * width + .5f);
            // In the extra frame, only a random-width box on a multiple of codes[2] should have
            // moved, by 0.24 to three decimals.
            Assert.Equal(width != 0 && width != 8.68f && counter % codes[2] == 0 ? .24f : 0, Math.Abs(box.localPosition.x - before[counter - 1]), 3);
        }
    }

    [Fact]
    public void LandingJustAboveAPlatformOrOnTheGroundAllowsAJumpAndOverTheComboBoxACombo()
    {
        Land(platforms[0]);
        Assert.True(player.canJump && player.isCombo);
        Land(platforms[0], 3);
        Assert.True(player.canJump && !player.isCombo);
        Land(platforms[0], 0, 1.2f);
        Assert.False(player.canJump);
        Land(platforms[0], 0, .3f);
        Assert.False(player.canJump);
        Run("hit Player Ground", "frames 1");
        Assert.True(player.canJump);
    }

    [Fact]
    public void PlatformsFarBelowFallAndTheDestroyerRemovesThem()
    {
        Run("move Player 0 5", "enter Player Score", "frames 1");
        Rigidbody2D fallen = platforms[0].GetComponent<Rigidbody2D>();
        Assert.Equal((RigidbodyType2D.Dynamic, 10 / 120f, 100f, RigidbodyConstraints2D.FreezeRotation), (fallen.bodyType, fallen.gravityScale, fallen.mass, fallen.constraints));
        Assert.Equal(RigidbodyType2D.Kinematic, platforms[1].GetComponent<Rigidbody2D>().bodyType);
        // The first Platform(Clone) in creation order is platforms[0], the one that fell.
        Run("enter Platform(Clone) Destroyer");
        Assert.False(platforms[0].gameObject.activeInHierarchy);
        Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<Platform>().Length);
    }

    [Fact]
    public void BallRollsAtTheChosenVelocityTurningAtEachWallInTurn()
    {
        Assert.Equal(10, Body.velocity.x, 3);
        foreach ((string wall, float velocity) in new[] { ("Left Wall", 10f), ("Right Wall", -10f), ("Right Wall", -10f), ("Left Wall", 10f) })
        {
            Run("hit Player " + wall, "frames 1");
            Assert.Equal(velocity, Body.velocity.x, 3);
        }
        Run("move Player 0 5", "enter Player Score", "frames 1");
        // 10 × 301 / 300 ≈ 10.033.
        Assert.Equal(10 * 301 / 300f, Body.velocity.x, 3);
    }

    [Fact]
    public void TapJumpsHigherOnAComboAndHigherStillOnAChainedOne()
    {
        Land(platforms[0]);
        Run("tap", "frames 1");
        Assert.Equal((Mathf.Sqrt(2 * 10 * 88), Color.red), (Body.velocity.y, Trail));
        Land(platforms[1]);
        Run("tap", "frames 1");
        Assert.Equal((Mathf.Sqrt(2 * 10 * 124), Color.red), (Body.velocity.y, Trail));
    }

    [Fact]
    public void TapJumpsOnlyWhenAllowedAndTheComboEndsInTime()
    {
        Run("tap", "frames 1");
        Assert.Equal(0, Body.velocity.y);
        Run("hit Player Ground", "frames 1", "tap", "frames 1");
        Assert.Equal(Mathf.Sqrt(2 * 10 * 50), Body.velocity.y);
        Land(platforms[0]);
        // That makes fifty-two frames after the tap in all.
        Run("tap", "frames 1", "frames 51");
        Assert.Equal(("0.480", Color.red), (MenuTests.Text("ComboTimeText"), Trail));
        Run("frames 1");
        Assert.Equal(new Color(0.25f, 0.675f, 1f, 0.3755f), Trail);
    }

    [Fact]
    public void ScoreTriggerAboveTheBestHeightAddsAPoint()
    {
        Run("move Player 0 1", "enter Player Score", "move Player 0 1.9", "enter Player Score");
        Assert.Equal(("1", 1), (MenuTests.Text("ScoreText"), PlayerPrefsManager.getHighscore()));
        Run("move Player 0 2.1", "enter Player Score");
        Assert.Equal(("2", 2), (MenuTests.Text("ScoreText"), PlayerPrefsManager.getHighscore()));
    }

    [Fact]
    public void FallingFarEndsTheGameAndTheMenuReturnsTwoSecondsLater()
    {
        Run("move Player 0 20", "enter Player Score", "move Player 0 -8", "frames 1");
        Assert.Null(GameObject.Find("GameOver"));
        Run("move Player 0 -8.1", "frames 100");
        Assert.Equal(("GameScene", "Game Over"), (Engine.Scene, MenuTests.Text("GameOver")));
        Run("frames 2");
        // Two more frames bring back the menu, 102 frames after the move to -8.1.
        Assert.Equal(("MenuScene", "1", 0, 0), (Engine.Scene, MenuTests.Text("BestScore"), GameController.platformCounter, PlayerController.score));
    }

    [Fact]
    public void CameraFollowsThePlayerUpAndACreatorAddsTheNextLevel()
    {
        Transform camera = GameObject.Find("Camera").transform;
        // 10 × 1920 / 1080 × 0.6 ≈ 10.667.
        Assert.Equal(10 * 1920 / 1080f * .6f, Camera.main.orthographicSize, 3);
        Assert.Equal(3, camera.position.y);
        Run("move Player 0 20", "frames 1");
        Assert.Equal(new Vector3(0, 20, -10), camera.position);
        Run("enter Camera Creator", "frames 1");
        // FindObjectsOfType follows creation order, so the first ten are the first level's
        // platforms and the rest are the new level's.
        Platform[] next = UnityEngine.Object.FindObjectsOfType<Platform>().Skip(10).ToArray();
        Assert.Equal(10, next.Length);
        Assert.All(next, p => Assert.InRange(p.transform.localScale.x, 210 / 400f, 215 / 400f));
        Assert.Equal((36.5f, 36.5f), (next[0].transform.parent.position.y, GameObject.FindWithTag("Creator").transform.position.y));
    }

    [Fact]
    public void BallSpinsWhileRollingAndSlowsToAStopInTheAir()
    {
        Run("hit Player Ground", "frames 5");
        Assert.Equal(-13.2f, Spin(), 3);
        Run("leave Player Ground");
        Assert.Equal(-12.6f, Spin(), 3);
        Run("frames 30");
        Assert.Equal(0, Spin());
    }

    /// <summary>
    /// The difference is meaningful because Transform.Rotate here adds to eulerAngles without
    /// wrapping.
    /// </summary>
    float Spin()
    {
        float before = player.transform.eulerAngles.z;
        Run("frames 1");
        return player.transform.eulerAngles.z - before;
    }
}
