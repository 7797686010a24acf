// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUILayoutOption): nothing is drawn; a button reports the click the host queued on its text; the texts of the buttons and labels drawn in the last frame are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle { }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        // Clicks queued by the host (or a test): the text and the frame it was queued in.
        static readonly List<KeyValuePair<string, int>> queuedClicks = new List<KeyValuePair<string, int>>();

        // The buttons ("button: text") and labels ("label: text") drawn during one frame's OnGUI pass.
        static readonly List<string> drawn = new List<string>();
        static int drawnFrame;

        public static GUISkin skin = new GUISkin();

        // What the last frame drew, in order; empty when it drew nothing.
        public static List<string> drawnLastFrame { get { return drawnFrame == Time.frameCount ? drawn : new List<string>(); } }

        internal static void Draw(string kind, string text)
        {
            if (drawnFrame != Time.frameCount) drawn.Clear();
            drawnFrame = Time.frameCount;
            drawn.Add(kind + ": " + text);
        }

        // Queues a click on the button with this text: the first button drawn with exactly this
        // text during the next frame's OnGUI pass returns true, once. A click that no button of
        // that pass takes is dropped afterwards.
        public static void QueueClick(string text) { queuedClicks.Add(new KeyValuePair<string, int>(text, Time.frameCount)); }

        static void DropStale()
        {
            int frame = Time.frameCount;
            queuedClicks.RemoveAll(c => c.Value + 1 < frame || c.Value > frame);
        }

        internal static bool Clicked(string text)
        {
            int frame = Time.frameCount;
            DropStale();
            int index = queuedClicks.FindIndex(c => c.Key == text && c.Value + 1 == frame);
            if (index < 0) return false;
            queuedClicks.RemoveAt(index);
            return true;
        }

        // No queued clicks (for a fresh world).
        internal static void Reset()
        {
            queuedClicks.Clear();
            drawn.Clear();
        }

        public static void Box(Rect position, string text) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw("button", text); return GUI.Clicked(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text); }

        public static void Space(float pixels) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
    }
}
