/*
 * Load sends each scene name to one of two builders, and any other name builds nothing. Each
 * builder creates its objects through Make and then assigns the references the scripts read, all
 * before the same engine frame gives those scripts Awake and Start. LoadGame keeps the platform
 * and level templates under an inactive object and clones the level once for the camera.
 */
using UnityEngine;
using UnityEngine.UI;

// The program's start: builds the objects of MenuScene and GameScene and wires them, as the scene files do in Unity.
// The host registers Load as the engine's scene loader.
public static class Scenes
{
    public static void Load(string scene)
    {
        if (scene == "MenuScene")
        {
            LoadMenu();
        }
        else if (scene == "GameScene")
        {
            LoadGame();
        }
    }

    static void LoadMenu()
    {
        GeneralController generalController = Make("GeneralController").AddComponent<GeneralController>();
        Make("FacebookSDK").AddComponent<FacebookSDK>();
        MainMenuController menu = Make("MainMenu").AddComponent<MainMenuController>();
        menu.generalController = generalController;
        menu.gravityText = Make("GravityText").AddComponent<Text>();
        menu.velocityText = Make("VelocityText").AddComponent<Text>();
        menu.bestScoreValue = Make("BestScore").AddComponent<Text>();
        foreach (string button in new[] { "Gravity1", "Gravity2", "Gravity3", "Gravity4", "Velocity1", "Velocity2", "Velocity3", "Velocity4", "GravityValue", "VelocityValue" })
        {
            // All ten buttons share one handler that takes no arguments; the host's click command
            // selects the button first, which is what tells them apart.
            Make(button).AddComponent<Button>().onClick.AddListener(menu.PhysicsButtonsOnClick);
        }
        Make("Start").AddComponent<Button>().onClick.AddListener(menu.StartButtonOnClick);
    }

    static void LoadGame()
    {
        Make("GameController").AddComponent<GameController>();

        GameObject player = Make("Player", "Player");
        Rigidbody2D playerBody = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        // The trail gets a Material so a color can be stored on it and read back, as the tests do
        // through _TintColor.
        player.AddComponent<TrailRenderer>().material = new Material();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.scoreText = Make("ScoreText").AddComponent<Text>();
        playerController.scoreText.text = "0";
        playerController.comboTimeText = Make("ComboTimeText").AddComponent<Text>();
        playerController.gameOverText = Make("GameOver");
        playerController.gameOverText.AddComponent<Text>().text = "Game Over";
        // Starting inactive hides GameOver from GameObject.Find until something activates it.
        playerController.gameOverText.SetActive(false);
        player.AddComponent<AnimController>().player = playerBody;

        foreach (string tag in new[] { "Ground", "Left Wall", "Right Wall", "Destroyer" })
        {
            // Names drop the space and tags keep it: "Left Wall" gives an object LeftWall tagged
            // Left Wall, which the contact commands look up by tag.
            Make(tag.Replace(" ", ""), tag).AddComponent<Collider2D>();
        }

        GameObject templates = Make("Templates");
        // Because this object is inactive, everything under it is inactive in hierarchy: the
        // template scripts never get Awake, Start or Update, and FindObjectsOfType skips them.
        templates.SetActive(false);
        GameObject platform = Make("Platform", "Platform", templates.transform);
        platform.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        platform.AddComponent<Collider2D>();
        Platform platformScript = platform.AddComponent<Platform>();
        platformScript.platform = platform;
        platformScript.comboBox = Make("ComboBox", "Untagged", platform.transform);
        foreach (string tag in new[] { "LowerTrigger", "UpperTrigger", "Score" })
        {
            Make(tag, tag, platform.transform).AddComponent<Collider2D>().isTrigger = true;
        }
        GameObject level = Make("Level", "Untagged", templates.transform);
        // The platform template is a sibling of the level, not inside it, so a cloned level's
        // platformPref still points at this template.
        level.AddComponent<LevelCreator>().platformPref = platformScript;
        Make("Creator", "Creator", level.transform).AddComponent<Collider2D>().isTrigger = true;

        GameObject camera = Make("Camera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Collider2D>().isTrigger = true;
        CameraController cameraController = camera.AddComponent<CameraController>();
        cameraController.player = player;
        cameraController.levelPref = level;
        cameraController.pool = Make("Pool").transform;
        // The clone, named Level(Clone), sits under the active Pool, so its scripts and its
        // Creator trigger are live, while levelPref stays the inactive template.
        cameraController.currentLevel = Object.Instantiate(level, cameraController.pool);
    }

    static GameObject Make(string name, string tag = "Untagged", Transform parent = null)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        return gameObject;
    }
}
