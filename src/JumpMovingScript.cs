/*
 * Moves an object back and forth between its starting spot and a point maxShiftX and maxShiftY
 * away. It spends Speed seconds on the outward leg and SpeedReturn seconds coming back. The end
 * points are fixed in Start, and only if IsOn is already true then.
 */
using UnityEngine;

public class JumpMovingScript : MonoBehaviour
{
    public bool IsOn = false;
    public float maxShiftX = 3;
    public float maxShiftY = 3;
    public float Speed = 8.0f;
    public float SpeedReturn = 2.0f;
    public bool rightMove = true;
    public bool upMove = true;

    private bool forwardDir = true;
    private bool backDir;
    private float startX;
    private float startY;
    private Vector3 startvector;
    private float endX;
    private float endY;
    private Vector3 endvector;
    private float tmove = 0;

    void Start()
    {
        if (IsOn)
        {
            startX = gameObject.transform.position.x;
            startY = gameObject.transform.position.y;
            startvector = new Vector3(startX, startY);
            // The flags pick the sign on each axis. From (0, 0), with shifts of 3, rightMove true
            // and upMove false, the end is (3, −3).
            endX = gameObject.transform.position.x + maxShiftX * (rightMove? 1: -1);
            endY = gameObject.transform.position.y + maxShiftY * (upMove ? 1 : -1);
            endvector = new Vector3(endX, endY);
        }
    }

    void Update()
    {
        if (IsOn)
        {
            // With the defaults, the outward leg takes 8 s and the return takes 2 s.
            var position = Move(gameObject.transform.position, forwardDir ? Speed : SpeedReturn);

            gameObject.transform.position = position;
            // Each leg ends when the object is within 0.05 units of its target. tmove then resets
            // to 0 so the next leg starts from its beginning.
            if (Vector3.Distance(position, startvector) < 0.05f)
            {
                if (!forwardDir)
                {
                    tmove = 0;
                }
                forwardDir = true;
                backDir = false;
            }
            if (Vector3.Distance(position, endvector) < 0.05f)
            {
                if (forwardDir)
                {
                    tmove = 0;
                }
                forwardDir = false;
                backDir = true;
            }
        }
    }

    private Vector3 Move(Vector3 position, float t)
    {
        // Progress grows by deltaTime over the leg duration. Lerp clamps it at 1, so the object
        // waits at the end until Update flips the direction.
        tmove = tmove + Time.deltaTime / t;
        
        if (forwardDir)
        {
            return Vector3.Lerp(startvector, endvector, tmove);
        }
        else
        {
            return Vector3.Lerp(endvector, startvector, tmove);
        }
    }
}
