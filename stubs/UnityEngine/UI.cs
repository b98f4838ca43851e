// Stand-in for the Unity engine: the uGUI components the scripts touch (text, image, button, rect transform).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 30);
        /// <summary>
        /// Assumes a centred pivot in this stub; Unity's rect depends on the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        RectTransform rectTransform_;
        public RectTransform rectTransform { get { return rectTransform_ ?? (rectTransform_ = new RectTransform { gameObject = gameObject }); } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize;
        public int resizeTextMaxSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour { }
}
