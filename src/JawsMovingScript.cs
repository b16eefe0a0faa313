/*
 * Swings two child pivots, "Pivot1" and "Pivot2", in opposite directions around Z, like jaws
 * opening and closing. Start sets each pivot's two end angles to its initial Z plus or minus
 * offsetAngle. Update interpolates between them, taking Speed seconds one way and SpeedReturn
 * seconds back. Only pivot1's angle decides when to turn around, and both pivots share the same
 * timing.
 */
using UnityEngine;

public class JawsMovingScript : MonoBehaviour
{
    public bool IsOn = false;
    public float offsetAngle = 20f;
    public float Speed = 0.5f;
    public float SpeedReturn = 3f;

    private bool forwardDir = true;
    private bool backDir;
    private Vector3 startvector1;
    private Vector3 endvector1;
    private Vector3 startvector2;
    private Vector3 endvector2;
    private GameObject pivot1;
    private GameObject pivot2;
    private float tmove1 = 0;
    private float tmove2 = 0;

    void Start()
    {
        pivot1 = transform.Find("Pivot1").gameObject;
        pivot2 = transform.Find("Pivot2").gameObject;

        if (IsOn && pivot1 != null && pivot2 != null)
        {
            // Pivot1 goes from +offset to −offset while pivot2 does the reverse. With offsetAngle
            // 20 and a starting Z of 0, pivot1 runs 20 to −20 and pivot2 runs −20 to 20.
            startvector1 = new Vector3(pivot1.transform.localEulerAngles.x, pivot1.transform.localEulerAngles.y, pivot1.transform.localEulerAngles.z + offsetAngle);
            endvector1 = new Vector3(pivot1.transform.localEulerAngles.x, pivot1.transform.localEulerAngles.y, pivot1.transform.localEulerAngles.z - offsetAngle);
            startvector2 = new Vector3(pivot2.transform.localEulerAngles.x, pivot2.transform.localEulerAngles.y, pivot2.transform.localEulerAngles.z - offsetAngle);
            endvector2 = new Vector3(pivot2.transform.localEulerAngles.x, pivot2.transform.localEulerAngles.y, pivot2.transform.localEulerAngles.z + offsetAngle);
            pivot1.transform.localEulerAngles = startvector1;
            pivot2.transform.localEulerAngles = startvector2;
        }
    }

    void Update()
    {
        if (IsOn && pivot1 != null && pivot2 != null)
        {
            // Speed and SpeedReturn act as durations in seconds, not speeds. A larger value means
            // a slower sweep.
            var position1 = Move(startvector1, endvector1, forwardDir ? Speed : SpeedReturn, ref tmove1);
            pivot1.transform.localEulerAngles = position1;
            var position2 = Move(startvector2, endvector2, forwardDir ? Speed : SpeedReturn, ref tmove2);
            pivot2.transform.localEulerAngles = position2;
            // Both pivots advance identical tmove values, so checking pivot1 alone is enough to
            // time both.
            if (Vector3.Distance(position1, startvector1) < 0.05f)
            {
                if (!forwardDir)
                {
                    // tmove resets only when the direction actually flips. On the following frames
                    // at the same end, the progress is kept.
                    tmove1 = tmove2 = 0;
                }
                forwardDir = true;
                backDir = false;
            }
            if (Vector3.Distance(position1, endvector1) < 0.05f)
            {
                if (forwardDir)
                {
                    tmove1 = tmove2 = 0;
                }
                forwardDir = false;
                backDir = true;
            }
        }
    }

    private Vector3 Move(Vector3 startvector, Vector3 endvector, float t, ref float tmove)
    {
        // Vector3.Lerp clamps the progress to 1. Once a sweep finishes, the angle rests at the end
        // until the distance check flips the direction.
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
