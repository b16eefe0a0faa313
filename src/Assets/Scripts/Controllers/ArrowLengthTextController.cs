/*
 * Mirrors the arrow length in an input field and sends typed lengths back to the arrow: ArrowInfo
 * length events update the text, and ArrowLengthChanged publishes parsed values with the
 * ArrowController source.
 */
namespace Assets.Scripts.Controllers
{
    using Enums;
    using Events;
    using SelfEventSystem;
    using Share;
    using UnityEngine.UI;

    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.InputField))]
    public class ArrowLengthTextController : MonoEventBehavior,
        IEvent<LengthChangedEvent, ArrowSource, float>
    {
        private InputField inputField;

        private bool changeEventEnabled = true;

        public void Start()
        {
            inputField = Utils.GetComponentChecked<InputField>(gameObject);
        }

        public void Handle(LengthChangedEvent tevent, ArrowSource source, float length)
        {
            if (source == ArrowSource.ArrowInfo && inputField != null)
            {
                // The flag stays off while the text is assigned, so if that assignment triggers
                // ArrowLengthChanged, the displayed value is not published back.
                changeEventEnabled = false;
                inputField.text = length.ToString();
                changeEventEnabled = true;
            }
        }

        public void ArrowLengthChanged(string value)
        {
            float length;

            // Unparsable input and lengths of 8 or less are ignored.
            if ((changeEventEnabled) && (float.TryParse(value, out length)) && (length > 8f))
            {
                //publish event in arrow controller
                aggregator.Publish<LengthChangedEvent, ArrowSource, float>(Event<LengthChangedEvent, ArrowSource, float>.Tag,
                    ArrowSource.ArrowController,
                    length);
            }
        }
    }
}
