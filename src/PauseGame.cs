/*
 * Drives the pause menu buttons. Pause shows the menu and sets Time.timeScale to 0, which freezes
 * time-scaled motion and FixedUpdate, and Resume reverses both. The static GamePaused flag is
 * shared with any reader. Menu resets the time scale before it loads the menu scene, so that scene
 * does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseGame : MonoBehaviour
{
    public static bool GamePaused = false;
    public GameObject PauseMenu;
    public GameObject ContinueMenu;
    public int MenuScene;
	public bool freeplay = false;
	public GameObject ExtraMenu;
	// Update is called once per frame
	void Update()
    {
		
    }

    public void Resume()
    {
        PauseMenu.SetActive(false);
        Time.timeScale = 1f;
        GamePaused = false;
    }

    public void Pause()
    {
        PauseMenu.SetActive(true);
        Time.timeScale = 0f;
        GamePaused = true;
    }

    public void Menu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(MenuScene);
    }

    public void Quit()
    {
        Application.Quit();
        
    }

}
