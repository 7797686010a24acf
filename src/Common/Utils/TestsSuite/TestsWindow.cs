/*
 * On-screen debug panel drawn with immediate-mode GUI over a darkened canvas overlay. Awake
 * parents it to the canvas and hides it. While it is visible, OnGUI builds the overlay and the tab
 * list once, then draws a row of action buttons, a tab bar and the chosen tab's content every
 * frame. The position-tracking flag and its callbacks are static and shared, and each toggle sends
 * the new state to all registered callbacks.
 */
using System;
using System.Collections.Generic;
using Common.Behaviours;
using UnityEngine;
using Common.Managers;

namespace Common.Utils.TestsSuite
{
    public class TestsWindow : MonoBehaviourSingleton<TestsWindow>
    {
        /// <summary>
        /// Tab contract: name labels the tab button, and OnContentGUI draws the tab's body inside
        /// the window's GUILayout area.
        /// </summary>
        public abstract class TestsTab
        {
            public abstract string name { get; }
            public abstract void OnContentGUI();
        }
        
        const float MARGIN = 10f;

        List<TestsTab> tabs;
        /// <summary>
        /// Null until a tab button is pressed, so no content is drawn at first.
        /// </summary>
        TestsTab choosenTab;

        Rect windowRect;

        #region Track position

        /// <summary>
        /// Static, so callbacks persist across window instances; nothing in this class removes
        /// them.
        /// </summary>
        static List<Action<bool>> trackPositionCallbacks = new List<Action<bool>>();
        static bool trackPosition = false;

        #endregion

        #region Behaviour lifecycle
        /// <summary>
        /// Mirrors the GameObject's active state. OnGUI runs only while the object is active, so
        /// hiding the window stops all drawing.
        /// </summary>
        public bool visible
        {
            get
            {
                return gameObject.activeSelf;
            }

            set
            {
                gameObject.SetActive(value);
            }
        }

        void Awake()
        {
            transform.SetParent(Manager.Get<CanvasManager>().canvas.transform, false);
            visible = false;
        }
        
        void PrepareOverlay()
        {
            // Stretches to fill the parent: anchors run 0 to 1, with zero position and size delta.
            var overlayRectTransform = gameObject.AddComponent<RectTransform>();
            overlayRectTransform.anchorMin = Vector2.zero;
            overlayRectTransform.anchorMax = Vector2.one;
            overlayRectTransform.anchoredPosition = Vector2.zero;
            overlayRectTransform.sizeDelta = Vector2.zero;
            
            var overlayImage = gameObject.AddComponent<UnityEngine.UI.Image>();
            overlayImage.color = new Color(0, 0, 0, 0.8f);
        }

        void PrepareTabs()
        {
            choosenTab = null;
            tabs = new List<TestsTab>();
            tabs.Add(new LogsTestsTab());
            tabs.Add(new HeyzapTestsTab());
        }

        private bool initialized = false;
        void OnGUI()
        {
            // Overlay and tabs are created on the first OnGUI rather than in Awake, so they exist
            // only after the window has been shown.
            if(!initialized)
            {
                PrepareOverlay();
                PrepareTabs();
                initialized = true;
            }
            // Moves to the last sibling every frame so the overlay renders above the canvas's
            // other children.
            transform.SetAsLastSibling();

            // Example: on a 1080x1920 screen the window is (10,10,1060,1900) and the inner area is
            // (20,20,1040,1880).
            windowRect = new Rect(MARGIN, MARGIN, Screen.width - 2 * MARGIN, Screen.height - 2 * MARGIN);

            GUI.Box(windowRect, string.Empty);

            Rect innerRect = new Rect(windowRect);
            innerRect.position += Vector2.one * MARGIN;
            innerRect.size -= 2 * Vector2.one * MARGIN;

            GUILayout.BeginArea(innerRect, GUI.skin.box);
            DrawWindow();
            GUILayout.EndArea();            
        }

        void DrawWindow()
        {
            DrawReturnButton();
            GUILayout.Space(MARGIN);

            DrawTabs();
            GUILayout.Space(MARGIN);

            DrawTabContent();
            GUILayout.Space(MARGIN);
        }

        void DrawReturnButton()
        {
            // Row height is 20% of screen height, for example 384 px on a screen 1920 px high.
            var returnButtonHeight = Screen.height * 0.2f;
            GUILayout.BeginHorizontal(GUILayout.Height(returnButtonHeight));
            
            if (GUILayout.Button("RETURN", GUILayout.Height(returnButtonHeight)))
            {
                visible = false;
            }

            var activeDevText = !DeveloperModeBehaviour.get.isDeveloper ? "Activate Developer Mode" : "Activated";
            if (GUILayout.Button(activeDevText, GUILayout.Height(returnButtonHeight)))
            {
                // Turns developer mode on each time it is pressed; the label only reports the
                // current state.
                DeveloperModeBehaviour.get.DeveloperOn();
            }

            if (GUILayout.Button(!trackPosition ? "Track position" : "Stop tracking", GUILayout.Height(returnButtonHeight)))
            {
                // Flips the shared flag, then passes the new value to every callback in
                // registration order.
                trackPosition = !trackPosition;
                foreach (var callback in trackPositionCallbacks)
                    callback(trackPosition);
            }

            GUILayout.EndHorizontal();
        }

        void DrawTabs()
        {
            GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Height(Screen.height * 0.1f));
            foreach(var tab in tabs)
            {
                // The chosen tab is shown in upper case and the others in lower case.
                var buttonText = tab != choosenTab ? tab.name.ToLower() : tab.name.ToUpper();
                if (GUILayout.Button(buttonText, GUILayout.ExpandHeight(true)))
                {
                    choosenTab = tab;
                }
            }
            GUILayout.EndHorizontal();
        }

        void DrawTabContent()
        {
            if (choosenTab != null)
            {
                choosenTab.OnContentGUI();
            }
        }
        #endregion

        #region Static interface

        public static void AddTrackPositionCallback(Action<bool> callback)
        {
            trackPositionCallbacks.Add(callback);
        }

        #endregion
    }
}
