/*
 * Turns one typed line into an action: filling a menu input field, clicking a button of the active
 * scene, setting Input's keys or mouse, stepping Player frames, or printing the scene state. Run
 * dispatches on the first word. Click checks the build index before calling the menu or pause
 * scripts, and Show reads the objects that Scenes keeps. A missing argument or an unknown field
 * name is not checked here, so it reaches the caller as an exception.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One typed command: type FIELD TEXT, click BUTTON, hold KEY, release KEY, press KEY, mouse X Y,
/// frames N, show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // The line splits into at most three parts, so the text of type keeps its spaces: "type
        // color1 dark red" gives type, color1 and "dark red". An empty line gives no words.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            // The field is looked up on Setparam by its exact name and read from the menu's form.
            // For an unknown name GetField returns null and the call throws. With no text, the
            // field is set to an empty string.
            case "type":
                ((InputField)typeof(Setparam).GetField(words[1]).GetValue(Scenes.Form)).text = words.Length > 2 ? words[2] : "";
                break;
            case "click":
                Click(words[1]);
                break;
            // Both words share one case, and the first word alone decides whether the key is added
            // to or removed from the held keys.
            case "hold":
            case "release":
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), words[0] == "hold");
                break;
            case "press":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                break;
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Player.Frame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// The buttons: start in the menu; pause, resume, menu and quit in the simulation.
    /// </summary>
    static void Click(string button)
    {
        // start belongs only to build index 0 and every other name to index 1, so an unknown name
        // in the simulation passes this check and reaches the default case.
        if (SceneManager.GetActiveScene().buildIndex != (button == "start" ? 0 : 1))
        {
            Console.WriteLine("no button " + button + " in this scene");
            return;
        }
        switch (button)
        {
            case "start":
                // The form is copied into Setparam before the load, so if that copy throws, the
                // scene stays as it is.
                Scenes.Form.SetParam();
                Scenes.Loader.Load(1);
                break;
            case "pause":
                Scenes.Pause.Pause();
                break;
            case "resume":
                Scenes.Pause.Resume();
                break;
            case "menu":
                Scenes.Pause.Menu();
                break;
            case "quit":
                Scenes.Pause.Quit();
                break;
            default:
                Console.WriteLine("no button " + button);
                break;
        }
    }

    static void Show()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        Console.WriteLine("scene " + scene);
        if (scene == 0)
        {
            Console.WriteLine(string.Join(" ", typeof(Setparam).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.Name + "=" + f.GetValue(null))));
            return;
        }
        Console.WriteLine("bob " + Scenes.Bob.transform.position + " rotation " + Scenes.Bob.transform.eulerAngles);
        LineRenderer rope = Scenes.RopeLine;
        Console.WriteLine("rope " + (rope == null ? "not drawn yet" : rope.GetPosition(0) + " " + rope.GetPosition(1)));
        foreach (SPH spawner in Scenes.Spawners)
        {
            LineRenderer trail = spawner.line;
            Console.WriteLine(spawner.gameObject.tag + " colour " + trail.sharedMaterial.GetColor("_Color") + " particles " + Scenes.Particles(spawner).Count
                + " trail " + trail.positionCount + " points" + (trail.positionCount > 0 ? ", last " + trail.GetPosition(trail.positionCount - 1) : ""));
        }
        Console.WriteLine("camera " + Scenes.Camera.transform.position + " angles " + Scenes.Camera.transform.eulerAngles);
        Console.WriteLine("timeScale " + Time.timeScale + " paused " + PauseGame.GamePaused);
    }
}
