using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the menu (build index 0) and the simulation (build index 1) in code, as Unity would from
/// their scene files, and keeps the objects that the commands drive.
/// </summary>
public static class Scenes
{
    public static Setparam Form;
    public static SceneLoader Loader;
    public static GameObject Bob;
    public static PendulumLine Rope;
    public static SPH[] Spawners;
    public static GameObject Floor;
    public static CameraFlyController Camera;
    public static PauseGame Pause;

    /// <summary>
    /// Registers both scenes and loads the menu.
    /// </summary>
    public static void Open()
    {
        SceneManager.Register(0, BuildMenu);
        SceneManager.Register(1, BuildSimulation);
        SceneManager.LoadScene(0);
    }

    static void BuildMenu()
    {
        GameObject menu = new GameObject("Menu");
        Form = menu.AddComponent<Setparam>();
        Loader = menu.AddComponent<SceneLoader>();
        foreach (FieldInfo field in typeof(Setparam).GetFields().Where(f => f.FieldType == typeof(InputField)))
        {
            field.SetValue(Form, new GameObject(field.Name).AddComponent<InputField>());
        }
    }

    static void BuildSimulation()
    {
        FinalePendulum pendulum = new GameObject("Pivot").AddComponent<FinalePendulum>();
        Bob = new GameObject("Bob");
        Bob.transform.position = new Vector3(0f, -4f, 0f);
        pendulum.scale = 1f;
        pendulum.ball = Bob;
        Bob.AddComponent<MOVEMENT>().bob = Bob;
        Rope = new GameObject("Rope").AddComponent<PendulumLine>();
        Rope.bob = Bob;
        Rope.lineMaterial = new Material();
        Spawners = new SPH[] { Spawner("1stSpawn"), Spawner("2ndSpawn") };
        // A quad turned to lie flat, below the bob's reach.
        Floor = new GameObject("Floor");
        Floor.tag = "SPHCollider";
        Floor.transform.position = new Vector3(0f, -6f, 0f);
        Floor.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        Floor.transform.localScale = new Vector3(40f, 40f, 1f);
        Camera = new GameObject("Main Camera").AddComponent<CameraFlyController>();
        Camera.transform.position = new Vector3(0f, 1f, -10f);
        Pause = new GameObject("PauseGame").AddComponent<PauseGame>();
        Pause.PauseMenu = new GameObject("PauseMenu");
        Pause.PauseMenu.SetActive(false);
        Pause.MenuScene = 0;
    }

    static SPH Spawner(string tag)
    {
        GameObject paint = new GameObject(tag + " Paint");
        paint.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        SPH spawner = new GameObject(tag).AddComponent<SPH>();
        spawner.gameObject.tag = tag;
        spawner.line = new GameObject(tag + " Line").AddComponent<LineRenderer>();
        spawner.line.sharedMaterial = new Material();
        spawner.scaleFactors = new float[] { 1f, 1f, 1f };
        Type parametersType = typeof(SPH).GetNestedType("SPHParameters", BindingFlags.NonPublic);
        Array parameters = Array.CreateInstance(parametersType, 1);
        object first = Activator.CreateInstance(parametersType);
        parametersType.GetField("ball").SetValue(first, Bob);
        parameters.SetValue(first, 0);
        Field(spawner, "paintParticle").SetValue(spawner, paint);
        Field(spawner, "parameters").SetValue(spawner, parameters);
        return spawner;
    }

    /// <summary>
    /// A field of a script, private or not, as the scene files set them.
    /// </summary>
    public static FieldInfo Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>
    /// The rope's line, which PendulumLine makes in its Start; null before that.
    /// </summary>
    public static LineRenderer RopeLine => (LineRenderer)Field(Rope, "lineRenderer").GetValue(Rope);

    /// <summary>
    /// A spawner's particles that are not destroyed.
    /// </summary>
    public static List<GameObject> Particles(SPH spawner)
    {
        Array particles = (Array)Field(spawner, "particles").GetValue(spawner) ?? Array.Empty<object>();
        return particles.Cast<object>().Select(p => (GameObject)Field(p, "instance").GetValue(p)).Where(o => o != null).ToList();
    }
}
