/*
 * Pulses the charge object's scale after a StartGame event has arrived, with the pattern chosen by
 * ShakingMode. Each Update grows or shrinks x and y at a fixed rate and reverses direction when
 * the x scale passes the mode's bounds, which are fractions of the scale captured in Start. The
 * arrow length from ArrowInfo events speeds up the plain Shaking mode. Setting ShakingMode records
 * the current position and, for None, restores the original scale.
 */
namespace Assets.Scripts.Controllers
{
    using Enums;
    using Events;
    using SelfEventSystem;
    using Share;
    using UnityEngine;

    public class ChargeAnimator : MonoEventBehavior,
        IEvent<LengthChangedEvent, ArrowSource, float>,
        IEvent<AngleChangedEvent, ArrowSource, float>,
        IEvent<StartGame>
    {
        public enum Mode
        {
            None, 
            Shaking,
            ShakingOnBoard,
            DestroyShaking
        }

        private Vector3 chargePivotPointPosition;

        private Vector3 chargeRealScale;

        private Vector3 chargeMinScale;
        private Vector3 chargeMaxScale;

        private Vector3 chargeDestroyMinScale;
        private Vector3 chargeDestroyMaxScale;

        private Vector3 chargeMinScaleOnBoard;
        private Vector3 chargeMaxScaleOnBoard;

        /// <summary>
        /// Scale direction: 1 grows, -1 shrinks. Shaking and DestroyShaking share scaleDirection.
        /// </summary>
        private int scaleDirection = 1;
        private int scaleDirectionOnBoard = 1;

        private float _arrowLength;
        private float _arrowAngle;

        /// <summary>
        /// Arrow length above which Shaking speeds up.
        /// </summary>
        private const float arrowLenghtMinSpot = 30f;

        private bool isInit;

        public Mode _shakingMode;
        public Mode ShakingMode
        {
            private get
            {
                return _shakingMode;
            }
            set
            {
                _shakingMode = value;
                chargePivotPointPosition = gameObject.transform.position;
                // Switching to None puts the scale back to the value captured in Start, so no
                // pulse size is left behind.
                if (_shakingMode == Mode.None)
                {
                    gameObject.transform.localScale = chargeRealScale;
                }
            }
        }

        public void Handle(LengthChangedEvent tevent, ArrowSource source, float length)
        {
            if (source == ArrowSource.ArrowInfo)
            {
                _arrowLength = length;
            }
        }

        public void Handle(AngleChangedEvent tevent, ArrowSource source, float angle)
        {
            if (source == ArrowSource.ArrowInfo)
            {
                _arrowAngle = angle;
            }
        }

        private void Start()
        {
            chargePivotPointPosition = gameObject.transform.position;

            // All bounds below are relative to whatever scale the object has when Start runs.
            chargeRealScale = gameObject.transform.localScale;
            // Shaking ranges from 1/1.5 (about 0.67) to 1.1 of the original, DestroyShaking from
            // 0.6 to 0.8, and ShakingOnBoard from 1/1.2 (about 0.83) to 1.0.
            chargeMaxScale = gameObject.transform.localScale * 1.1f;
            chargeMinScale = gameObject.transform.localScale / 1.5f;

            chargeDestroyMaxScale = gameObject.transform.localScale * 0.8f;
            chargeDestroyMinScale = gameObject.transform.localScale * 0.6f;
                
            chargeMaxScaleOnBoard = gameObject.transform.localScale;
            chargeMinScaleOnBoard = gameObject.transform.localScale / 1.2f;
        }
        private void Update()
        {
            // Nothing animates until StartGame has been handled.
            if (!isInit)
            {
                return;
            }

            if (ShakingMode == Mode.Shaking)
            {
                // Speed rises by 1 for every 20 units of arrow length beyond 30; for example,
                // length 50 gives 1 + 20/20 = 2, so the scale changes by 1.0 per second.
                float shakingSpeedCoeff = _arrowLength > arrowLenghtMinSpot ? 1 + (_arrowLength - arrowLenghtMinSpot)/20f: 1;

                // Direction reverses once x reaches a bound, and because steps are per frame, x
                // can pass a bound slightly before it turns back.
                if (gameObject.transform.localScale.x >= chargeMaxScale.x)
                {
                    scaleDirection = -1;
                }
                if (gameObject.transform.localScale.x <= chargeMinScale.x)
                {
                    scaleDirection = 1;
                }

                // The step vector has zero z, so only the x and y scales change.
                gameObject.transform.localScale += new Vector3(0.5f, 0.5f) * Time.deltaTime * scaleDirection * shakingSpeedCoeff;
            }

            if (ShakingMode == Mode.ShakingOnBoard)
            {
                if (gameObject.transform.localScale.x >= chargeMaxScaleOnBoard.x)
                {
                    scaleDirectionOnBoard = -1;
                }
                if (gameObject.transform.localScale.x <= chargeMinScaleOnBoard.x)
                {
                    scaleDirectionOnBoard = 1;
                }

                // On the board, the pulse is slower, at 0.1 per second, with its own direction
                // flag.
                gameObject.transform.localScale += new Vector3(0.1f, 0.1f) * Time.deltaTime * scaleDirectionOnBoard;
            }

            if (ShakingMode == Mode.DestroyShaking)
            {
                // Destroy shaking runs at a fixed three times the base rate, that is, 1.5 per
                // second.
                float shakingSpeedCoeff = 3f;

                if (gameObject.transform.localScale.x >= chargeDestroyMaxScale.x)
                {
                    scaleDirection = -1;
                }
                if (gameObject.transform.localScale.x <= chargeDestroyMinScale.x)
                {
                    scaleDirection = 1;
                }

                gameObject.transform.localScale += new Vector3(0.5f, 0.5f) * Time.deltaTime * scaleDirection * shakingSpeedCoeff;
            }
        }

        public void Handle(StartGame tevent)
        {
            isInit = true;
        }
    }
}
