/*
 * Shows one sensor's alarm links in lvAlarms. For the single selected link it also shows that
 * link's events in lvEvents, and every target in clbTargets, ticked where a SensorAlarmTarget row
 * binds it. Setting SensorID calls RefreshDB, which rebuilds the alarm list and then calls
 * RefreshSelection to rebuild the two dependent lists; changing the selection calls only
 * RefreshSelection. Static engine and data events may arrive on any thread, so they are marshalled
 * to the UI thread, and they reload only when they concern the shown sensor. Each load opens its
 * own short-lived data context with tracking off, so item Tags hold detached rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;

using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// The alarms pane of one sensor: the alarms linked to it with their state, the events of the
    /// selected alarm, and the targets that the selected alarm's events are sent to. Ticking a
    /// target binds it to the sensor's alarm. Double-clicking an event raises
    /// <see cref="EventDoubleClicked"/> with the event's period.
    /// </summary>
    public partial class SensorAlarmBinder : UserControl
    {
        /// <summary>
        /// Backing field of SensorID; the static-event handlers compare incoming sensor IDs against
        /// it.
        /// </summary>
        private int? sensorID;

        /// <summary>
        /// Raised with the period of an event when the event is double-clicked; an open event
        /// lasts until now.
        /// </summary>
        public event Action<TimeRange> EventDoubleClicked;

        public SensorAlarmBinder()
        {
            InitializeComponent();

            // Skipped in the designer, so hosting the control there never subscribes to the
            // application's static events.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // These are static events, so they hold this control alive until Dispose
                // unsubscribes.
                EventHandler.EventTriggered += new EventDelegate(EventHandler_EventTriggered);
                SensorAlarm.Added += new Action<SensorAlarm>(SensorAlarm_Changed);
                SensorAlarm.Deleted += new Action<SensorAlarm>(SensorAlarm_Changed);
                Event.EventDeleted += new Action<Event>(Event_EventDeleted);
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the sensor whose alarms are shown; null shows none.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int? SensorID
        {
            get { return sensorID; }
            // Every assignment reloads, even with an unchanged value, so setting the same ID acts
            // as a refresh.
            set
            {
                sensorID = value;
                RefreshDB();
            }
        }

        /// <summary>
        /// Gets or sets the ID of the selected alarm; -1 when none is selected.
        /// </summary>
        public int SelectedAlarmID
        {
            get
            {
                SensorAlarm link = SelectedLink;
                // Also -1 when several items are selected, because SelectedLink is then null.
                return link != null ? link.AlarmID : -1;
            }
            set
            {
                // Selects each item whose alarm matches and deselects all others; an ID with no
                // match, such as -1, clears the selection.
                foreach (ListViewItem item in lvAlarms.Items)
                {
                    item.Selected = ((SensorAlarm)item.Tag).AlarmID == value;
                }
            }
        }

        private SensorAlarm SelectedLink
        {
            // Zero or several selected items both yield null.
            get { return lvAlarms.SelectedItems.Count == 1 ? (SensorAlarm)lvAlarms.SelectedItems[0].Tag : null; }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Reloads the sensor's alarms from the database, keeping the selected alarm.
        /// </summary>
        public void RefreshDB()
        {
            // Read before the list is cleared, because clearing empties the selection it comes
            // from.
            int selectedAlarmID = SelectedAlarmID;

            // Unhooked so that clearing and reselecting items does not run RefreshSelection once
            // per change; it is called once at the end instead.
            lvAlarms.SelectedIndexChanged -= lvAlarms_SelectedIndexChanged;
            lvAlarms.BeginUpdate();
            lvAlarms.Items.Clear();
            if (sensorID.HasValue)
            {
                int id = sensorID.Value;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // The links outlive this context as item Tags, so they are loaded as read-only
                    // snapshots.
                    db.ObjectTrackingEnabled = false;
                    DataLoadOptions dlo = new DataLoadOptions();
                    // With tracking off the context does not lazy-load associations, so Alarm is
                    // fetched eagerly for link.Alarm.AlarmName to be readable.
                    dlo.LoadWith<SensorAlarm>(sa => sa.Alarm);
                    db.LoadOptions = dlo;

                    // An alarm is on for this sensor while one of its events has no off date.
                    List<int> activeLinks = db.Event.Where(ev => ev.SensorAlarm.SensorID == id && ev.OffDate == null).Select(ev => ev.SensorAlarmID).ToList();
                    foreach (SensorAlarm link in db.SensorAlarm.Where(sa => sa.SensorID == id).OrderBy(sa => sa.Alarm.AlarmName))
                    {
                        // Presence is all that counts: with activeLinks [5, 5, 9], links 5 and 9
                        // show "On" once each and every other link shows "Off".
                        bool active = activeLinks.Contains(link.ID);
                        ListViewItem item = new ListViewItem(new string[] { link.Alarm.AlarmName, active ? "On" : "Off" });
                        item.Tag = link;
                        if (active)
                        {
                            item.BackColor = Color.Pink;
                        }
                        lvAlarms.Items.Add(item);
                    }
                }
            }
            // Restores the earlier alarm if the sensor still has it; otherwise the first row is
            // chosen, and an empty list leaves nothing selected.
            SelectedAlarmID = selectedAlarmID;
            if (lvAlarms.SelectedItems.Count == 0 && lvAlarms.Items.Count > 0)
            {
                lvAlarms.Items[0].Selected = true;
            }
            lvAlarms.EndUpdate();
            lvAlarms.SelectedIndexChanged += lvAlarms_SelectedIndexChanged;

            // Called directly because the selection handler was off while the selection changed.
            RefreshSelection();
        }

        /// <summary>
        /// Loads the events and targets of the selected alarm.
        /// </summary>
        private void RefreshSelection()
        {
            SensorAlarm link = SelectedLink;

            lvEvents.BeginUpdate();
            lvEvents.Items.Clear();
            // Unhooked so that filling in the stored ticks is not treated as the user binding or
            // unbinding targets.
            clbTargets.ItemCheck -= clbTargets_ItemCheck;
            clbTargets.Items.Clear();
            if (link != null)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;

                    // Newest event first.
                    foreach (Event ev in db.Event.Where(ev => ev.SensorAlarmID == link.ID).OrderByDescending(ev => ev.OnDate))
                    {
                        // "*" marks an event that was cleared by hand.
                        string cleared = ev.OffDateLocal.HasValue
                            ? ev.OffDateLocal.Value.ToString(SensorListView.DATEFORMAT_SORTABLE) + (ev.ManualClear ? " *" : string.Empty)
                            : string.Empty;
                        ListViewItem item = new ListViewItem(new string[] { ev.OnDateLocal.ToString(SensorListView.DATEFORMAT_SORTABLE), cleared });
                        item.Tag = ev;
                        if (!ev.OffDate.HasValue)
                        {
                            item.BackColor = Color.Pink;
                        }
                        lvEvents.Items.Add(item);
                    }

                    // IDs of the targets bound to this link; a target is ticked when its ID
                    // appears here.
                    List<int> boundTargets = db.SensorAlarmTarget.Where(sat => sat.SensorAlarmID == link.ID).Select(sat => sat.TargetID).ToList();
                    // Every target is listed, bound or not, so that ticking an unbound one can add
                    // a binding.
                    foreach (Target target in db.Target.OrderBy(t => t.Name))
                    {
                        clbTargets.Items.Add(target, boundTargets.Contains(target.ID));
                    }
                }
            }
            // With no selected link there is nothing to bind to, so the box is both empty and
            // disabled.
            clbTargets.Enabled = link != null;
            clbTargets.ItemCheck += clbTargets_ItemCheck;
            lvEvents.EndUpdate();
        }

        #endregion

        #region Event Handlers

        private void lvAlarms_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSelection();
        }

        private void lvEvents_DoubleClick(object sender, EventArgs e)
        {
            // Ignored when no one is subscribed or when not exactly one event is selected.
            if (lvEvents.SelectedItems.Count == 1 && EventDoubleClicked != null)
            {
                Event ev = (Event)lvEvents.SelectedItems[0].Tag;
                // Dates are stored in UTC.
                DateTime end = ev.OffDate ?? DateTime.UtcNow;
                // Keeps the range at least one minute long: OnDate 10:00 with OffDate 10:00, or
                // with an open event whose OnDate is ahead of now, gives 10:00 to 10:01.
                if (end <= ev.OnDate)
                {
                    end = ev.OnDate.AddMinutes(1);
                }
                // An offset of zero marks both stored UTC ends as UTC.
                EventDoubleClicked(new TimeRange(new DateTimeOffset(ev.OnDate, TimeSpan.Zero), new DateTimeOffset(end, TimeSpan.Zero)));
            }
        }

        /// <summary>
        /// Binds or unbinds the target and the selected sensor alarm.
        /// </summary>
        private void clbTargets_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the tick changes, so e.NewValue, not the item's current
            // state, decides between insert and delete.
            SensorAlarm link = SelectedLink;
            int targetID = ((Target)clbTargets.Items[e.Index]).ID;

            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                if (e.NewValue == CheckState.Checked)
                {
                    SensorAlarmTarget sat = new SensorAlarmTarget();
                    sat.SensorAlarmID = link.ID;
                    sat.TargetID = targetID;
                    db.SensorAlarmTarget.InsertOnSubmit(sat);
                }
                else
                {
                    // Removes every matching row, duplicates included; when none match, nothing is
                    // deleted.
                    db.SensorAlarmTarget.DeleteAllOnSubmit(db.SensorAlarmTarget.Where(sat => sat.SensorAlarmID == link.ID && sat.TargetID == targetID));
                }
                // Each tick is written at once in its own context.
                db.SubmitChanges();
            }
        }

        private void EventHandler_EventTriggered(EventInfo eventInfo)
        {
            // BeginInvoke queues the call on the UI thread without blocking the thread that raised
            // the event.
            if (InvokeRequired)
            {
                BeginInvoke(new EventDelegate(EventHandler_EventTriggered), eventInfo);
                return;
            }

            if (sensorID.HasValue && eventInfo.SensorID == sensorID.Value)
            {
                RefreshDB();
            }
        }

        private void SensorAlarm_Changed(SensorAlarm link)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<SensorAlarm>(SensorAlarm_Changed), link);
                return;
            }

            if (sensorID.HasValue && link.SensorID == sensorID.Value)
            {
                RefreshDB();
            }
        }

        private void Event_EventDeleted(Event deletedEvent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Event>(Event_EventDeleted), deletedEvent);
                return;
            }

            // A deleted Event carries only its SensorAlarmID, so it is matched against the shown
            // links; one match is enough to reload.
            foreach (ListViewItem item in lvAlarms.Items)
            {
                if (((SensorAlarm)item.Tag).ID == deletedEvent.SensorAlarmID)
                {
                    RefreshDB();
                    break;
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Removing freshly built delegates works because delegates with the same target
                // and method compare equal.
                EventHandler.EventTriggered -= new EventDelegate(EventHandler_EventTriggered);
                SensorAlarm.Added -= new Action<SensorAlarm>(SensorAlarm_Changed);
                SensorAlarm.Deleted -= new Action<SensorAlarm>(SensorAlarm_Changed);
                Event.EventDeleted -= new Action<Event>(Event_EventDeleted);
            }
            base.Dispose(disposing);
        }
    }
}
