// Stand-in for Unity's engine: the UI components (Text, Image, Button, Slider, ScrollRect, InputField); values only, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, BottomToTop, TopToBottom }

        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;
        /// <summary>
        /// Plain fields, so changing minValue, maxValue or wholeNumbers does not re-clamp value
        /// here, whereas Unity's setters do.
        /// </summary>
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public Direction direction;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                    v = Mathf.Round(v);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        Vector2 position = new Vector2(0f, 1f);
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        // Last frame's view, content, position and content's active children (no layout here: they stand in for the content bounds a layout group sets).
        int lastFrame = -1;
        Rect lastView, lastContent;
        Vector2 lastPosition;
        List<Transform> lastChildren = new List<Transform>();

        public Vector2 normalizedPosition
        {
            get { return position; }
            // Only stored, so content is not moved, whereas Unity's setter moves the content to
            // match.
            set { position = value; }
        }

        // As Unity: onValueChanged when they differ from the last frame's, and on the first frame after it is enabled.
        void LateUpdate()
        {
            if (content == null)
                return;
            bool enabledNow = lastFrame != Time.frameCount - 1;
            lastFrame = Time.frameCount;
            Rect view = ((RectTransform)transform).rect;
            List<Transform> children = new List<Transform>();
            foreach (Transform t in content)
            {
                if (t.gameObject.activeSelf)
                    children.Add(t);
            }
            if (!enabledNow && view.Equals(lastView) && content.rect.Equals(lastContent) && position == lastPosition && children.SequenceEqual(lastChildren))
                return;
            lastView = view;
            lastContent = content.rect;
            lastPosition = position;
            lastChildren = children;
            onValueChanged.Invoke(position);
        }

        public float horizontalNormalizedPosition
        {
            get { return position.x; }
            set { normalizedPosition = new Vector2(value, position.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return position.y; }
            set { normalizedPosition = new Vector2(position.x, value); }
        }
    }

    public class InputField : Selectable
    {
        string current = "";
        public Text textComponent;

        // As Unity: the label shows the text.
        public string text
        {
            get { return current; }
            // No value-change event fires here, whereas Unity's InputField raises onValueChanged
            // when its text is set.
            set
            {
                value = value ?? "";
                if (value == current)
                    return;
                current = value;
                if (textComponent != null)
                    textComponent.text = value;
            }
        }
    }
}
