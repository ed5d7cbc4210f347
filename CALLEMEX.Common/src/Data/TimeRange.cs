using System;

namespace CALLEMEX.Common.Data
{
    /// <summary>
    /// A closed span of time from <see cref="Start"/> to <see cref="End"/>.
    /// </summary>
    public class TimeRange
    {
        #region Fields

        private readonly DateTimeOffset m_start;
        private readonly DateTimeOffset m_end;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a range from start to end.
        /// </summary>
        /// <exception cref="ArgumentException">The end lies before the start.</exception>
        public TimeRange(DateTimeOffset start, DateTimeOffset end)
        {
            if (end < start)
                throw new ArgumentException("The end of a time range cannot lie before its start", "end");
            m_start = start;
            m_end = end;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the first instant of the range.
        /// </summary>
        public DateTimeOffset Start
        {
            get { return m_start; }
        }

        /// <summary>
        /// Gets the last instant of the range.
        /// </summary>
        public DateTimeOffset End
        {
            get { return m_end; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tells whether the instant lies in the range, both ends included. A DateTime of
        /// unspecified kind is taken as local time.
        /// </summary>
        public bool Contains(DateTime date)
        {
            DateTimeOffset instant = date;
            return instant >= m_start && instant <= m_end;
        }

        #endregion
    }
}
