/*
 * Survives scene loads and loads scenes by name for the other controllers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralController : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
   
}
