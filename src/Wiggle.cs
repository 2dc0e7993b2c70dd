/*
 * Makes a transform drift randomly around its local origin. Whenever the accumulated time passes
 * octaves, new random position and rotation targets are drawn within the amplitudes. Each physics
 * step then SmoothDamps local position and Euler angles toward those targets. Velocities are
 * rebuilt every step from the change since the last step, stored in previousPos and previousRot,
 * so the motion keeps momentum. A zero amplitude turns that channel off.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour
{
    Vector3 previousPos;
    Vector3 previousRot;

    public float speedPos = 3.0f;
    public float speedRot = 1.0f;
    public float amplitudePos = 0.05f;
    public float amplitudeRot = 1.0f;
    public float octaves = 0.4f;

    private Vector3 destinationPos;
    private Vector3 destinationRot;

    private float currentTime = 0.0f; //To reset the shake

    private void Start()
    {
        previousPos = transform.localPosition;
        previousRot = transform.localEulerAngles;
    }

    private void FixedUpdate()
    {
        #region timing logic

        // The targets stay at zero until currentTime first passes octaves, so the transform first
        // eases toward its local origin.
        if (currentTime > octaves)
        {
            currentTime = 0;
            if(amplitudePos != 0)
            {
                destinationPos = generateRandomVector(amplitudePos);
            }
            if(amplitudeRot != 0)
            {
                destinationRot = generateRandomVector(amplitudeRot);
            }
        }

        #endregion

        #region Doing the Actual Wiggling
        //Figure out the velocity so that SmoothDamp looks like we're wiggling, not just lerping with a skin and some acceleration
        
        if(amplitudePos != 0)
        {
            // Velocity is estimated from last step's movement; on the first step previousPos
            // equals the position saved in Start, so it starts at zero.
            Vector3 velocity = (transform.localPosition - previousPos) / Time.deltaTime;
            previousPos = transform.localPosition;
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, destinationPos, ref velocity, speedPos);
        }
        

        if(amplitudeRot != 0)
        {
            // Angles are wrapped into [-180, 180] before the difference is taken, so a step from
            // 359 to 1 degree reads as +2 rather than -358.
            Vector3 angularVelocity = SetAngleBetweenOneEighty(transform.localRotation.eulerAngles - previousRot) / Time.deltaTime;
            previousRot = SetAngleBetweenOneEighty(transform.localRotation.eulerAngles);
            transform.localEulerAngles = Vector3.SmoothDamp(previousRot, destinationRot, ref angularVelocity, speedRot);
        }
        #endregion

        //Update the timingdata
        currentTime += Time.deltaTime;
    }

    public void MovedGunPos()
    {
        // Zeroing the stored pose makes the next velocity estimate equal the whole current offset
        // divided by the step time.
        previousPos = Vector3.zero;
        previousRot = Vector3.zero;
    }

    private Vector3 generateRandomVector(float amp)
    {
        Vector3 returnVector = new Vector3();
        for (int i = 0; i < 3; i++)
        {
            // Each axis is drawn on its own and uniformly from [-amp, amp].
            returnVector[i] = Random.Range(-amp, amp);
        }
        return returnVector;
    }

    private Vector3 SetAngleBetweenOneEighty(Vector3 eulerRot)
    {
        // The while loops handle angles that are off by any multiple of 360.
        while (eulerRot.x > 180f)
        {
            eulerRot.x -= 360f;
        }
        while (eulerRot.x < -180f)
        {
            eulerRot.x += 360f;
        }
        while (eulerRot.y > 180f)
        {
            eulerRot.y -= 360f;
        }
        while (eulerRot.y < -180f)
        {
            eulerRot.y += 360f;
        }
        while (eulerRot.z > 180f)
        {
            eulerRot.z -= 360f;
        }
        while (eulerRot.z < -180f)
        {
            eulerRot.z += 360f;
        }

        return eulerRot;
    }
}
