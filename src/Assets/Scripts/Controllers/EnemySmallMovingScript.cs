/*
 * Moves an object down from high above its resting point into place, then makes it sway around
 * that point. While it is arriving, its CircleCollider2D is off, and a counter shared by every
 * instance tracks how many colliders are still waiting. UFOAppearEvent is published once, when the
 * object first drops below Y 70. When the last arriving object settles, StartGame is published.
 * Enemies also get a random resting offset, random sway directions and a wider X sway.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class EnemySmallMovingScript : MonoEventBehavior
    {
        public bool IsOn = false;
        public bool IsEnemy = false;
        public bool IsColliderElement = false;
        public float maxShiftX = 0.3f;
        public float maxShiftY = 0.3f;
        public float Speed = 0.2f;
        public bool rightMove = true;
        public bool upMove = true;

        private float startX;
        private float startY;
        private Vector3 startvector;
        private bool _initialMovingEnded = false;
        private bool firstLimitX = true;
        private bool firstLimitY = true;
        private bool firstHm = true;
        private bool firstAppear = true;

        /// <summary>
        /// Shared by all instances. InitialMove adds one for each object with a collider, and
        /// arrival takes one away, so zero means every collider-bearing object has landed.
        /// </summary>
        public static int CountColliders = 0;

        void Start()
        {
            // startX and startY keep the placed position. For enemies, the sway in Update still
            // centres here, while arrival aims at the randomised startvector.
            startX = gameObject.transform.position.x;
            startY = gameObject.transform.position.y;
            startvector = new Vector3(startX, startY);

            if (IsEnemy)
            {
                var rnd1 = UnityEngine.Random.value;
                var rnd2 = UnityEngine.Random.value;
                // A coin flip picks the side and a second value picks the distance. With startX 2,
                // maxShiftX 0.3 and rnd2 0.5, the X becomes 2.15 or 1.85.
                var postX = (rnd1 > 0.5 ? startX + rnd2 * maxShiftX : startX - rnd2 * maxShiftX);
                rnd1 = UnityEngine.Random.value;
                rnd2 = UnityEngine.Random.value;
                var postY = (rnd1 > 0.5 ? startY + rnd2 * maxShiftY : startY - rnd2 * maxShiftY);
                gameObject.transform.position = new Vector3(postX, postY);
                startvector = gameObject.transform.position;
                rnd1 = UnityEngine.Random.value;
                rightMove = rnd1 > 0.5;
                rnd1 = UnityEngine.Random.value;
                upMove = rnd1 > 0.5;
                // rnd1 is the same draw that chose upMove, so the X sway widens by between 1x and
                // 2x.
                maxShiftX = maxShiftX * (1 + rnd1);
            }
            firstLimitX = true;
            firstLimitY = true;
            firstHm = true;

            // Must run after startvector is final, because the drop is measured from it.
            InitialMove();
        }

        public bool InitialMovingEnded
        {
            get
            {
                return _initialMovingEnded;
            }
        }

        void Update()
        {
            // Lerp with factor speed × deltaTime closes that fraction of the remaining gap each
            // frame. At 2.5 and 0.02 s, that is 5% per frame, so the fall slows as the object
            // nears its target.
            var mySpeed = (IsEnemy || IsColliderElement ? 2.5f : 4f);

            if (IsEnemy)
                IsOn = true;

            if (!_initialMovingEnded)
            {
                // Arrival ends 0.5 units short of the target. The first Move call then clamps the
                // position into the sway range if it lies outside it.
                if ((gameObject.transform.position - startvector).magnitude > 0.5f)
                {
                    float newX = Mathf.Lerp(gameObject.transform.position.x, startvector.x, mySpeed * Time.deltaTime);
                    float newY = Mathf.Lerp(gameObject.transform.position.y, startvector.y, mySpeed * Time.deltaTime);
                    gameObject.transform.position = new Vector3(newX, newY, 0);
                    // firstAppear makes this publish happen only once per object.
                    if (newY<70 && firstAppear)
                    {
                        firstAppear = false;
                        aggregator.Publish(Event<UFOAppearEvent>.Tag);
                    }
                }
                else
                {
                    _initialMovingEnded = true;
                    var collider = gameObject.GetComponent<CircleCollider2D>();
                    if (collider != null)
                    {
                        CountColliders--;
                        collider.enabled = true;
                        // Only the object that brings the shared count to zero publishes
                        // StartGame.
                        if (CountColliders == 0)
                        {
                            aggregator.Publish(Event<StartGame>.Tag);
                        }
                    }
                }
            }
            else if (IsOn)
            {
                var newx = Move(gameObject.transform.position.x, maxShiftX, startX, ref rightMove, out firstLimitX);
                var newy = Move(gameObject.transform.position.y, maxShiftY, startY, ref upMove, out firstLimitY);

                gameObject.transform.position = new Vector3(newx, newy);
            }
        }

        private void InitialMove()
        {
            // The drop height grows with the target Y. For startvector.y 1, the object starts 100
            // + 40 = 140 units above.
            var y = startvector.y * 40;
            gameObject.transform.position = startvector + new Vector3(0, 100 + y);
            var collider = gameObject.GetComponent<CircleCollider2D>();
            if (collider != null)
            {
                CountColliders++;
                collider.enabled = false;
            }
        }

        /// <summary>
        /// Moves one axis back and forth within start ± maxShift. A zero maxShift leaves the axis
        /// where it is.
        /// </summary>
        private float Move(float pos, float maxShift, float start, ref bool MoveDir, out bool firstLimit)
        {
            if (maxShift == 0)
            {
                firstLimit = true;
                return pos;
            }
            float distance = Time.deltaTime * Speed;
            // The speed factor is 2 at the centre and 0.5 at the edge. With maxShift 0.3 and the
            // object 0.15 off centre, it is 2 − 5 × 0.15 = 1.25.
            var speed = 2f - 1.5f/maxShift * Mathf.Abs(start - pos);
            if (MoveDir)
                pos = pos + distance*speed;
            else
                pos = pos - distance*speed;
            // Overshooting either edge clamps the position to that edge and flips the direction
            // through the ref flag.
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
    }
}
