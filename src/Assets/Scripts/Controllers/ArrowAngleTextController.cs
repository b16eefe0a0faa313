/*
 * Keeps an input field and the arrow angle in sync through the event aggregator. Angles published
 * from the arrow-info source are written into the field, and edited text is parsed and republished
 * with the controller source.
 */
using Assets.Scripts.Controllers.Enums;
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    [RequireComponent(typeof(InputField))]
    public class ArrowAngleTextController : MonoEventBehavior, IEvent,IEvent<AngleChangedEvent, ArrowSource, float>
    {
        private InputField inputField;
        private bool changeEventEnabled = true;

        public void Start()
        {
            inputField = Utils.GetComponentChecked<InputField>(gameObject);
        }

        public void Handle(AngleChangedEvent tevent, ArrowSource source, float angle)
        {
            if (source == ArrowSource.ArrowInfo && inputField != null)
            {
                // While the flag is cleared, AngleTextChanged ignores text set from here, so an
                // incoming angle is not published again.
                changeEventEnabled = false;
                inputField.text = angle.ToString();
                changeEventEnabled = true;
            }
        }


        public void AngleTextChanged(string value)
        {
            float angle;

            // Both bounds are exclusive: "1" and "179" are ignored, "90" is published, and text
            // that does not parse is dropped.
            if (changeEventEnabled && float.TryParse(value, out angle) && angle > 1.0f && angle < 179.0f)
            {
                aggregator.Publish<AngleChangedEvent, ArrowSource, float>(Event<AngleChangedEvent, ArrowSource, float>.Tag, ArrowSource.ArrowController, angle);
            }
        }
    }
}
