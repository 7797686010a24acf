using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils.TestsSuite
{
    /// <summary>
    /// Tab listing the log lines of the run, newest last, from the moment the tab was made.
    /// </summary>
    public class LogsTestsTab : TestsWindow.TestsTab
    {
        /// <summary>
        /// Older lines are dropped past this count.
        /// </summary>
        private const int MAX_LINES = 100;

        private List<string> lines = new List<string>();

        public LogsTestsTab()
        {
            Application.logMessageReceived += OnLogMessageReceived;
        }

        public override string name
        {
            get { return "Logs"; }
        }

        public override void OnContentGUI()
        {
            if (GUILayout.Button("Clear"))
            {
                lines.Clear();
            }

            foreach (string line in lines.ToArray())
            {
                GUILayout.Label(line);
            }
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            lines.Add(type + ": " + condition);
            if (lines.Count > MAX_LINES)
            {
                lines.RemoveAt(0);
            }
        }
    }
}
