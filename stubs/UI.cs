// Stand-in for the Unity engine's UI components (UnityEngine.UI): they only hold their values and
// fire their events; nothing is drawn. Unity can't run here.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public Text()
        {
            color = Color.black;
        }

        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        // A new value fires onValueChanged.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (value != on)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        float min;
        float max = 1f;
        float current;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue
        {
            get { return min; }
            set { min = value; Set(current); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; Set(current); }
        }

        // Kept within minValue..maxValue; a new value fires onValueChanged.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        void Set(float v)
        {
            if (v > max)
            {
                v = max;
            }
            if (v < min)
            {
                v = min;
            }
            if (v != current)
            {
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// Lays out nothing in this stub, unlike Unity's GridLayoutGroup, which arranges its child
    /// RectTransforms in a grid.
    /// </summary>
    public class GridLayoutGroup : MonoBehaviour
    {
    }
}
