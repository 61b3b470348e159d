/*
 * Plays the example end to end through Commands. Each test fills the menu form with Form's values
 * plus its own, clicks start, steps frames, and then checks Setparam's statics or the bob, rope,
 * spawners, camera or pause state that Scenes keeps. Everything involved is static, so the
 * constructor's Scenes.Open reloads the menu for each test. Setparam's values, held keys,
 * Time.timeScale and Player.running carry over unless a test puts them back. Private SPH state is
 * read through Scenes.Field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share Setparam's statics, the time, the input and the loaded scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens the start's menu scene and plays it with the start's typed commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// There is one value for every form field, so start can parse them all. Start types these
    /// first, so any field a test passes again is overwritten by the test's value.
    /// </summary>
    static readonly string[] Form = { "radiusInput 1", "smoothingRadius 1", "restDensity 5", "gravityMult 1", "particleViscosity low",
        "particleDrag 0.5", "Pamount 40", "initialAngle1Input 0", "initialAngle2Input 0", "initialAngle3Input 0.5", "initialAngle4Input 0",
        "BMass 2", "Rope 4", "frictionInput 0", "color1 red", "color2 blue", "v0boost 0", "PMesh true" };

    public JobTests()
    {
        // xUnit makes a new instance for each test, so this reload of the menu scene runs before
        // every test.
        Scenes.Open();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    /// <summary>
    /// Fills the form, the given fields last, and clicks start.
    /// </summary>
    static void Start(params string[] fields)
    {
        // For example, Start("Rope 3") sends the 18 form lines as type commands, then "type Rope
        // 3", then "click start", so the rope length ends as 3.
        Run(Form.Concat(fields).Select(f => "type " + f).Append("click start").ToArray());
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A squared distance under 1e-6 means the two vectors lie within 0.001 of each other.
        Assert.True((expected - actual).sqrMagnitude < 1e-6f, expected + " expected, " + actual + " found");
    }

    [Fact]
    public void FormValuesLandInSetparam()
    {
        Start("radiusInput 1.5", "smoothingRadius 2.5", "restDensity 3.5", "gravityMult 4.5", "particleViscosity high", "particleDrag 0.25",
            "Pamount 30", "initialAngle1Input 0.1", "initialAngle2Input 0.2", "initialAngle3Input 0.3", "initialAngle4Input 0.4",
            "BMass 6.5", "Rope 7.5", "frictionInput 0.75", "color1 black", "color2 magenta", "v0boost 8.5", "PMesh False");
        // Object arrays compare element by element with Equals, so each expected value must have
        // the same type as its static: 30 is an int, and the rest are floats, strings or a bool.
        Assert.Equal(new object[] { 1.5f, 2.5f, 3.5f, 4.5f, "high", 0.25f, 30, 0.1f, 0.2f, 0.3f, 0.4f, 6.5f, 7.5f, 0.75f, "black", "magenta", 8.5f, false },
            new object[] { Setparam.getRad(), Setparam.SRadius, Setparam.RestDensityValue, Setparam.GravityValue, Setparam.viscosityMode, Setparam.DragValue,
                Setparam.amount, Setparam.InitialAngle1, Setparam.InitialAngle2, Setparam.InitialAngle3, Setparam.InitialAngle4,
                Setparam.BobMass, Setparam.RopeLength, Setparam.Friction, Setparam.colorName1, Setparam.colorName2, Setparam.initialBoost, Setparam.mesh });
    }

    [Fact]
    public void BlankFieldThrowsKeepsEarlierValuesAndTheMenu()
    {
        // Only three fields are filled. The assertions expect the first two values to be stored,
        // gravity not to be, and the scene to stay at the menu because the load comes after the
        // failing parse.
        Run("type radiusInput 11", "type smoothingRadius 12", "type gravityMult 13");
        Assert.Throws<FormatException>(() => Commands.Run("click start"));
        Assert.Equal(11f, Setparam.Radius);
        Assert.Equal(12f, Setparam.SRadius);
        Assert.NotEqual(13f, Setparam.GravityValue);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void StartLoadsTheSimulationAndMenuLoadsTheMenu()
    {
        Start();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // A destroyed object equals null through the stub's ==, and loading the simulation
        // destroyed the menu's objects.
        Assert.True(Scenes.Form == null);
        Run("click pause", "click menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Scenes.Bob == null);
        Assert.Equal(1f, Time.timeScale);
    }

    float WidestLateSwing(string friction)
    {
        // This helper reloads the menu itself, since one test calls it twice.
        Scenes.Open();
        Start("frictionInput " + friction, "Rope 3");
        Run("frames 1");
        Vector3 first = Scenes.Bob.transform.position;
        Assert.Equal(3f, Mathf.Sqrt(first.sqrMagnitude), 4);
        // At 0.02 s a frame, 200 frames let four seconds pass before the widest swing is taken
        // over the next 180 frames, which is 3.6 s.
        Run("frames 200");
        Assert.NotEqual(first, Scenes.Bob.transform.position);
        float widest = 0f;
        for (int i = 0; i < 180; i++)
        {
            Run("frames 1");
            widest = Math.Max(widest, Math.Abs(Scenes.Bob.transform.position.x));
        }
        return widest;
    }

    [Fact]
    public void BobSwingsAtRopeLengthAndFrictionDampsIt()
    {
        float free = WidestLateSwing("0");
        // Friction 1 must keep the late swing under half the frictionless one.
        Assert.True(WidestLateSwing("1") < free / 2f);
    }

    [Fact]
    public void BobStaysWithBothAnglesZero()
    {
        Start("initialAngle1Input 1", "initialAngle3Input 0");
        Run("frames 20");
        Assert.Equal(new Vector3(0f, -4f, 0f), Scenes.Bob.transform.position);
    }

    [Fact]
    public void BobTiltFollowsItsXAndZ()
    {
        Start("initialAngle3Input 0");
        Scenes.Bob.transform.position = new Vector3(2f, -1f, 2f);
        Run("frames 1");
        Near(new Vector3(315f, 0f, 225f), Scenes.Bob.transform.eulerAngles);
        // An x of exactly zero leaves that tilt at zero.
        Scenes.Bob.transform.position = new Vector3(0f, -1f, 2f);
        Run("frames 1");
        Near(new Vector3(315f, 0f, 0f), Scenes.Bob.transform.eulerAngles);
    }

    [Fact]
    public void RopeRunsFromTheBobToTheOrigin()
    {
        Start();
        Run("frames 15");
        Assert.Equal(Scenes.Bob.transform.position, Scenes.RopeLine.GetPosition(0));
        Assert.Equal(Vector3.zero, Scenes.RopeLine.GetPosition(1));
    }

    [Fact]
    public void SpawnersSpawnAFrameInTheirColours()
    {
        Start("color1 green", "color2 purple", "PMesh false");
        Run("frames 5");
        SPH first = Scenes.Spawners[0];
        List<GameObject> particles = Scenes.Particles(first);
        Assert.Equal(5, particles.Count);
        Assert.Equal(5, first.line.positionCount);
        Assert.Equal(Color.green, first.line.sharedMaterial.GetColor("_Color"));
        Assert.Equal(Color.green, particles[0].GetComponent<MeshRenderer>().sharedMaterial.GetColor("_Color"));
        Assert.False(particles[0].GetComponent<MeshRenderer>().enabled);
        // An unknown name leaves the colour as it was.
        Assert.Equal(default(Color), Scenes.Spawners[1].line.sharedMaterial.GetColor("_Color"));
    }

    [Theory]
    [InlineData("high", 11)]
    [InlineData("low", 17)]
    public void TrailIsTrimmedByViscosityMode(string mode, int kept)
    {
        Start("particleViscosity " + mode);
        Run("frames 30");
        SPH first = Scenes.Spawners[0];
        Assert.Equal(kept, Scenes.Particles(first).Count);
        // Slot 0 holds the oldest particle, which is trimmed by now. Its simulated position is
        // kept to check that later frames leave it unchanged.
        Vector3 trimmed = Simulated(first, 0);
        // Past the 40th frame none is spawned: the trail keeps its length and draws only the live ones,
        // and the trimmed ones are no longer moved.
        Run("frames 30");
        List<GameObject> particles = Scenes.Particles(first);
        Assert.Equal(kept - 1, particles.Count);
        // The trail's points must equal the live particles' positions, in the same order.
        Assert.Equal(particles.Select(p => p.transform.position), Enumerable.Range(0, first.line.positionCount).Select(first.line.GetPosition));
        Assert.Equal(trimmed, Simulated(first, 0));
    }

    [Fact]
    public void TrimmedParticlesNoLongerActOnTheLiveOnes()
    {
        // The modes differ only in where trimming begins, so the newest particle can move
        // differently only if the trimmed ones leave the simulation.
        Start("particleViscosity high");
        Run("frames 20");
        Vector3 newest = Scenes.Particles(Scenes.Spawners[0]).Last().transform.position;
        Scenes.Open();
        Start("particleViscosity low");
        Run("frames 20");
        Assert.NotEqual(newest, Scenes.Particles(Scenes.Spawners[0]).Last().transform.position);
    }

    static Vector3 Simulated(SPH spawner, int index)
    {
        object particle = ((Array)Scenes.Field(spawner, "particles").GetValue(spawner)).GetValue(index);
        return (Vector3)Scenes.Field(particle, "position").GetValue(particle);
    }

    [Fact]
    public void FloorKeepsParticlesAboveIt()
    {
        // Strong gravity and a high start speed push particles toward the floor at y = -6 set in
        // Scenes. Some must come within 0.6 of it and none may reach it.
        Start("gravityMult 1000", "v0boost 50", "Pamount 100");
        Run("frames 40");
        List<GameObject> particles = Scenes.Particles(Scenes.Spawners[0]);
        Assert.Contains(particles, p => p.transform.position.y < -5.4f);
        Assert.All(particles, p => Assert.True(p.transform.position.y > -6f));
    }

    [Fact]
    public void ParticlesBelowMinusTwentyDropOutOfTheTrail()
    {
        Start("gravityMult 1000", "v0boost 50", "Pamount 200");
        // With the floor gone nothing stops the fall. Seventy frames spawn at most 70 particles,
        // so fewer than 70 live ones shows that some have left.
        UnityEngine.Object.Destroy(Scenes.Floor);
        Run("frames 70");
        SPH first = Scenes.Spawners[0];
        List<GameObject> particles = Scenes.Particles(first);
        Assert.InRange(particles.Count, 1, 69);
        Assert.Equal(particles.Select(p => p.transform.position), Enumerable.Range(0, first.line.positionCount).Select(first.line.GetPosition));
    }

    [Fact]
    public void EscapeTogglesTheCameraWhichTurnsWithTheMouseAndFliesForward()
    {
        Start();
        Transform camera = Scenes.Camera.transform;
        Vector3 start = camera.position;
        // W is held before flying is turned on, so the camera must not move yet.
        Run("hold W", "frames 1");
        Assert.Equal(start, camera.position);
        Run("press Escape", "frames 1");
        // After Escape, one frame with W held moves the camera one unit along its own forward
        // axis.
        Near(camera.rotation * Vector3.forward, camera.position - start);
        Vector3 angles = camera.eulerAngles;
        Run("mouse 10 0", "frames 1");
        // A mouse move of 10 in x must turn the yaw by one degree, checked to three decimals.
        Assert.Equal(angles.y + 1f, camera.eulerAngles.y, 3);
        Run("press Escape", "frames 1");
        start = camera.position;
        Run("frames 1", "release W");
        // The second Escape stops flying. W is released at the end because held keys outlive the
        // test.
        Assert.Equal(start, camera.position);
    }

    [Fact]
    public void OppositeKeysCancelSpaceKeepsHeightShiftRamps()
    {
        Start();
        Transform camera = Scenes.Camera.transform;
        // Holding W and S together must leave the position unchanged over a frame.
        Run("press Escape", "hold W", "hold S", "frames 1");
        Vector3 start = camera.position;
        Run("frames 1");
        Assert.Equal(start, camera.position);
        Run("release S", "hold Space", "frames 1");
        Assert.Equal(start.y, camera.position.y);
        Assert.NotEqual(start.z, camera.position.z);
        Run("release Space", "hold LeftShift");
        start = camera.position;
        Run("frames 1");
        float step = (camera.position - start).sqrMagnitude;
        start = camera.position;
        Run("frames 1");
        // With shift held, the first step's squared length must be at least 1.1, and the next step
        // must be at least as long.
        Assert.InRange(step, 1.1f, (camera.position - start).sqrMagnitude);
        Run("release W", "release LeftShift");
    }

    [Fact]
    public void PauseStopsTheBobResumeRestartsItQuitEnds()
    {
        Start();
        Run("frames 5", "click pause");
        Vector3 paused = Scenes.Bob.transform.position;
        Run("frames 10");
        Assert.Equal(paused, Scenes.Bob.transform.position);
        Run("click resume", "frames 5");
        Assert.NotEqual(paused, Scenes.Bob.transform.position);
        Run("click quit");
        Assert.False(Player.running);
        // Player.running is static, so it is set back for the tests that follow.
        Player.running = true;
    }
}
