/*
 * Drives a shrinking object that either circles while rising or sways sideways while rising, then
 * may explode after a set time. Update computes the new position each frame, lowers the scale
 * toward a floor, and counts time toward the explosion. The explosion plays the child "Explosion
 * Particle System", turns IsOn off so movement and timing stop, and starts a coroutine that keeps
 * shrinking the object toward zero size.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class EnemyUpMovingAndDestroy : MonoBehaviour
    {
        public bool IsOn = false;
        public float maxShiftX = 0.3f;
        public float maxShiftY = 0.3f;
        public float Speed = 0.2f;
        public bool rightMove = true;
        public bool upMove = true;

        public bool cyclicMove = true;
        public float cyclicRotateSpeed = 2;

        /// <summary>
        /// 0 means the object never explodes. TryExplode also sets it back to 0 after firing, so
        /// the explosion happens only once.
        /// </summary>
        public float destroyTime = 0;
        public float scaleSpeed = 0.2f;
        public float lastScaleKoef = 0.5f;

        private float startX;
        private float startY;
        private float lastScaleX;
        private float lastScaleY;
        private bool firstLimitX = true;
        private bool firstLimitY = true;
        private bool firstHm = true;

        private ParticleSystem ExplosionParticleSystem;
        private float timeAfterStartForExplode = 0;
        private float timeAfterStartForCycling = 0;

        public static int CountColliders = 0;

        void Start()
        {
            startX = gameObject.transform.position.x;
            startY = gameObject.transform.position.y;
            // The scale floor is a fraction of the starting scale. With scale 2 and lastScaleKoef
            // 0.5, shrinking stops at 1.
            lastScaleX = gameObject.transform.localScale.x*lastScaleKoef;
            lastScaleY = gameObject.transform.localScale.y*lastScaleKoef;
            
            firstLimitX = true;
            firstLimitY = true;
            firstHm = true;

            var explosion = transform.FindChild("Explosion Particle System").gameObject;
            ExplosionParticleSystem = explosion == null ? null : explosion.GetComponent<ParticleSystem>();
        }

        void Update()
        {
            if (IsOn)
            {
                // Both MoveCyclic calls advance the shared phase, so each frame it grows by 2 ×
                // deltaTime × cyclicRotateSpeed and Y reads the later value. The circle's radii are
                // maxShiftX and maxShiftY, and Y also climbs by phase × Speed.
                var newX = (!cyclicMove ? MoveX(gameObject.transform.position.x, maxShiftX, startX, ref rightMove, out firstLimitX) : MoveCyclic(startX, true));
                var newY = (!cyclicMove ? MoveY(gameObject.transform.position.y, maxShiftY, startY, out firstLimitY) : MoveCyclic(startY, false) + timeAfterStartForCycling*Speed);

                gameObject.transform.position = new Vector3(newX, newY);
                // The new Vector3 built from two values sets the Z scale to 0.
                var newScaleY = ChangeScale(gameObject.transform.localScale.y, lastScaleY);
                var newScaleX = ChangeScale(gameObject.transform.localScale.x, lastScaleX);
                gameObject.transform.localScale = new Vector3(newScaleX, newScaleY);
                
                if (destroyTime != 0)
                {
                    TryExplode();
                }
            }
        }

        private void TryExplode()
        {
            // Counts only frames while IsOn is true, so time spent switched off does not bring the
            // explosion closer.
            timeAfterStartForExplode += Time.deltaTime;
            if (timeAfterStartForExplode > destroyTime)
            {
                destroyTime = 0;
                ExplosionParticleSystem.Play();
                // Stops further Update movement, which would otherwise fight the shrink coroutine
                // over localScale.
                IsOn = false;
                StartCoroutine(ScaleToZeroCoroutine());
            }
        }

        IEnumerator ScaleToZeroCoroutine()
        {
            // Each frame multiplies the scale by 0.97. From magnitude 1, about 227 frames pass
            // before it drops to 0.001 or below.
            while (gameObject.transform.localScale.magnitude > 0.001)
            {
                var vec = gameObject.transform.localScale;
                vec.Scale(new Vector3(0.97f, 0.97f, 0));
                gameObject.transform.localScale = vec;
                yield return null;
            }
        }

        private float ChangeScale(float size, float minScale)
        {
            float distance = Time.deltaTime * scaleSpeed;
            // Shrinks by a fixed amount per second and stops exactly at the floor. With scaleSpeed
            // 0.2 and deltaTime 0.02, a size of 1 becomes 0.996.
            return (minScale < (size - distance)) ? (size - distance) : minScale;
        }

        private float MoveCyclic(float start, bool isCos)
        {
            timeAfterStartForCycling += Time.deltaTime* cyclicRotateSpeed;
            // X uses the cosine and Y the sine of the same phase, which traces a circle or ellipse
            // around the start point.
            return start + (isCos ? maxShiftX * Mathf.Cos(timeAfterStartForCycling) : maxShiftY * Mathf.Sin(timeAfterStartForCycling));
        }

        private float MoveX(float pos, float maxShift, float start, ref bool MoveDir, out bool firstLimit)
        {
            if (maxShift == 0)
            {
                firstLimit = true;
                return pos;
            }
            float distance = Time.deltaTime * Speed;
            // The same ease as the sway: 2 at the centre, falling to 0.5 at the edges.
            var speed = 2f - 1.5f / maxShift * Mathf.Abs(start - pos);
            if (MoveDir)
                pos = pos + distance * speed;
            else
                pos = pos - distance * speed;
            if (pos > start + maxShift)
            {
                MoveDir = false;
                firstLimit = false;
                return start + maxShift;
            }
            else if (pos < start - maxShift)
            {
                MoveDir = true;
                firstLimit = false;
                return start - maxShift;
            }
            firstLimit = true;
            return pos;
        }

        private float MoveY(float pos, float maxShift, float start, out bool firstLimit)
        {
            if (maxShift == 0)
            {
                firstLimit = true;
                return pos;
            }
            float distance = Time.deltaTime * Speed;
            // No turning point here. Y climbs steadily at 2 × Speed units per second, and a zero
            // maxShift freezes the axis.
            var speed = 2f;
            pos = pos + distance * speed;
            firstLimit = true;
            return pos;
        }
    }
}
