/*
 * Draws the arrow's shaft as a row of growing dots and adds a cursor circle under the finger.
 * Point, angle and length changes take the same route as the rectangle arrow: setters convert
 * between point and polar form, publish ArrowInfo events and call Draw. Dragging places the head
 * FingerGap beyond the finger along the arrow. Initialize fills the dot slots from a pool of
 * DotGameObject copies plus one instantiated cursorPrefab and parks them off screen, and each Draw
 * moves them into place.
 */
namespace Assets.Scripts.Controllers
{
    using Enums;
    using Events;
    using Interfaces;
    using SelfEventSystem;
    using Assets.Scripts.Share;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Vexe.Runtime.Types;
    using Zenject;

    public class ArrowDotController : BetterEventBehaviour, IArrowController,
        IEvent<AngleChangedEvent, ArrowSource, float>, IEvent<LengthChangedEvent, ArrowSource, float>
    {
        public GameObject TriangleGameObject;
        public GameObject DotGameObject;

        public GameObject cursorPrefab;

        private Vector2 startPoint;
        private Vector2 endPoint;
        private float angle;
        private float length;

        private float arrowHeight;
        private float dotHeight;
        private Vector3 rectOldScale;

        /// <summary>
        /// Dot scales run from minDotSize for dot 0 up to maxDotSize for the last shaft dot;
        /// minDotsInterval is the smallest gap between neighbouring dots, and fingerCircleDiameter
        /// scales the cursor.
        /// </summary>
        private float minDotSize = 1f; 
        private float maxDotSize = 3f; 
        private float minDotsInterval = .2f; 
        private float fingerCircleDiameter = 7f; 

        private bool initialize;

        private const int maxDots = 10;
        private float maxDotsLength;
        private float dotsGap;
        private Vector3 fingerCenter;
        private Vector3 outScreenPosition;
        private Vector3 dotOldScale;

        /// <summary>
        /// Slots 0..maxDots-1 hold the shaft dots, and slot maxDots holds the cursor.
        /// </summary>
        private GameObject[] dotArray = new GameObject[maxDots+1];

        #region zenject

        [Inject, Hide]
        private readonly DiFactory diFactory;

        private PrefabPool prefabPool;

        [Inject]
        private readonly GameObjectInstantiator gameObjectCreator;
       
        #endregion

        public float FingerGap
        {
            get { return 10f; }
        }

        public bool AllowDrag { get; set; }

        public Vector2 StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                if (Vector3.Distance(value, startPoint) > Mathf.Epsilon)
                {
                    startPoint = value;
                    RecalcLength();
                    RecalcAngle();
                    Draw();
                }
            }
        }

        [Show]
        public Vector2 EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                if (AllowDrag && Vector3.Distance(value, endPoint) > Mathf.Epsilon)
                {
                    // fingerCenter keeps the raw pointer position for the cursor, while the stored
                    // end point is pushed FingerGap further along the start-to-pointer direction;
                    // if the pointer sits on the start point, the normalized direction is zero and
                    // the point is not pushed.
                    fingerCenter = value;
                    Vector2 direction = (value - StartPoint).normalized;
                    endPoint = value + direction*FingerGap;
                    RecalcLength();
                    RecalcAngle();
                    Draw();
                }
            }
        }

        [Show]
        public float Angle
        {
            get { return angle; }
            set
            {
                if (Mathf.Abs(angle - value) > Mathf.Epsilon)
                {
                    angle = value;
                    RecalcEndPoint();
                    Draw();
                }
            }
        }

        public float Length
        {
            get { return length; }
            set
            {
                if (Mathf.Abs(length - value) > Mathf.Epsilon)
                {
                    length = value;
                    RecalcEndPoint();
                    aggregator.Publish<LengthChangedEvent, ArrowSource, float>(Event<LengthChangedEvent, ArrowSource, float>.Tag,
                        ArrowSource.ArrowInfo, length);
                    Draw();
                }
            }
        }

        private void RecalcLength()
        {
            length = Vector2.Distance(startPoint,endPoint);
            aggregator.Publish<LengthChangedEvent, ArrowSource, float>(Event<LengthChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowInfo, length);
        }

        private void RecalcEndPoint()
        {
            endPoint = new Vector2(startPoint.x +length*Mathf.Cos(angle*Mathf.Deg2Rad), startPoint.y + length*Mathf.Sin(angle * Mathf.Deg2Rad));
        }

        private void RecalcAngle()
        {
            var pos = new Vector3(endPoint.x - startPoint.x, endPoint.y - startPoint.y,0);
            var normalPos = new Vector3(1,0,0);

            var cross = Vector3.Cross(normalPos,pos);

            angle = Vector3.Angle(normalPos, pos)*Mathf.Sign(cross.z);

            aggregator.Publish<AngleChangedEvent, ArrowSource, float>(Event<AngleChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowInfo, angle);
        }

        /// <summary>
        /// Parks every slot, the cursor included, at outScreenPosition; dotArray must already be
        /// filled by Initialize.
        /// </summary>
        private void HideDots()
        {
            for (int i = 0; i < maxDots+1; i++)
            {
                dotArray[i].transform.position = outScreenPosition;
            }
        }

        private void Draw()
        {
            if (!initialize)
            {
                Initialize();
            }

            if (length > arrowHeight)
            {
                gameObject.SetActive(true);
                var spriteAngle = angle - 90f;
                var angleRad = angle * Mathf.Deg2Rad;

                var sin = Mathf.Sin(angleRad);
                var cos = Mathf.Cos(angleRad);

                TriangleGameObject.transform.eulerAngles = new Vector3(0, 0, spriteAngle);
                var trianglePosition = new Vector2(endPoint.x - arrowHeight * cos / 2, endPoint.y - arrowHeight * sin / 2);
                TriangleGameObject.transform.position = trianglePosition;

                //compression coeff for lenght 
                var rectLength = length - arrowHeight*0.8f;
                // All dots are parked first so that any dot the loop below does not reach stays
                // off screen.
                HideDots();
                // rectEnd is where the shaft meets the head, and the dots are laid out from there
                // back toward the start point.
                var rectEnd = new Vector2(startPoint.x + rectLength * cos,startPoint.y + rectLength * sin);

                var size = minDotSize;
                var offset = 0f;
                // When the shaft is longer than the dots' packed length, the surplus is shared
                // over the maxDots - 1 intervals; for example, dotHeight 1 gives maxDotsLength
                // 21.8, and rectLength 30.8 then gives gap (30.8 - 21.8) / 9 + 0.2 = 1.2.
                var gap = rectLength > maxDotsLength ? (rectLength - maxDotsLength)/(maxDots - 1) + minDotsInterval : minDotsInterval;
                for (int i = 0; i < maxDots; i++)
                {
                    Vector2 rectPosition = new Vector2(rectEnd.x - offset * cos, rectEnd.y - offset * sin);
                    GameObject dot = dotArray[i];
                    dot.transform.position = rectPosition;

                    // Each step is half the current dot's diameter plus half the next, larger
                    // dot's diameter plus the gap, so neighbouring edges end up gap apart; dot 0,
                    // the smallest, sits at rectEnd.
                    offset += (dotHeight/2)*size + (dotHeight/2)*(size + dotsGap) + gap;
                    size += dotsGap;

                    //hide unnecessary dots
                    if (offset > rectLength)
                    {
                        // offset now holds the next dot's center, and stopping here keeps every
                        // dot within the shaft while the remaining slots stay parked.
                        break;
                    }
                }
                // The cursor is drawn at the raw finger position, not at the end point.
                dotArray[maxDots].transform.position = fingerCenter;
            }
            else
            {
                // Dots are moved rather than deactivated, so short arrows park them as well as
                // hiding the object.
                gameObject.SetActive(false);
                HideDots();
            }
        }

        public void Initialize()
        {
            Utils.ThrowWhenNull(this, TriangleGameObject, "TriangleGameObject");
            Utils.ThrowWhenNull(this, DotGameObject, "DotGameObject");

            TriangleGameObject.transform.eulerAngles = new Vector3(0, 0, 0);

            arrowHeight = Utils.GetObjectBounds(TriangleGameObject).y;
            // Dot size is measured along x, whereas the head is measured along y.
            dotHeight = Utils.GetObjectBounds(DotGameObject).x;
            dotOldScale = DotGameObject.transform.localScale;
            // The shaft dots' diameters form an even progression from minDotSize to maxDotSize, so
            // their sum is the count times the average, plus maxDots - 1 minimum gaps; with
            // dotHeight 1 this is (1 + 3) * 10 / 2 + 9 * 0.2 = 21.8.
            maxDotsLength = dotHeight*minDotSize + dotHeight*maxDotSize;
            maxDotsLength = maxDotsLength*maxDots/2 + (maxDots - 1)*minDotsInterval;
            // Scale step between consecutive dots: (3 - 1) / 9 ≈ 0.222, so dot 9 reaches
            // maxDotSize.
            dotsGap = (maxDotSize-minDotSize)/(maxDots - 1);

            prefabPool = diFactory.Create<PrefabPool>(DotGameObject, maxDots + 1);

            float scale = minDotSize;
            // Off-screen parking spot that keeps the dot sprite's z.
            outScreenPosition = new Vector3 (2000, 2000, DotGameObject.transform.position.z);
            for (int i = 0; i < maxDots + 1; i++)
            {
                // The last slot gets the cursor prefab, and all the others come from the pool.
                GameObject dot = (i == maxDots) ? gameObjectCreator.Instantiate(cursorPrefab) : prefabPool.GetObjectFromPool();
                dotArray[i] = dot;

                dot.transform.SetParent(TriangleGameObject.transform);
                dot.transform.position = outScreenPosition;

                //set scale
                dot.transform.localScale = new Vector3(dotOldScale.x * scale, dotOldScale.x * scale,
                    dotOldScale.z);
                dot.SetActive(true);

                scale += dotsGap;
            }

            // The cursor's scale from the loop is replaced with the finger circle size, and its z
            // scale is raised by one.
            dotArray[maxDots].transform.localScale = new Vector3(dotOldScale.x * fingerCircleDiameter, dotOldScale.x * fingerCircleDiameter,
                    dotOldScale.z + 1f);

            initialize = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (AllowDrag)
            {
                // FingerGap is taken back off the stored end point to recover the finger position
                // before the delta is applied; because the EndPoint setter adds it again, leaving
                // this out would push the head further out on every drag event.
                var direction = (EndPoint - StartPoint).normalized;
                Vector3 screenPos = Camera.main.WorldToScreenPoint(EndPoint - direction*FingerGap);
                screenPos = new Vector2(screenPos.x + eventData.delta.x, screenPos.y + eventData.delta.y);
                EndPoint = Camera.main.ScreenToWorldPoint(screenPos);
            }
        }

        /// <summary>
        /// Only events with the ArrowController source are applied, so this object's own ArrowInfo
        /// events are not fed back in.
        /// </summary>
        public void Handle(AngleChangedEvent tevent, ArrowSource source, float value)
        {
            if (source == ArrowSource.ArrowController)
            {
                Angle = value;
            }
        }

        public void Handle(LengthChangedEvent tevent, ArrowSource source, float value)
        {
            if (source == ArrowSource.ArrowController)
            {
                Length = value;
            }
        }
    }
}
