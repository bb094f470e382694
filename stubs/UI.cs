// Stand-in for UnityEngine.UI (Text, Image, Slider), which comes with Unity and is not served here.
// They hold what the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        private float current;
        public float value { get => current; set => current = System.Math.Clamp(value, 0f, 1f); }
    }
}
