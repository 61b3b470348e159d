/*
 * Simulates a damped spherical pendulum and places a ball object at its bob. Start loads the
 * angles, rope length, friction and mass from Setparam's static fields. Each fixed step positions
 * the ball from the current angles and then advances the state by one fourth-order Runge-Kutta
 * step of 0.02. G supplies the derivatives, and Multiplication and AddArrays do the element-wise
 * vector maths on four-element arrays.
 */
using UnityEngine;

public class FinalePendulum : MonoBehaviour
{
    private float m = 3;
    float g = 9.81f;
    float l = 4;
    public float elapsedTime;
    private float dt = 0.02f;
    /// <summary>
    /// Layout used by G and Move: [0] theta rate, [1] phi rate, [2] theta, [3] phi.
    /// </summary>
    public float[] state = new float[4];
    private float[] point = new float[3];
    public GameObject ball;
    private Vector3 bobPosition;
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

        // When both angles are exactly zero the ball is not repositioned and the state never
        // advances.
        if (state[2] != 0 || state[3] != 0)
        {

            point = Move(state[2], state[3]);

            bobPosition.x = point[0];
            bobPosition.y = point[1];
            bobPosition.z = point[2];

            ball.transform.position = bobPosition;

            float[] increment = RK4(state, dt);
            state = AddArrays(state, increment);
        }
        mass_vanishing();
    }

    float[] G(float[] y)
    {
        float dtheta, dphi, theta;
        dtheta = y[0]; dphi = y[1]; theta = y[2];

        float ddtheta, ddphi;
        // Spherical pendulum equations with a linear damping term friction/m; m, friction and l
        // are the values loaded in Start.
        ddtheta = (Mathf.Pow(dphi, 2) * Mathf.Cos(theta) * Mathf.Sin(theta)) - (g / l * Mathf.Sin(theta)) - ((friction / m) * dtheta); // fx
        ddphi = (-2 * dtheta * dphi / Mathf.Tan(theta)) - ((friction / m) * dphi); // fy

        // Returned in the same order as the state, so adding a scaled copy of this to the state
        // advances both rates and angles.
        return new float[] { ddtheta, ddphi, dtheta, dphi };
    }

    /// <summary>
    /// Evaluates G at the start, twice at the half step and once at the full step, and returns dt/6
    /// * (k1 + 2k2 + 2k3 + k4); the caller adds this increment to the state.
    /// </summary>
    float[] RK4(float[] y, float dt)
    {
        float[] k1 = G(y);
        float[] X1 = Multiplication(k1, 0.5f);
        X1 = Multiplication(X1, dt);
        float[] Y1 = AddArrays(X1, y);
        float[] k2 = G(Y1);

        float[] X2 = Multiplication(k2, 0.5f);
        X2 = Multiplication(X2, dt);
        float[] Y2 = AddArrays(X2, y);
        float[] k3 = G(Y2);

        float[] X3 = Multiplication(k3, dt);
        float[] Y3 = AddArrays(X3, y);
        float[] k4 = G(Y3);

        X2 = Multiplication(k2, 2);
        X3 = Multiplication(k3, 2);

        float[] sum = AddArrays(k1, X2);
        sum = AddArrays(sum, X3);
        sum = AddArrays(sum, k4);

        sum = Multiplication(sum, dt);
        return Multiplication(sum, 0.166666f);
    }

    /// <summary>
    /// The pivot is at the world origin and theta = 0 hangs straight down; e.g. theta = pi/2 and
    /// phi = 0 give (scale*l, 0, 0).
    /// </summary>
    float[] Move(float theta, float phi)
    {
        float[] result = new float[3];
        float x, y, z;
        x = scale * l * Mathf.Sin(theta) * Mathf.Cos(phi);
        y = -scale * l * Mathf.Cos(theta);
        z = -scale * l * Mathf.Sin(theta) * Mathf.Sin(phi);

        result[0] = x;
        result[1] = y;
        result[2] = z;
        return result;
    }

    float[] Multiplication(float[] x, float y)
    {
        // Always four elements, matching the state vector.
        float[] r = new float[4];
        for (int i = 0; i < x.Length; ++i)
        {
            r[i] = x[i] * y;
        }
        return r;
    }

    float[] AddArrays(float[] x, float[] y)
    {
        float[] r = new float[4];
        for (int i = 0; i < x.Length; ++i)
        {
            r[i] = x[i] + y[i];
        }
        return r;
    }

    /// <summary>
    /// Lowers m in 0.001 steps until it is no longer above 2, so it jumps to about 2 on the first
    /// fixed step and does nothing after that.
    /// </summary>
    void mass_vanishing()
    {
        while (m > 2)
        {
            m -= 0.001f;
        }
    }

}
