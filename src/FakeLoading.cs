using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the first scene for one real-time second, then loads build index 1.
/// </summary>
public class FakeLoading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FakeLoad());
    }

    private IEnumerator FakeLoad()
    {
        // Realtime, so the wait holds even when timeScale is 0.
        yield return new WaitForSecondsRealtime(1);
        SceneManager.LoadScene(1);
    }
}
