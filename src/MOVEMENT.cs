/*
 * Each fixed step sets the bob's rotation from its world x and z positions by a linear mapping; a
 * coordinate of exactly zero gives a zero angle on that axis.
 */
using UnityEngine;

public class MOVEMENT : MonoBehaviour
{
    public GameObject bob;
    private Vector3 position;
    private Vector3 angles;
    private Quaternion rotation;

    void Start()
    {

    }

    void FixedUpdate()
    {
        position = bob.transform.position;
        if (position.z == 0.0f)
        {
            angles.x = 0f;
        }
        else
        {
            // E.g. position.z = 2 gives -( -2 * 22.5 + 90) = -45 degrees.
            angles.x = - (-(4f - position.z) * 22.5f + 90f);
        }
        angles.y = 0.0f;
        if (position.x == 0.0f)
        {
            angles.z = 0f;
        }
        else
        {
            angles.z = -((4f - position.x) * 22.5f + 90f);
        }
        rotation.eulerAngles = angles;
        bob.transform.rotation = rotation;
    }
}
