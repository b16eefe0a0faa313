// Stand-in for Unity's UI components (UnityEngine.UI, UnityEngine.EventSystems), written from this game's calls.
// They hold text, sprite, colour and enabled state for the host to print; a Button runs what the scene wired to its onClick.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// The scene's wiring of a button: each listener is called, in order, when it is invoked.
    /// </summary>
    public class UnityEvent
    {
        private readonly System.Collections.Generic.List<System.Action> calls = new System.Collections.Generic.List<System.Action>();

        public void AddListener(System.Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            calls.ForEach(call => call());
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEngine.Events.UnityEvent onClick { get; } = new UnityEngine.Events.UnityEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
}
