/*
 * Keeps the orthographic view fitted to the screen width and follows the player upward only. It
 * spawns the next level piece 36.5 units above the current one whenever the camera's trigger meets
 * an object tagged Creator.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public GameObject player, levelPref, currentLevel;
    public Transform pool;
    float refPlayerLoc;

    void Start()
    {
        
        // The half-height is 6 × height/width, so a 1080x1920 portrait screen gives about 10.67.
        float cameraRatio = (float)Screen.height / Screen.width, cameraSize;
        cameraSize = 10.0f * cameraRatio * .6f;
        Camera.main.orthographicSize = cameraSize;
    }


    void LateUpdate()
    {
        if (player.transform.position.y < 3)
        {
            transform.position = Vector3.up * 3f + Vector3.back * 10;
        }
        else
        {
            transform.position = Vector3.up * player.transform.position.y + Vector3.back * 10;
        }

        

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject != null && collision.gameObject.tag == "Creator")
        {
            // The Creator is disabled so it can't spawn twice, and the new piece becomes the base
            // for the next spawn.
            collision.gameObject.SetActive(false);
            GameObject newLevel = Instantiate(levelPref, pool);
            newLevel.transform.position = (currentLevel.transform.position + Vector3.up * 36.5f);
            currentLevel = newLevel;
        }
    }

        
}
