// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems): the components and members that src/ calls. Nothing is drawn;
// the start's `look` reads these components. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) { calls.Add(call); }
        public void Invoke(T arg) { foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Text() { color = Color.black; }
    }

    public class Slider : Behaviour
    {
        float value_;
        /// <summary>
        /// The range is fixed at 0 to 1 and no event fires; Unity's Slider clamps to its settable
        /// minValue and maxValue and invokes onValueChanged when the value changes.
        /// </summary>
        public float value { get { return value_; } set { value_ = value < 0 ? 0 : value > 1 ? 1 : value; } }
    }

    public class Toggle : Behaviour
    {
        bool isOn_ = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get { return isOn_; }
            set { if (value == isOn_) return; isOn_ = value; onValueChanged.Invoke(value); }
        }
        internal override Component Copy()
        {
            var t = (Toggle)base.Copy();
            t.onValueChanged = new UnityEvent<bool>();
            return t;
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override Component Copy()
        {
            var b = (Button)base.Copy();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    // While enabled, lays its children out in rows of 4 cells, 150 apart, two rows centred on
    // this object.
    public class GridLayoutGroup : Behaviour
    {
        internal void Layout()
        {
            // Cell size and spacing are fixed here; Unity's GridLayoutGroup takes them from its
            // cellSize and spacing properties.
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).localPosition = new Vector3(-225 + 150 * (i % 4), 75 - 150 * (i / 4), 0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera enterEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
