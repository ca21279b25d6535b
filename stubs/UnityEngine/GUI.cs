// Stand-in for the engine's immediate-mode GUI. Rects are in pixels with y down. Controls answer the
// mouse as the engine does, and every label, box, texture and control drawn in a step is recorded:
// that record stands in for the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, Repaint = 7 }
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }
    public enum FontStyle { Normal, Bold }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public static Event current { get; } = new Event();
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class RectOffset { public int left, right, top, bottom; }
    public class GUIStyleState { public Color textColor = Color.black; }

    public class GUIStyle
    {
        public Font font;
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
        public RectOffset border = new RectOffset();
        public TextAnchor alignment;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { font = other.font; normal = new GUIStyleState { textColor = other.normal.textColor }; fontStyle = other.fontStyle; alignment = other.alignment; }
        /// <summary>10 by 20 pixels a character.</summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2(10 * (content.text ?? "").Length, 20);
    }

    public class GUISettings { public Color cursorColor; }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle();
        public GUISettings settings = new GUISettings();
    }

    public static class GUI
    {
        /// <summary>Host: one thing drawn in this step.</summary>
        public struct Drawn { public string kind, text; public Rect rect; public float alpha; }
        public static readonly List<Drawn> drawn = new List<Drawn>();
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();
        static int controlId, focused = -1;

        internal static void Reset() { drawn.Clear(); color = Color.white; }
        internal static void BeginPass() => controlId = 0;

        static bool Repaint => Event.current.type == EventType.Repaint;
        static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        static bool Clicked(Rect r) => Event.current.type == EventType.MouseDown && r.Contains(Mouse);
        static void Record(string kind, Rect r, string text, GUIStyle style = null)
        {
            if (Repaint) drawn.Add(new Drawn { kind = kind, rect = r, text = text, alpha = color.a * (style?.normal.textColor.a ?? 1) });
        }

        public static void Label(Rect r, string text) => Record("label", r, text);
        public static void Label(Rect r, string text, GUIStyle style) => Record("label", r, text, style);
        public static void Box(Rect r, string text) => Record("box", r, text);
        public static void DrawTexture(Rect r, Texture image) => Record("texture", r, image?.name);

        /// <summary>
        /// Reports the click in the MouseDown pass, when the button is pressed, whereas Unity's
        /// GUI.Button returns true when the press is released over it.
        /// </summary>
        public static bool Button(Rect r, string text) { Record("button", r, text); return Clicked(r); }
        public static bool Button(Rect r, Texture image) { Record("button", r, image?.name); return Clicked(r); }
        public static bool RepeatButton(Rect r, Texture image)
        {
            Record("button", r, image?.name);
            return Input.GetMouseButton(0) && r.Contains(Mouse);
        }
        public static bool Toggle(Rect r, bool value, string text) { Record("toggle", r, text); return Clicked(r) ? !value : value; }

        public static float HorizontalSlider(Rect r, float value, float left, float right)
        {
            Record("slider", r, value.ToString("0.##"));
            if (Input.GetMouseButton(0) && r.Contains(Mouse)) return left + Mathf.Clamp01((Mouse.x - r.x) / r.width) * (right - left);
            return value;
        }

        public static string TextField(Rect r, string text, int maxLength) => TextArea(r, text, maxLength, skin.textField);
        public static string TextArea(Rect r, string text, int maxLength, GUIStyle style)
        {
            int id = controlId++;
            if (Event.current.type == EventType.MouseDown) { if (r.Contains(Mouse)) focused = id; else if (focused == id) focused = -1; }
            if (Repaint && focused == id)
                foreach (char c in Input.inputString)
                    text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            Record("text", r, text, style);
            return text;
        }
    }
}
