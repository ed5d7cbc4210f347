using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// Edits a time span as a whole number of seconds, minutes, hours or days.
    /// </summary>
    public partial class TimeSpanControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The units offered, in the order of the unit list.
        /// </summary>
        private static readonly TimeSpan[] s_units =
        {
            TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(1), TimeSpan.FromHours(1), TimeSpan.FromDays(1)
        };

        private bool m_allowZero;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the control, showing 1 second.
        /// </summary>
        public TimeSpanControl()
        {
            InitializeComponent();
            cboUnit.SelectedIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether a span of zero may be entered; without it the least is one unit.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowZero
        {
            get { return m_allowZero; }
            set
            {
                m_allowZero = value;
                nudCount.Minimum = value ? 0 : 1;
            }
        }

        /// <summary>
        /// Gets or sets the span. A span is rounded to whole seconds and shown in the largest unit
        /// that holds it whole (zero in seconds); below the least allowed count it is raised to it.
        /// </summary>
        public TimeSpan Value
        {
            get { return TimeSpan.FromTicks(s_units[cboUnit.SelectedIndex].Ticks * (long)nudCount.Value); }
            set
            {
                long seconds = (long)Math.Round(value.TotalSeconds);
                int unit = s_units.Length - 1;
                while (unit > 0 && (seconds == 0 || (seconds % (long)s_units[unit].TotalSeconds) != 0))
                    unit--;
                cboUnit.SelectedIndex = unit;
                nudCount.Value = Math.Max(nudCount.Minimum, Math.Min(nudCount.Maximum, seconds / (long)s_units[unit].TotalSeconds));
            }
        }

        #endregion
    }
}
