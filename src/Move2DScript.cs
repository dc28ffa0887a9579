/*
 * Moves the object each frame by VelocX and VelocY units per second, scaled by frame time so the
 * speed does not depend on frame rate, and leaves z unchanged.
 */
using UnityEngine;

public class Move2DScript : MonoBehaviour
{
    public float VelocX;
    public float VelocY;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float x = VelocX * Time.deltaTime + transform.position.x;
        float y = VelocY * Time.deltaTime + transform.position.y;
        float z = transform.position.z;

        transform.position = new Vector3(x, y, z);
    }
}
