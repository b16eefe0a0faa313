/*
 * Moves the object back and forth between its starting local position and that position offset by
 * ShiftPosition: a factor climbs from 0 to 1 at Speed1 per second, then falls back to 0 at Speed2
 * per second.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class MoveScript : MonoBehaviour {
		
		public Vector2 ShiftPosition;
        public float Speed1 = 1f;
		public float Speed2 = 1f;

        bool toTarget = true;
        float targetStartKoeff = 0;

        Vector3 startPosition;
        // Use this for initialization
        void Start () {
            startPosition = transform.localPosition;
	    }

        void Update()
        {
            if (toTarget)
            {
                targetStartKoeff += Time.deltaTime * Speed1;
                // Overshoot is clamped before the direction flips, so the factor stays within
                // 0..1; e.g. 0.95 plus a step of 0.1 becomes 1.
                if (targetStartKoeff > 1)
                {
                    targetStartKoeff = 1;
                    toTarget = !toTarget;
                }
            }
            else
            {
                targetStartKoeff -= Time.deltaTime * Speed2;
                if (targetStartKoeff < 0)
                {
                    targetStartKoeff = 0;
                    toTarget = !toTarget;
                }
            }
           

            transform.localPosition = new Vector3(startPosition.x + ShiftPosition.x*targetStartKoeff, startPosition.y + ShiftPosition.y*targetStartKoeff, startPosition.z);
        }
	}

}
