using System;
using System.Drawing;
using CALLEMEX.Common.Data;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// A coloured span of time drawn behind the curve of a <see cref="TimeGraph"/>. A band is
    /// fixed (a range), open (from a start until now, until its end is fixed) or trailing (the
    /// last stretch of a given length before now).
    /// </summary>
    public class TimeGraphBand
    {
        #region Fields

        private readonly DateTimeOffset? m_start;
        private DateTimeOffset? m_end;
        private readonly TimeSpan m_window;
        private readonly Color m_color;
        private string m_label;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a band over the range.
        /// </summary>
        public TimeGraphBand(TimeRange range, Color color)
        {
            m_start = range.Start;
            m_end = range.End;
            m_color = color;
        }

        /// <summary>
        /// Creates a band that runs from the start until now, until <see cref="FixEnd"/> is called.
        /// </summary>
        public TimeGraphBand(DateTimeOffset start, Color color)
        {
            m_start = start;
            m_color = color;
        }

        /// <summary>
        /// Creates a band that always covers the given length of time up to now.
        /// </summary>
        public TimeGraphBand(TimeSpan window, Color color)
        {
            m_window = window;
            m_color = color;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text written at the band's start.
        /// </summary>
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        /// <summary>
        /// Gets the band's colour.
        /// </summary>
        internal Color Color
        {
            get { return m_color; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ends an open band at the given time.
        /// </summary>
        public void FixEnd(DateTimeOffset end)
        {
            m_end = end;
        }

        /// <summary>
        /// The span that the band covers when drawn at the given time.
        /// </summary>
        internal TimeRange GetRange(DateTimeOffset now)
        {
            DateTimeOffset end = m_end ?? now;
            DateTimeOffset start = m_start ?? (end - m_window);
            return new TimeRange(start, (end < start) ? start : end);
        }

        #endregion
    }
}
