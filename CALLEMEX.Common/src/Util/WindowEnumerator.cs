using System;
using System.Collections;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// A top-level window: its handle, its title and the program file of the process that owns it.
    /// </summary>
    public class Window
    {
        #region Fields

        private readonly IntPtr m_hWnd;
        private readonly string m_title;
        private readonly string m_process;

        #endregion

        #region Constructor

        /// <summary>
        /// Reads the title and the owning process of the window.
        /// </summary>
        internal Window(IntPtr hWnd)
        {
            int processId;
            m_hWnd = hWnd;
            m_title = NativeMethods.GetWindowText(hWnd);
            NativeMethods.GetWindowThreadProcessId(hWnd, out processId);
            using (System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById(processId))
            {
                m_process = process.MainModule.FileName;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the window's handle.
        /// </summary>
        public IntPtr hWnd
        {
            get { return m_hWnd; }
        }

        /// <summary>
        /// Gets the window's title.
        /// </summary>
        public string Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// Gets the full path of the program file of the process that owns the window.
        /// </summary>
        public string Process
        {
            get { return m_process; }
        }

        #endregion
    }

    /// <summary>
    /// Walks over the top-level windows that were open when it was created; each item is a
    /// <see cref="Window"/>.
    /// </summary>
    public class WindowEnumerator : IEnumerator
    {
        #region Fields

        private readonly IntPtr[] m_handles;
        private int m_index = -1;
        private Window m_current;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the list of the top-level windows.
        /// </summary>
        public WindowEnumerator()
        {
            m_handles = NativeMethods.EnumWindows();
        }

        #endregion

        #region IEnumerator

        /// <summary>
        /// Gets the current <see cref="Window"/>.
        /// </summary>
        public object Current
        {
            get { return m_current; }
        }

        /// <summary>
        /// Moves to the next window; false after the last one.
        /// </summary>
        public bool MoveNext()
        {
            if (++m_index >= m_handles.Length)
            {
                m_current = null;
                return false;
            }
            m_current = new Window(m_handles[m_index]);
            return true;
        }

        /// <summary>
        /// Starts again before the first window.
        /// </summary>
        public void Reset()
        {
            m_index = -1;
            m_current = null;
        }

        #endregion
    }
}
