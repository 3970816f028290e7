/*
 * Loads the scene after the active one in build order, or the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void LoadNextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }

    public void LoadStartScene()
    {
        SceneManager.LoadScene(0);
    }


}
