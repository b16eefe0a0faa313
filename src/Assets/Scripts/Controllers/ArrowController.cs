/*
 * Keeps an arrow between a start and an end point in step with its polar form (angle in degrees
 * from the positive x axis, and length), and draws it as a triangle head plus a stretched
 * rectangle shaft. Setting either point recomputes length and angle and publishes both with the
 * ArrowInfo source, while setting Angle or Length recomputes the end point instead. Values
 * published elsewhere with the ArrowController source come in through the Handle methods. Every
 * setter change ends in Draw, which measures the sprites on first use.
 */
namespace Assets.Scripts.Controllers
{
    using Enums;
    using Events;
    using Interfaces;
    using SelfEventSystem;
    using Share;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Vexe.Runtime.Types;
    using Zenject;

    public class ArrowController : MonoEventBehavior, IArrowController, 
        IEvent<AngleChangedEvent, ArrowSource, float>, IEvent<LengthChangedEvent, ArrowSource, float>
    {
        public GameObject TriangleGameObject;
        public GameObject RectangleGameObject;

        private Vector2 startPoint;
        private Vector2 endPoint;
        private float angle;
        private float length;

        private float arrowHeight;
        private float rectHeight;
        private Vector3 rectOldScale;

        private bool initialize;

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
                // The epsilon check skips recalculation, event publishing and redrawing when the
                // point has not actually moved.
                if (Vector3.Distance(value, startPoint) > Mathf.Epsilon)
                {
                    startPoint = value;
                    RecalcLength();
                    RecalcAngle();
                    Draw();
                }
            }
        }

        public Vector2 EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                // The end point moves only while dragging is allowed; unlike StartPoint, an
                // assignment made while AllowDrag is false is dropped silently.
                if (AllowDrag && Vector3.Distance(value, endPoint) > Mathf.Epsilon)
                {
                    endPoint = value;
                    RecalcLength();
                    RecalcAngle();
                    Draw();
                }
            }
        }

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
                // Publishes the new length and rebuilds the end point from the stored angle, so
                // the arrow keeps its direction.
                if (Mathf.Abs(length - value) > Mathf.Epsilon)
                {
                    length = value;
                    RecalcEndPoint();
                    aggregator.Publish<LengthChangedEvent, ArrowSource, float>(Event<LengthChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowInfo, length);
                    Draw();
                    Debug.Log(string.Format("Length {0} ", value));
                }
            }
        }

        private void RecalcLength()
        {
            length = Vector2.Distance(startPoint, endPoint);
            aggregator.Publish<LengthChangedEvent, ArrowSource, float>(Event<LengthChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowInfo, length);
        }

        private void RecalcEndPoint()
        {
            // Polar to Cartesian conversion; for example, start (1, 2) with length 10 and angle 90
            // gives end (1, 12).
            endPoint = new Vector2(startPoint.x + length * Mathf.Cos(angle * Mathf.Deg2Rad), startPoint.y + length * Mathf.Sin(angle * Mathf.Deg2Rad));
        }

        /// <summary>
        /// Vector3.Angle alone yields 0..180, and the sign of the cross product's z picks the side,
        /// giving -180..180; for example, start (0,0) and end (0,-5) give 90 times sign(-5) = -90.
        /// </summary>
        private void RecalcAngle()
        {
            Vector3 pos = new Vector3(endPoint.x - startPoint.x, endPoint.y - startPoint.y, 0);
            Vector3 normalPos = new Vector3(1, 0, 0);

            Vector3 cross = Vector3.Cross(normalPos, pos);

            angle = Vector3.Angle(normalPos, pos) * Mathf.Sign(cross.z);

            aggregator.Publish<AngleChangedEvent, ArrowSource, float>(Event<AngleChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowInfo, angle);
        }

        private void Draw()
        {
            // Sprite sizes are measured on the first draw, so properties can be set before
            // Initialize is called.
            if (!initialize)
            {
                Initialize();
            }

            // An arrow no longer than its head is hidden by deactivating the whole object.
            if (length > arrowHeight)
            {
                gameObject.SetActive(true);
                // Rotating by angle - 90 turns the sprite's local up axis onto the arrow
                // direction.
                float spriteAngle = angle - 90f;
                float angleRad = angle* Mathf.Deg2Rad;

                float sin = Mathf.Sin(angleRad);
                float cos = Mathf.Cos(angleRad);

                TriangleGameObject.transform.eulerAngles = new Vector3(0, 0, spriteAngle);
                // The head's center sits half a head height back from the end point along the
                // arrow.
                Vector2 trianglePosition = new Vector2(endPoint.x - arrowHeight * cos / 2, endPoint.y - arrowHeight * sin / 2);
                TriangleGameObject.transform.position = trianglePosition;

                //compression coeff for lenght 
                float rectLength = length - arrowHeight * 0.8f;
                // The shaft stops 0.8 of a head height short of the end point, so it runs 0.2 of a
                // head height into the head, and it is centered halfway along that length; for
                // example, length 50, head 10 and unscaled rect height 2 give rectLength 42 and a
                // y scale of 21 times the original.
                Vector2 rectPosition = new Vector2(startPoint.x + rectLength * cos / 2, startPoint.y + rectLength * sin / 2);
                float newScale = rectLength / rectHeight;
                RectangleGameObject.transform.localScale = new Vector3(rectOldScale.x, newScale * rectOldScale.y, rectOldScale.z);
                RectangleGameObject.transform.position = rectPosition;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void Initialize()
        {
            Utils.ThrowWhenNull(this, TriangleGameObject, "TriangleGameObject");
            Utils.ThrowWhenNull(this, RectangleGameObject, "RectangleGameObject");

            // Rotations are zeroed before bounds are read, so the measured y extents do not depend
            // on an earlier draw's rotation; rectOldScale is the base scale that Draw multiplies.
            TriangleGameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            RectangleGameObject.transform.eulerAngles = new Vector3(0, 0, 0);

            arrowHeight = Utils.GetObjectBounds(TriangleGameObject).y;
            rectHeight = Utils.GetObjectBounds(RectangleGameObject).y;
            rectOldScale = RectangleGameObject.transform.localScale;
            initialize = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (AllowDrag)
            {
                // The pointer delta is in screen pixels, so the end point is moved to screen
                // space, shifted there, and converted back to world space.
                Vector3 screenPos = Camera.main.WorldToScreenPoint(EndPoint);
                screenPos = new Vector2(screenPos.x + eventData.delta.x, screenPos.y + eventData.delta.y);
                EndPoint = Camera.main.ScreenToWorldPoint(screenPos);
            }
        }

        public void Handle(AngleChangedEvent tevent, ArrowSource source, float value)
        {
            // Only events with the ArrowController source are applied, and this class publishes
            // with ArrowInfo, so its own events are not fed back in.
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
