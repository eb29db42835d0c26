// Stand-in for the Unity engine: the immediate-mode GUI. Each call is recorded for the frame so
// the player can show what the screen holds; a Button returns true in the frame in which the
// player clicks the button with that text or texture name.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();
        internal static string click;
        public static GUISkin skin = new GUISkin();

        static void Record(string kind, Rect position, string text)
        {
            drawn.Add(kind + " \"" + text + "\" at " + position);
        }

        public static bool Button(Rect position, string text)
        {
            Record("button", position, text);
            if (click == null || click != text) return false;
            click = null;
            return true;
        }

        public static bool Button(Rect position, Texture image) { return Button(position, image ? image.name : ""); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }

        public static void Box(Rect position, string text) { Record("box", position, text); }

        public static string TextArea(Rect position, string text)
        {
            Record("textarea", position, text);
            return text;
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Record("texture", position, image ? image.name : "");
        }
    }
}
