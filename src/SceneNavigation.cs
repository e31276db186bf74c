using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persists across scene loads like AudioManagement; every scene change goes through it.
/// </summary>
public class SceneNavigation : MonoBehaviour
{
    public static SceneNavigation instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
