using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// The states that <see cref="Win32.SetThreadExecutionState"/> can ask for.
    /// </summary>
    [Flags]
    public enum ExecutionState : uint
    {
        /// <summary>Keeps the system from sleeping.</summary>
        SystemRequired = 0x00000001,
        /// <summary>The state stays in force until it is set again.</summary>
        Continuous = 0x80000000
    }

    /// <summary>
    /// Wrappers around the Windows calls for window messages, power, shutdown and disk space.
    /// </summary>
    public static class Win32
    {
        #region Nested types

        /// <summary>
        /// The window messages that the program handles.
        /// </summary>
        public enum WindowsMessages
        {
            /// <summary>Windows asks whether the session may end.</summary>
            WM_QUERYENDSESSION = 0x0011,
            /// <summary>WM_APP + 1: another instance asks this one to show its window.</summary>
            WM_SHOWME = 0x8001
        }

        /// <summary>
        /// How <see cref="ShowWindow"/> shows a window.
        /// </summary>
        public enum WindowShowStyle
        {
            /// <summary>Shows and activates the window in its normal size and place.</summary>
            Normal = 1
        }

        #endregion

        #region Constants

        private const int BCM_SETSHIELD = 0x160C;
        private const uint EWX_SHUTDOWN = 0x00000001;
        private const uint EWX_FORCE = 0x00000004;

        #endregion

        #region Power and shutdown

        /// <summary>
        /// Tells Windows whether the program needs the system to stay awake.
        /// </summary>
        public static void SetThreadExecutionState(ExecutionState state)
        {
            NativeMethods.SetThreadExecutionState((uint)state);
        }

        /// <summary>
        /// Shuts the computer down; with force, programs that do not answer are closed.
        /// </summary>
        public static void Shutdown(bool force)
        {
            NativeMethods.ExitWindowsEx(EWX_SHUTDOWN | (force ? EWX_FORCE : 0), 0);
        }

        #endregion

        #region Windows

        /// <summary>
        /// Brings the window to the front and activates it.
        /// </summary>
        public static void SetForegroundWindow(IntPtr hWnd)
        {
            NativeMethods.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Sends an application-defined message to a window, which may belong to another process.
        /// </summary>
        public static void SendAppMsg(IntPtr hWnd, int msg)
        {
            NativeMethods.SendMessage(hWnd, msg, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Shows the window in the given style.
        /// </summary>
        public static void ShowWindow(IntPtr hWnd, WindowShowStyle style)
        {
            NativeMethods.ShowWindow(hWnd, (int)style);
        }

        /// <summary>
        /// Repaints the window at once.
        /// </summary>
        public static void UpdateWindow(IntPtr hWnd)
        {
            NativeMethods.UpdateWindow(hWnd);
        }

        /// <summary>
        /// Shows the shield that marks a button whose action needs administrator rights.
        /// </summary>
        public static void MakeElevatedButton(Button button)
        {
            button.FlatStyle = FlatStyle.System;
            NativeMethods.SendMessage(button.Handle, BCM_SETSHIELD, IntPtr.Zero, new IntPtr(1));
        }

        #endregion

        #region Disk space

        /// <summary>
        /// Gets the space of the disk that holds the directory: what this user may use, the size
        /// and what is free. The disk is the mounted drive whose root is the longest start of
        /// the path.
        /// </summary>
        /// <exception cref="IOException">No drive holds the path.</exception>
        public static void GetDiskFreeSpaceEx(string directory, out ulong available, out ulong total, out ulong free)
        {
            string path = Path.GetFullPath(directory);
            DriveInfo drive = DriveInfo.GetDrives()
                .Where(d => path.StartsWith(d.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .FirstOrDefault();
            if (drive == null)
                throw new IOException("No drive holds " + directory);

            available = (ulong)drive.AvailableFreeSpace;
            total = (ulong)drive.TotalSize;
            free = (ulong)drive.TotalFreeSpace;
        }

        #endregion
    }
}
