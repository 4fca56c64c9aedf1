// Stand-in for the game engine's UI package (UnityEngine.UI): the text, image, button and slider
// components, holding the state the game's scripts set.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1f;
    }
}
