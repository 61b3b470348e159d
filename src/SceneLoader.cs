using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Loads by build index, not by name.
    /// </summary>
    public void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
    }
}
