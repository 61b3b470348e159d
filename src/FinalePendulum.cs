using UnityEngine;

/// <summary>
/// Damped spherical pendulum stepped with RK4 each fixed step; the bob is placed from the current
/// angles before the state advances.
/// </summary>
public class FinalePendulum : MonoBehaviour
{
    private float m = 3;
    float g = 9.81f;
    float l = 4;
    public float elapsedTime;
    private float dt = 0.02f;
    /// <summary>
    /// State layout is {dtheta, dphi, theta, phi}: rates first, angles last, matching what G
    /// returns.
    /// </summary>
    public float[] state = new float[4];
    private float[] point = new float[3];
    public GameObject ball;
    private Vector3 res;
    public float scale;
    public float friction;
    // Start is called before the first frame update
    void Start()
    {
        
        state[0] = Setparam.InitialAngle1;
        state[1] = Setparam.InitialAngle2;
        state[2] = Setparam.InitialAngle3;
        state[3] = Setparam.InitialAngle4;
        l = Setparam.RopeLength;
        friction = Setparam.Friction;
        m = Setparam.BobMass;
    }

    void FixedUpdate()
    {

        // With both angles exactly zero the bob never moves or integrates, so a start at rest
        // straight down stays frozen.
        if (state[2] != 0 || state[3] != 0)
        {

            point = Move(state[2], state[3]);

            res.x = point[0];
            res.y = point[1];
            res.z = point[2];

            ball.transform.position = res;

            float[] app = RK4(state, dt);
            state = AppendArrays(state, app);
        }
        mass_vanshing();
    }

    float[] G(float[] y)
    {
        float a, b, c, d;
        a = y[0]; b = y[1]; c = y[2]; d = y[3];

        float t2, t3;
        // Angular acceleration of theta, with friction proportional to the rate and scaled by 1/m.
        t2 = (Mathf.Pow(b, 2) * Mathf.Cos(c) * Mathf.Sin(c)) - (g / l * Mathf.Sin(c)) - ((friction / m) * a); // fx
        // Divides by tan(theta), so theta at zero or a multiple of pi gives an infinite or NaN
        // rate.
        t3 = (-2 * a * b / Mathf.Tan(c)) - ((friction / m) * b); // fy

        // Derivative of the state: the two accelerations, then the two current rates as the angle
        // derivatives.
        return new float[] { t2, t3, a, b };
    }

    /// <summary>
    /// Returns the increment, not the new state; the caller adds it. Weights are (k1 + 2k2 + 2k3 +
    /// k4) * dt / 6.
    /// </summary>
    float[] RK4(float[] y, float dt)
    {
        float[] k1 = G(y);
        float[] X1 = Multiblication(k1, 0.5f);
        X1 = Multiblication(X1, dt);
        float[] Y1 = AppendArrays(X1, y);
        float[] k2 = G(Y1);

        float[] X2 = Multiblication(k2, 0.5f);
        X2 = Multiblication(X2, dt);
        float[] Y2 = AppendArrays(X2, y);
        float[] k3 = G(Y2);

        float[] X3 = Multiblication(k3, dt);
        float[] Y3 = AppendArrays(X3, y);
        float[] k4 = G(Y3);

        X2 = Multiblication(k2, 2);
        X3 = Multiblication(k3, 2);

        float[] temp = AppendArrays(k1, X2);
        temp = AppendArrays(temp, X3);
        temp = AppendArrays(temp, k4);

        temp = Multiblication(temp, dt);
        return Multiblication(temp, 0.166666f);
    }

    /// <summary>
    /// Spherical to Cartesian with the pivot at the origin; y is negative so theta of zero hangs
    /// straight down.
    /// </summary>
    float[] Move(float theta, float phy)
    {
        float[] result = new float[3];
        float x, y, z;
        x = scale * l * Mathf.Sin(theta) * Mathf.Cos(phy);
        y = -scale * l * Mathf.Cos(theta);
        z = -scale * l * Mathf.Sin(theta) * Mathf.Sin(phy);

        result[0] = x;
        result[1] = y;
        result[2] = z;
        return result;
    }

    /// <summary>
    /// Output is always length 4, so input longer than 4 throws and shorter leaves trailing zeros.
    /// </summary>
    float[] Multiblication(float[] x, float y)
    {
        float[] r = new float[4];
        for (int i = 0; i < x.Length; ++i)
        {
            r[i] = x[i] * y;
        }
        return r;
    }

    float[] AppendArrays(float[] x, float[] y)
    {
        float[] r = new float[4];
        for (int i = 0; i < x.Length; ++i)
        {
            r[i] = x[i] + y[i];
        }
        return r;
    }

    /// <summary>
    /// Drops m by 0.001 until it is no longer above 2, so any mass over 2 becomes about 2 after the
    /// first fixed step.
    /// </summary>
    void mass_vanshing()
    {
        while (m > 2)
        {
            m -= 0.001f;
        }
    }

}
