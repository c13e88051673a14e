/*
 * Shows the saved best score and the physics settings, and lets buttons change gravity and
 * velocity in memory. The values are written to PlayerPrefs only when the game is started after
 * something changed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuController : MonoBehaviour
{
    public GeneralController generalController;
    private int velocity;
    private float gravity;
    private bool sthChanged;
    public Text gravityText, velocityText, bestScoreValue;

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        bestScoreValue.text = PlayerPrefsManager.getHighscore().ToString();
        gravity = PlayerPrefsManager.getGravity();
        velocity = PlayerPrefsManager.getVelocity();
        gravityText.text = gravity.ToString("0.0");
        velocityText.text = velocity.ToString();
    }

    void Update()
    {
    }

    public void StartButtonOnClick()
    {
        // LoadScene takes effect at the end of the frame, so the saves below still happen before
        // the game scene's controllers read them in Start.
        generalController.LoadScene("GameScene");
        if (sthChanged)
        {
            PlayerPrefsManager.setGravity(gravity);
            PlayerPrefsManager.setVelocity(velocity);
        }
    }

    public void PhysicsButtonsOnClick()
    {
        // The adjustment depends on the name of the clicked button. No range is enforced, so
        // values can reach zero or go below it.
        string name = EventSystem.current.currentSelectedGameObject.name;
        switch (name)
        {
            case "Gravity1":
                gravity -= .1f;
                break;
            case "Gravity2":
                gravity -= 1;
                break;

            case "Gravity3":
                gravity += 1;
                break;
            case "Gravity4":
                gravity += .1f;
                break;

            case "Velocity1":
                velocity -= 1;
                break;
            case "Velocity2":
                velocity -= 10;
                break;

            case "Velocity3":
                velocity += 10;
                break;
            case "Velocity4":
                velocity += 1;
                break;

            // The value labels act as reset buttons, to 8 and 400 rather than the stored defaults
            // of 10 and 500.
            case "GravityValue":
                gravity = 8;
                break;

            case "VelocityValue":
                velocity = 400;
                break;

        }

        // Set on every click, including a name that matches no case.
        sthChanged = true;
        gravityText.text = gravity.ToString("0.0");
        velocityText.text = velocity.ToString();

    }
}
