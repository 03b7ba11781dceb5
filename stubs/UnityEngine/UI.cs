// A plain stand-in for the Unity engine: the UI components that the scripts use.
namespace UnityEngine.UI
{
    // One colour, so that a highlighted and a default block can be told apart.
    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class InputField : Component
    {
        public string text = "";
        public bool interactable = true;
    }

    public class Text : Component
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Slider : Component
    {
        public float value;
    }
}
