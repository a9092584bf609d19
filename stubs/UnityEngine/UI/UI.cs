// Stand-in for the game engine's UI components (UnityEngine.UI): the fields the scripts read and write.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    /// <summary>The value is clamped to minValue..maxValue.</summary>
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
