// Stand-in for Unity's immediate-mode GUI (not here): nothing is drawn. Each OnGUI pass records one line
// a control, and the host can click a button by its text, set a slider or type into the text field.
using System.Collections.Generic;

namespace UnityEngine {
    public enum TextAnchor { UpperCenter, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState {
        public Color textColor;
    }

    public class GUIStyle {
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(string styleName) { }
    }

    public static class GUI {
        public static GUISkin skin;
        /// <summary>The controls of the last pass, one line each.</summary>
        public static List<string> lines = new List<string>();
        static List<string> pass = new List<string>();
        static string click, text;
        static Dictionary<int, float> sliders = new Dictionary<int, float>();
        static int sliderCount;

        /// <summary>Host: in the next pass the first Button with this text returns true.</summary>
        public static void Click(string buttonText) => click = buttonText;
        /// <summary>Host: in the next pass the n-th HorizontalSlider (from 1) returns this value.</summary>
        public static void Slide(int n, float value) => sliders[n] = value;
        /// <summary>Host: in the next pass the TextField returns this text.</summary>
        public static void Type(string fieldText) => text = fieldText;

        internal static void BeginPass() {
            pass = new List<string>();
            sliderCount = 0;
        }
        internal static void EndPass() {
            lines = pass;
            click = text = null;
            sliders.Clear();
        }
        internal static void Record(string line) => pass.Add(line);
        internal static bool Pressed(string buttonText) {
            Record("Button: " + buttonText);
            if (buttonText != click) return false;
            click = null;
            return true;
        }
        internal static float Slider(float value, float leftValue, float rightValue) {
            if (sliders.TryGetValue(++sliderCount, out var set)) value = set;
            value = Mathf.Clamp(value, leftValue, rightValue);
            Record("Slider: " + value);
            return value;
        }
        internal static string TextField(string fieldText) {
            fieldText = text ?? fieldText;
            text = null;
            Record("TextField: " + fieldText);
            return fieldText;
        }

        public static bool Button(Rect position, string text) => Pressed(text);
        public static void Box(Rect position, string text) => Record("Box: " + text);
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label: " + text + " [" + style.normal.textColor + "]");
    }

    public static class GUILayout {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void Box(string text) => GUI.Record("Box: " + text);
        public static bool Button(string text) => GUI.Pressed(text);
        public static void Label(string text, GUIStyle style) => GUI.Label(default, text, style);
        public static float HorizontalSlider(float value, float leftValue, float rightValue) => GUI.Slider(value, leftValue, rightValue);
        public static string TextField(string text) => GUI.TextField(text);
    }
}
