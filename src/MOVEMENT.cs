using UnityEngine;

/// <summary>
/// Tilts the bob from its x and z position each fixed step; a coordinate of exactly zero leaves
/// that tilt axis at zero.
/// </summary>
public class MOVEMENT : MonoBehaviour
{
    public GameObject bob;
    private Vector3 positions;
    private Vector3 result;
    private Quaternion res;

    void Start()
    {

    }

    void FixedUpdate()
    {
        positions = bob.transform.position;
        if (positions.z == 0.0f)
        {
            result.x = 0f;
        }
        else
        {
            // Example: z of 2 gives -(-(2) * 22.5 + 90) = -45 degrees.
            result.x = - (-(4f - positions.z) * 22.5f + 90f);
        }
        result.y = 0.0f;
        if (positions.x == 0.0f)
        {
            result.z = 0f;
        }
        else
        {
            result.z = -((4f - positions.x) * 22.5f + 90f);
        }
        res.eulerAngles = result;
        bob.transform.rotation = res;
    }
}
