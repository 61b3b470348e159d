/*
 * Moves the camera as a free-flying view that Escape switches on and off. While flying, each frame
 * turns the camera by the mouse movement since the last frame and then moves it in its own local
 * axes from WASD input. Holding left shift builds up speed over time. Holding space keeps the
 * height unchanged. lastMouse and totalRun carry state from one frame to the next.
 */
using UnityEngine;

public class CameraFlyController : MonoBehaviour
{

    private float mainSpeed = 50.0f; //regular speed
    private float shiftAdd = 250.0f; //multiplied by how long shift is held.  Basically running
    private float maxShift = 1000.0f; //Maximum speed when holdin gshift
    private float camSens = 0.1f; //How sensitive it with mouse
    /// <summary>
    /// Holds the mouse position from the last flying frame; the very first flying frame measures
    /// its delta from this starting value instead.
    /// </summary>
    private Vector3 lastMouse = new Vector3(-13.85f, 8.55f, -13.09f);
    /// <summary>
    /// Shift multiplier: grows by the seconds shift is held and halves each frame without shift,
    /// never below 1.
    /// </summary>
    private float totalRun = 1.0f;
    private bool flying;

    void Update()
    {
        // Each press flips the mode; while not flying nothing below runs, so lastMouse keeps the
        // position from the last flying frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (flying)
            { flying = false; }
            else
            { flying = true; }
        }
        if (flying)
        {
            lastMouse = Input.mousePosition - lastMouse;
            // Swaps the axes so vertical mouse motion pitches (x) and horizontal motion yaws (y);
            // e.g. 10 pixels right gives +1 degree of yaw at camSens 0.1.
            lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0);
            lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x, transform.eulerAngles.y + lastMouse.y, 0);
            transform.eulerAngles = lastMouse;
            lastMouse = Input.mousePosition;
            Vector3 p = GetBaseInput();
            if (p.sqrMagnitude > 0)
            { // only move while a direction key is pressed
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    // After about one second of shift totalRun is near 2, so W gives z = 2 * 250 =
                    // 500 before the deltaTime scaling; each axis is then capped at 1000.
                    totalRun += Time.deltaTime;
                    p = p * totalRun * shiftAdd;
                    p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
                    p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
                    p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
                }
                else
                {
                    totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
                    p = p * mainSpeed;
                }

                // Scaling by frame time makes the speed per second rather than per frame.
                p = p * Time.deltaTime;
                Vector3 newPosition = transform.position;
                if (Input.GetKey(KeyCode.Space))
                {
                    // Translate moves in local space, so a tilted camera would climb; only x and z
                    // are kept and the old y is restored.
                    transform.Translate(p);
                    newPosition.x = transform.position.x;
                    newPosition.z = transform.position.z;
                    transform.position = newPosition;
                }
                else
                {
                    transform.Translate(p);
                
                }
            
            }
        }
    }


    /// <summary>
    /// Opposite keys cancel to zero; diagonals are not normalized, so W+D has length about 1.41 and
    /// moves faster.
    /// </summary>
    private Vector3 GetBaseInput()
    { //returns the basic values, if it's 0 than it's not active.
        Vector3 p_Velocity = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            p_Velocity += new Vector3(0, 0, 1);
        }
        if (Input.GetKey(KeyCode.S))
        {
            p_Velocity += new Vector3(0, 0, -1);
        }
        if (Input.GetKey(KeyCode.A))
        {
            p_Velocity += new Vector3(-1, 0, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            p_Velocity += new Vector3(1, 0, 0);
        }
        return p_Velocity;
    }
}
