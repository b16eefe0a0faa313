/*
 * Turns an object about its local z axis at Speed degrees per second. It turns continuously, or
 * swings between angleFrom and angleTo when they differ. Start orders the limits and centres the
 * swing, and Update advances the angle through Rotate, which lets ChangeDirection flip at either
 * limit.
 */
using UnityEngine;

public class RotateController : MonoBehaviour 
{
    public bool IsOn = false;
    public float Speed = 45.0f;
    public float angleFrom = 0;
    public float angleTo = 0;
    public bool clockwise = true;
    public float pivotX = 0.5f;
    public float pivotY = 0.5f;
    public int offsetZ = 0;
    /// <summary>
    /// True makes the step negative, so the angle decreases.
    /// </summary>
    bool direction;
	
	void Start () 
    {
        if (IsOn)
        {
            direction = clockwise;

            if (angleTo < angleFrom)
            {
                var tmpAngle = angleFrom;
                angleFrom = angleTo;
                angleTo = tmpAngle;
            }

            if (IsPendulum)
            {
                // The swing starts at the middle of the range, so -30..30 starts at 0, plus
                // offsetZ.
                gameObject.transform.localEulerAngles =
                    new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, angleFrom + (angleTo - angleFrom) / 2 + offsetZ);
            }
        }
    }
	
	void Update () 
    {
        if (IsOn)
        {
            var angleZ = Rotate(gameObject.transform.localEulerAngles.z);
            float angleX = gameObject.transform.localEulerAngles.x;
            float angleY = gameObject.transform.localEulerAngles.y;

            gameObject.transform.localEulerAngles = new Vector3(angleX, angleY, angleZ);
        }
	}

    private float Rotate(float angle)
    {
        float step = Time.deltaTime * Speed;

        if (IsPendulum) 
            ChangeDirection(angle);

        if (direction)
            step = -step;
        
        var newA = angle + step;

        return newA;
    }

    void ChangeDirection(float angle)
    {
        float currentAngle = angle;

        // Euler z comes back in 0..360, so it is mapped to -180..180 before being compared with
        // the limits; 350 becomes -10.
        if (currentAngle > 180)
            currentAngle -= 360;

        if (currentAngle > angleTo && !direction)
        {
            direction = true;
            return;
        }
  
        if (currentAngle < angleFrom && direction)
        {
            direction = false;
            return;
        }
    }

    bool IsPendulum
    {
        get { return angleFrom != angleTo; }
    }
}
