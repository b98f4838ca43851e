// Stand-in for the Unity engine: immediate-mode GUI. Records what each OnGUI drew; GUI.Button returns true
// in the frame after the host pressed it (by label, or by the name of the texture drawn at the same rect).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public bool wordWrap;
        public Font font;
        public TextAnchor alignment;
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>What the last complete OnGUI pass drew: "label: text" and "button: name".</summary>
        public static List<string> Drawn { get; private set; } = new List<string>();
        static List<string> drawing = new List<string>();
        static readonly List<(Rect rect, string name)> textures = new List<(Rect, string)>();
        static string pressed, pressing;

        /// <summary>Presses the button of that label (or texture name) on the next frame.</summary>
        public static void Press(string label) { pressed = label; }

        internal static void Reset() { Drawn = new List<string>(); drawing = new List<string>(); textures.Clear(); pressed = pressing = null; }

        internal static void BeginFrame()
        {
            drawing = new List<string>();
            textures.Clear();
            color = Color.white;
            pressing = pressed;
            pressed = null;
        }

        internal static void EndFrame()
        {
            Drawn = drawing;
            pressing = null;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(text)) drawing.Add("label: " + text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null) return;
            textures.Add((position, image.name));
        }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            string label = !string.IsNullOrEmpty(text) ? text
                : textures.Where(t => t.rect.Equals(position)).Select(t => t.name).LastOrDefault() ?? string.Empty;
            drawing.Add("button: " + label);
            if (pressing == null || pressing != label) return false;
            pressing = null;
            return true;
        }
    }
}
