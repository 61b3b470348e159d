/*
 * Copies the setup form's text fields into static fields. Those fields outlive scene loads and are
 * read by SPH and FinalePendulum in their Start methods. SetParam has to run before those scenes
 * start. Until it runs, the floats default to 5, amount to 0, the strings to null and mesh to
 * false. Parsing uses the current culture, and text that does not parse throws before the later
 * fields are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setparam : MonoBehaviour
{
    public InputField radiusInput,smoothingRadius,restDensity,gravityMult,particleViscosity,particleDrag,Pamount,initialAngle1Input,initialAngle2Input,initialAngle3Input,initialAngle4Input,BMass,Rope,frictionInput, color1,color2,v0boost, PMesh;
    /// <summary>
    /// Defaults used if the simulation starts without SetParam having run.
    /// </summary>
    public static float Radius = 5, SRadius = 5, RestDensityValue = 5, GravityValue = 5, DragValue = 5 , InitialAngle1 = 5, InitialAngle2=5, InitialAngle3=5, InitialAngle4=5, BobMass=5, RopeLength=5, Friction=5;
    public static string viscosityMode;
    public static int amount;
    public static string colorName1, colorName2;
    public static bool mesh;
    public static float initialBoost;
    /// <summary>
    /// Assigns the fields in order, so an exception partway through leaves the earlier values
    /// updated and the later ones unchanged.
    /// </summary>
    public void SetParam()
    {
        Radius = float.Parse(radiusInput.text);
        SRadius = float.Parse(smoothingRadius.text);
        RestDensityValue = float.Parse(restDensity.text);
        GravityValue = float.Parse(gravityMult.text);
        // Stored as raw text; SPH only checks for "high", and any other value selects the longer
        // trail.
        viscosityMode = particleViscosity.text;
        DragValue = float.Parse(particleDrag.text);
        // Becomes the SPH particle count and the size of its particle array.
        amount = int.Parse(Pamount.text);
        InitialAngle1 = float.Parse(initialAngle1Input.text);
        InitialAngle2 = float.Parse(initialAngle2Input.text);
        InitialAngle3 = float.Parse(initialAngle3Input.text);
        InitialAngle4 = float.Parse(initialAngle4Input.text);
        BobMass = float.Parse(BMass.text);
        RopeLength = float.Parse(Rope.text);
        Friction = float.Parse(frictionInput.text);
        initialBoost = float.Parse(v0boost.text);
        // bool.Parse accepts only "true" or "false", ignoring case and surrounding spaces.
        mesh = bool.Parse(PMesh.text);
        colorName1 = color1.text;
        colorName2 = color2.text;
    }
    /// <summary>
    /// Read-only accessor for the static Radius.
    /// </summary>
    public static float getRad()
    {
        return Radius;
    }
}
