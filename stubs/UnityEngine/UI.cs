// Stand-in for the Unity engine: UnityEngine.UI's Text, Image, Slider and Button.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float min, max = 1, current;

        // The value is kept within minValue and maxValue.
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
    }

    // A UI button; onClick names the "Script.Method" that a click calls.
    public class Button : Behaviour
    {
        public string onClick;
    }
}
