using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The base of the lobby's scenes: going from one to another by name.</summary>
public class BaseScene : MonoBehaviour
{
    public void ZentezaLoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
