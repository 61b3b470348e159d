using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    Scene s;

    /// <summary>
    /// s is a build index, not a name.
    /// </summary>
    public void Load(int s)
    {
        SceneManager.LoadScene(s);
    }
}
