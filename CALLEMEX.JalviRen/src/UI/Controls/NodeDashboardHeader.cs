/*
 * Shows a node's physical ID and, right-aligned, the time since its newest stored reading. The
 * node constructor reads both from the database; OnLoad subscribes to the engine's global
 * ReadingInserted event so newer readings for the same node move that time forward, and Dispose
 * unsubscribes. A one-second timer refreshes the elapsed-time text while a reading is known.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.Common.Util;

#endregion

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Represents a user control that shows the physical ID of a node and the time since its last reading.
    /// </summary>
    public class NodeDashboardHeader : UserControl
    {
        private const string STR_NO_VAL = "---";

        private int nodeID;
        private DateTime? lastReading;

        private IContainer components;
        private Label lblLastReading;
        private Label lblLastReadingHeader;
        private Label lblPhyID;
        private Timer timerLastReading;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeDashboardHeader"/> class.
        /// </summary>
        public NodeDashboardHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Node.Single throws when no node has this ID; the newest reading is searched across all
        /// sensors of the node, and without one the label shows STR_NO_VAL and the timer stays off.
        /// </summary>
        public NodeDashboardHeader(int nodeID)
            : this()
        {
            this.nodeID = nodeID;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                context.ObjectTrackingEnabled = false;

                Node node = context.Node.Single(n => n.ID == nodeID);
                lblPhyID.Text = node.PhyID.ToString();
                SensorData sData = context.SensorData
                    .Where(sd => sd.SensorSensor.NodeID == nodeID)
                    .OrderByDescending(sd => sd.Date)
                    .FirstOrDefault();
                if (sData != null)
                {
                    lastReading = sData.Date;
                    timerLastReading.Enabled = true;
                }
                else
                    lastReading = null;
            }
            UpdateLastReadingLabel();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="NodeDashboardHeader"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // Mirrors the subscription in OnLoad, which is skipped in design mode as well, so
                // the static event keeps no reference to a disposed header.
                if (!DesignMode)
                    CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted -= EventHandler_ReadingInserted;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="UserControl.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
                CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted += new MessageHandler<SensorData>(EventHandler_ReadingInserted);
        }

        private void EventHandler_ReadingInserted(CALLEMEX.IO.CallemexIOStreamAdapter adapter, SensorData msg)
        {
            // Only readings of this node newer than the one shown are used; the check runs on the
            // caller's thread and the update is then queued to the UI thread with BeginInvoke.
            if (msg.SensorSensor.NodeID == nodeID && (!lastReading.HasValue || msg.Date > lastReading.Value))
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new MessageHandler<SensorData>(EventHandler_ReadingInserted), adapter, msg);
                    return;
                }
                
                lastReading = msg.Date;
                UpdateLastReadingLabel();
                if (!timerLastReading.Enabled)
                    timerLastReading.Enabled = true;
            }
        }

        /// <summary>
        /// Elapsed time is DateTime.UtcNow minus the reading date, so that date is taken as UTC.
        /// Labels are right-aligned by hand with 3-pixel gaps: in a 413-wide control a 16-wide
        /// value label goes to 394 and the 68-wide caption to 323. The timer runs only while a
        /// reading is known.
        /// </summary>
        private void UpdateLastReadingLabel()
        {
            if (lastReading.HasValue)
                lblLastReading.Text = string.Format("{0} ago", (DateTime.UtcNow - lastReading.Value).UserFriendlyString());
            else
                lblLastReading.Text = STR_NO_VAL;
            lblLastReading.Left = ClientSize.Width - lblLastReading.Width - 3;
            lblLastReadingHeader.Left = lblLastReading.Left - lblLastReadingHeader.Width - 3;
            if (timerLastReading.Enabled != lastReading.HasValue)
                timerLastReading.Enabled = lastReading.HasValue;
        }

        private void timerLastReading_Tick(object sender, EventArgs e)
        {
            UpdateLastReadingLabel();
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLastReading = new System.Windows.Forms.Label();
            this.lblLastReadingHeader = new System.Windows.Forms.Label();
            this.lblPhyID = new System.Windows.Forms.Label();
            this.timerLastReading = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblLastReading
            // 
            this.lblLastReading.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblLastReading.AutoSize = true;
            this.lblLastReading.Location = new System.Drawing.Point(397, 6);
            this.lblLastReading.Name = "lblLastReading";
            this.lblLastReading.Size = new System.Drawing.Size(16, 13);
            this.lblLastReading.TabIndex = 5;
            this.lblLastReading.Text = "---";
            // 
            // lblLastReadingHeader
            // 
            this.lblLastReadingHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblLastReadingHeader.AutoSize = true;
            this.lblLastReadingHeader.Location = new System.Drawing.Point(323, 6);
            this.lblLastReadingHeader.Name = "lblLastReadingHeader";
            this.lblLastReadingHeader.Size = new System.Drawing.Size(68, 13);
            this.lblLastReadingHeader.TabIndex = 4;
            this.lblLastReadingHeader.Text = "Last reading:";
            // 
            // lblPhyID
            // 
            this.lblPhyID.AutoSize = true;
            this.lblPhyID.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.lblPhyID.Location = new System.Drawing.Point(0, 0);
            this.lblPhyID.Name = "lblPhyID";
            this.lblPhyID.Size = new System.Drawing.Size(33, 25);
            this.lblPhyID.TabIndex = 0;
            this.lblPhyID.Text = "---";
            // 
            // timerLastReading
            // 
            this.timerLastReading.Interval = 1000;
            this.timerLastReading.Tick += new System.EventHandler(this.timerLastReading_Tick);
            // 
            // NodeDashboardHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblLastReading);
            this.Controls.Add(this.lblLastReadingHeader);
            this.Controls.Add(this.lblPhyID);
            this.Name = "NodeDashboardHeader";
            this.Size = new System.Drawing.Size(413, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
