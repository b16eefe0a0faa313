/*
 * On start, splits one mirror slot of width 0.64 into MirrorCount narrower mirror instances placed
 * side by side along local x, and hides the container's own sprite. The container's z rotation is
 * cleared while the pieces are laid out and restored afterward, so the pieces end up rotated
 * together with it.
 */
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    class MirrorContainer: MonoEventBehavior
    {
        [Zenject.Inject]
        private readonly Zenject.GameObjectInstantiator gameObjectCreator;

        private static float SpriteSize = 0.64f;
        public GameObject MirrorPrefab;
        public int MirrorCount = 1;

        void Start()
        {

            float angle = gameObject.transform.localEulerAngles.z;
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);

            gameObject.GetComponent<SpriteRenderer>().enabled = false;

            // Worked examples. With 2 mirrors: scale 0.32, start -0.16, pieces at ±0.16. With 3:
            // start -0.213, pieces at -0.213, 0 and 0.213. With 4: (4-2)/2 is integer 1, start
            // -0.24, pieces at -0.24, -0.08, 0.08 and 0.24.
            float scale = SpriteSize / MirrorCount;
            float xPos = MirrorCount % 2 == 0 ? -(scale * (0.5f + (MirrorCount - 2) / 2)) : -(scale * (MirrorCount / 2));

            for (int i = 0; i < MirrorCount; i++)
            {
                var mirror = gameObjectCreator.Instantiate(MirrorPrefab);

                mirror.transform.parent = transform;
                // Each piece is squeezed on x by 1/MirrorCount so that together they fill the
                // original width.
                mirror.transform.localScale = new Vector3(1.0f / MirrorCount, 1, 1);
                mirror.transform.localPosition = new Vector3(xPos, 0, 0);

                EnemySmallMovingScript moving = mirror.GetComponentChecked<EnemySmallMovingScript>();
                // Any moving script on the prefab is switched off, so the pieces stay at their
                // computed positions.
                if (moving)
                {
                    moving.enabled = false;
                }

                xPos += scale;

            }

            gameObject.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }
}
