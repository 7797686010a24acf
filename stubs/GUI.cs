// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent): nothing is drawn; a button reports the click the host queued on its text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public bool wordWrap;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap; }

        public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle toggle = new GUIStyle { name = "toggle" };
        public GUIStyle window = new GUIStyle { name = "window" };
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }

        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public sealed class GUILayoutOption
    {
        public readonly string kind;
        public readonly float value;

        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        // Texts queued by the host (or a test) for the next OnGUI pass, with the frame they were queued in.
        static readonly List<KeyValuePair<string, int>> queuedClicks = new List<KeyValuePair<string, int>>();
        static int passFrame = -1;

        // The texts of the buttons drawn in the latest OnGUI pass, in order.
        public static readonly List<string> lastButtons = new List<string>();

        // The texts of the boxes and labels drawn in the latest OnGUI pass, in order.
        public static readonly List<string> lastLabels = new List<string>();

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;

        // Queues a click on the button with this text: the first GUI or GUILayout button drawn
        // with exactly this text during the next frame's OnGUI returns true, once. A click that no
        // button of that pass takes is dropped.
        public static void QueueClick(string text)
        {
            queuedClicks.Add(new KeyValuePair<string, int>(text, Time.frameCount));
        }

        // The clicks still waiting for their pass.
        public static int pendingClicks { get { BeginPass(); return queuedClicks.Count; } }

        // Starts a new pass at the first GUI call of a frame: forgets the last pass's texts and
        // drops the clicks that belonged to earlier passes.
        static void BeginPass()
        {
            int frame = Time.frameCount;
            if (frame != passFrame)
            {
                passFrame = frame;
                lastButtons.Clear();
                lastLabels.Clear();
            }
            queuedClicks.RemoveAll(c => c.Value + 1 < frame || c.Value > frame);
        }

        internal static bool Clicked(string text)
        {
            BeginPass();
            lastButtons.Add(text);
            int frame = Time.frameCount;
            int index = queuedClicks.FindIndex(c => c.Key == text && c.Value + 1 == frame);
            if (index < 0 || !enabled) return false;
            queuedClicks.RemoveAt(index);
            return true;
        }

        internal static void Drew(string text)
        {
            BeginPass();
            lastLabels.Add(text ?? "");
        }

        // Clears the queued clicks and the recorded texts (for a fresh world).
        internal static void Reset()
        {
            queuedClicks.Clear();
            lastButtons.Clear();
            lastLabels.Clear();
            passFrame = -1;
        }

        public static void Box(Rect position, string text) { Drew(text); }
        public static void Box(Rect position, string text, GUIStyle style) { Drew(text); }
        public static void Label(Rect position, string text) { Drew(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Drew(text); }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content.text); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drew(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drew(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Drew(text); }

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text) { GUI.Drew(text); }
        public static void EndArea() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption("MinWidth", width); }
        public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption("MinHeight", height); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1f : 0f); }
    }
}
