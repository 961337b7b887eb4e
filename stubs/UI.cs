/*
 * Stand-in for Unity's UI, events and pointer events (UnityEngine.UI, UnityEngine.Events,
 * UnityEngine.EventSystems); Unity does not run here. Nothing is laid out or drawn: each widget
 * keeps its state, and a change of a toggle or dropdown fires its listeners, as in Unity. The
 * program that plays Unity's part invokes a button's onClick and sends the pointer events.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font = new Font();
        public int fontSize = 14;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public ColorBlock colors;

        /// <summary>
        /// The Image on the same object.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>
        /// Kept within the options; a change fires onValueChanged.
        /// </summary>
        public int value
        {
            get { return current; }
            set
            {
                if (value > options.Count - 1) value = options.Count - 1;
                if (value < 0) value = 0;
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            // Setting 0 through the value property fires onValueChanged in this stub whenever the
            // old value was not 0; Unity's ClearOptions sets its value field to 0 without firing
            // the event.
            value = 0;
        }

        /// <summary>
        /// Empty in this stub, where nothing is drawn; Unity's RefreshShownValue copies the
        /// selected option's text into the caption.
        /// </summary>
        public void RefreshShownValue()
        {
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        /// <summary>
        /// Empty in this stub; Unity's group works out its vertical layout sizes from its children
        /// here.
        /// </summary>
        public void CalculateLayoutInputVertical()
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public List<GameObject> hovered = new List<GameObject>();
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class Physics2DRaycaster : MonoBehaviour
    {
    }
}
