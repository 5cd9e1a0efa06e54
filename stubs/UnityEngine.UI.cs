// Stand-in for Unity's UI package (not the UI system): the fields and calls that the game uses;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
        /// <summary>Moves UI focus only, of which this stand-in keeps none.</summary>
        public void Select() { }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn = true;
        public void SetIsOnWithoutNotify(bool value) { isOn = value; }
    }
}
