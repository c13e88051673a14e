/*
 * Tests for the menu scene, run one at a time because they share engine state and static fields.
 * Before each test, Start resets the statics and starts a fresh run through Host. Tests then drive
 * the game with Host commands ("click", "frames", "overlay") or Engine calls, and read UI labels
 * by object name through Text. They cover how preferences are shown and changed, loading the game
 * scene, Facebook setup with the overlay pause, and date-based score clearing.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a clean run.
    /// </summary>
    public MenuTests() => Start();

    // A new run of the game: the engine's state and the game's statics as at a process start.
    internal static void Start()
    {
        // Static fields keep their values across tests in one process, so they are zeroed here by
        // hand.
        GameController.platformCounter = 0;
        PlayerController.score = 0;
        Host.Start();
    }

    /// <summary>
    /// Fails with a null reference if no object has that name.
    /// </summary>
    internal static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void MenuShowsPreferencesOrDefaults()
    {
        // Checks the defaults before Boot reloads the menu; after the preferences are set, one
        // frame redraws the labels, and 12.34 is shown to one decimal as "12.3".
        Assert.Equal(("10.0", "500", "0"), (Text("GravityText"), Text("VelocityText"), Text("BestScore")));
        Engine.Boot(Scenes.Load, "MenuScene");
        PlayerPrefsManager.setGravity(12.34f);
        PlayerPrefsManager.setVelocity(450);
        PlayerPrefsManager.setHighscore(7);
        Engine.Frame();
        Assert.Equal(("12.3", "450", "7"), (Text("GravityText"), Text("VelocityText"), Text("BestScore")));
    }

    /// <summary>
    /// Each case starts from 10.0 and 500, so Gravity1 lowers gravity by 0.1, Gravity3 raises it by
    /// 1, and Velocity2 lowers velocity by 10.
    /// </summary>
    [Theory]
    [InlineData("Gravity1", "9.9", "500")]
    [InlineData("Gravity2", "9.0", "500")]
    [InlineData("Gravity3", "11.0", "500")]
    [InlineData("Gravity4", "10.1", "500")]
    [InlineData("Velocity1", "10.0", "499")]
    [InlineData("Velocity2", "10.0", "490")]
    [InlineData("Velocity3", "10.0", "510")]
    [InlineData("Velocity4", "10.0", "501")]
    [InlineData("GravityValue", "8.0", "500")]
    [InlineData("VelocityValue", "10.0", "400")]
    public void PhysicsButtonsChangeTheirValue(string button, string gravity, string velocity)
    {
        Host.Run("click " + button);
        Assert.Equal((gravity, velocity), (Text("GravityText"), Text("VelocityText")));
    }

    [Fact]
    public void StartLoadsGameKeepingGeneralControllerAndSavingChanges()
    {
        GameObject generalController = GameObject.Find("GeneralController");
        Host.Run("click Velocity3");
        Host.Run("click Start");
        Host.Run("frames 1");
        Assert.Equal("GameScene", Engine.Scene);
        Assert.Same(generalController, GameObject.Find("GeneralController"));
        Assert.Equal((10f, 510), (PlayerPrefsManager.getGravity(), PlayerPrefsManager.getVelocity()));
        // Velocity 510 gives a horizontal speed of 10.2, compared to three decimal places.
        Assert.Equal(10.2f, GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void StartWithNoChangeSavesNothing()
    {
        Host.Run("click Start");
        Host.Run("frames 1");
        // -1 comes back only if no value was ever stored under that key.
        Assert.Equal(("GameScene", -1f, -1), (Engine.Scene, PlayerPrefs.GetFloat("gravity", -1), PlayerPrefs.GetInt("velocity", -1)));
    }

    [Fact]
    public void FacebookInitialisedOnceAndOverlayPausesTime()
    {
        Assert.Equal((true, 1), (FB.IsInitialized, FB.Activations));
        Host.Run("overlay on");
        float time = Time.fixedTime;
        Host.Run("frames 3");
        // While the overlay is on, timeScale is 0, so fixedTime stays put for all three frames.
        Assert.Equal((0f, time), (Time.timeScale, Time.fixedTime));
        Host.Run("overlay off");
        Host.Run("frames 1");
        Assert.True(Time.timeScale == 1 && Time.fixedTime > time);
        GameObject.Find("GeneralController").GetComponent<GeneralController>().LoadScene("MenuScene");
        Host.Run("frames 1");
        // Loading the menu again raises the count to 2.
        Assert.Equal((true, 2), (FB.IsInitialized, FB.Activations));
    }

    [Fact]
    public void PreferencesKeepValuesAndSetDateClearsScoresOnANewDayOnly()
    {
        PlayerPrefsManager.SetNickname("ball");
        PlayerPrefsManager.setBallType(3);
        PlayerPrefsManager.setHighscore(20);
        PlayerPrefsManager.setLastscore(5);
        // The first call on a new day clears both scores, while a second call on the same day
        // keeps them.
        PlayerPrefsManager.setDate();
        Assert.Equal(("ball", 3, 0, 0), (PlayerPrefsManager.GetNickname(), PlayerPrefsManager.getBallType(), PlayerPrefsManager.getHighscore(), PlayerPrefsManager.getLastscore()));
        PlayerPrefsManager.setHighscore(20);
        PlayerPrefsManager.setLastscore(5);
        PlayerPrefsManager.setDate();
        Assert.Equal((20, 5, System.DateTime.Today.Day), (PlayerPrefsManager.getHighscore(), PlayerPrefsManager.getLastscore(), PlayerPrefsManager.getDate()));
    }
}
