/*
 * Reads ErrorHandler.EventLog once when the form loads and keeps only entries whose Source is
 * ErrorHandler.EVENT_LOG_SOURCE. It lists them newest first, with time, type and the message's
 * first line. Each row's Tag holds the whole message, which the selection handler copies into
 * txtDetails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Lists what JalviRen has written to the Application event log, newest first, with the full
    /// text of the chosen entry below.
    /// </summary>
    public partial class DebugLogForm : Form
    {
        #region Constructor

        public DebugLogForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped in the designer, so no event log is read there.
            if (!DesignMode)
            {
                List<EventLogEntry> entries = ErrorHandler.EventLog.Entries.Cast<EventLogEntry>()
                    .Where(entry => entry.Source == ErrorHandler.EVENT_LOG_SOURCE)
                    .OrderByDescending(entry => entry.TimeGenerated).ToList();

                lvwEntries.BeginUpdate();
                foreach (EventLogEntry entry in entries)
                {
                    string message = entry.Message ?? string.Empty;
                    // Only the text before the first CR or LF goes in the Message column:
                    // "Timeout\r\nat X" shows "Timeout".
                    int lineEnd = message.IndexOfAny(new char[] { '\r', '\n' });
                    ListViewItem lvi = new ListViewItem(new string[]
                    {
                        entry.TimeGenerated.ToString("yyyy-MM-dd HH:mm:ss"),
                        entry.EntryType.ToString(),
                        lineEnd >= 0 ? message.Substring(0, lineEnd) : message
                    });
                    lvi.Tag = message;
                    lvwEntries.Items.Add(lvi);
                }
                lvwEntries.EndUpdate();
            }
        }

        private void lvwEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected the details box is cleared.
            txtDetails.Text = lvwEntries.SelectedItems.Count == 1 ? (string)lvwEntries.SelectedItems[0].Tag : string.Empty;
        }

        #endregion
    }
}
