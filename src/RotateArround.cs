using UnityEngine;
public class RotateArround : MonoBehaviour
{
    public Transform center;
    public Transform camHolder;
    
    public float LowPassFilterFactor;
    public float minAngle;
    public float maxAngle;
    public float room;
    
    private void Start()
    {
    }

    private void Update()
    {
        // Measured in g, so each axis is roughly -1..1 when the device is held still.
        Vector3 tilt = Input.acceleration;

        // Put is Angle between 180 to -180
        float xAngle = SetAngleBetweenOneEighty(camHolder.eulerAngles.x);

        // filter
        float angle = LowPassFilterAccelerometer(xAngle, GetYAngle(tilt));

        // calcul the angle that need to be add to the original
        float realAngle = angle - xAngle;
        Debug.Log(realAngle + "  " + angle + "   " + xAngle);
        camHolder.RotateAround(center.position, Vector3.right, realAngle);
    }

    private float GetYAngle(Vector3 tilt)
    {
        // Maps |tilt.x| 0..1 to 0..90 degrees. A positive z or a positive x overrides this with an
        // end of the range.
        float angleYreturned = Mathf.Abs(tilt.x) * 90f;

        if (tilt.z > 0)
        {
            angleYreturned = maxAngle;
        }
        else if (tilt.x > 0)
        {
            angleYreturned = minAngle;
        }

        // The result is clamped to min..max and returned as max minus it, giving 0..(max-min).
        // With min 10, max 60, room 5 and tilt.x -0.5: 45-5=40, which returns 20.
        angleYreturned -= room;

        if (angleYreturned > maxAngle)
        {
            angleYreturned = maxAngle;
        }
        else if (angleYreturned < minAngle)
        {
            angleYreturned = minAngle;
        }

        angleYreturned = Mathf.Abs(maxAngle - angleYreturned);

        return angleYreturned;
    }

    private float SetAngleBetweenOneEighty(float angle)
    {
        // Steps by whole turns until the angle lies within -180..180.
        for (; angle > 180f; angle -= 360f)
        {
        }
        for (; angle < -180f; angle += 360f)
        {
        }
        return angle;
    }

    private float TransformRotNeeded(float value)
    {
        bool positive = true;

        if(value < 0)
        {
            positive = false;
        }

        //How far do we travel?
        float travelled = maxAngle - minAngle;

        //Work out the percentage we have travelled
        float percentage = value / travelled;

        //Factor this value to our maximum rotation
        value = percentage * value * 2; //The 2 because we can rotate on both the up and down
        if (!positive)
        {
            value *= -1;
        }

        return value;
    }


    private float LowPassFilterAccelerometer(float oldValue, float newValue)
    {
        // Exponential averaging for smooth but relatively responsive movement.
        newValue = ((newValue - oldValue) * LowPassFilterFactor) * Time.deltaTime + oldValue;
        return newValue;
    }
}
