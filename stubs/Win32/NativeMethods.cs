// Stand-in for Windows itself: the user32/kernel32 calls (SetThreadExecutionState, ExitWindowsEx,
// SendMessage, SetForegroundWindow, ShowWindow, UpdateWindow, EnumWindows, GetWindowText,
// GetWindowThreadProcessId) that CALLEMEX.Common.Util.Win32 and WindowEnumerator wrap. Windows is
// the host of these calls and is not rebuilt; under Mono this plain stand-in lets the program's
// code run: it acts on this process's own forms through Windows Forms, keeps the execution state
// that it is given, delivers no message to another process and only records a shutdown request.
// It is compiled into CALLEMEX.Common.dll (see CALLEMEX.Common/CALLEMEX.Common.csproj).
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// Stand-in for the user32/kernel32 functions that the Win32 wrappers call.
    /// </summary>
    internal static class NativeMethods
    {
        private const int SW_SHOWNORMAL = 1;

        private static uint s_executionState = 0x80000000;

        /// <summary>kernel32 SetThreadExecutionState: keeps the state and returns the previous one.</summary>
        internal static uint SetThreadExecutionState(uint esFlags)
        {
            uint previous = s_executionState;
            s_executionState = esFlags;
            return previous;
        }

        /// <summary>user32 ExitWindowsEx: records the request; the machine is not shut down.</summary>
        internal static bool ExitWindowsEx(uint uFlags, uint dwReason)
        {
            Trace.TraceInformation("Win32 stand-in: shutdown requested (flags 0x{0:X}), not carried out", uFlags);
            return true;
        }

        /// <summary>user32 SendMessage: no window here receives a message from outside Windows Forms.</summary>
        internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return IntPtr.Zero;
        }

        /// <summary>user32 SetForegroundWindow, for a form of this process.</summary>
        internal static bool SetForegroundWindow(IntPtr hWnd)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            form.Activate();
            return true;
        }

        /// <summary>user32 ShowWindow, for a form of this process.</summary>
        internal static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            bool wasVisible = form.Visible;
            form.Visible = true;
            if (nCmdShow == SW_SHOWNORMAL)
                form.WindowState = FormWindowState.Normal;
            return wasVisible;
        }

        /// <summary>user32 UpdateWindow, for a control of this process.</summary>
        internal static bool UpdateWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            control.Update();
            return true;
        }

        /// <summary>user32 EnumWindows: the top-level forms of this process.</summary>
        internal static IntPtr[] EnumWindows()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated).Select(f => f.Handle).ToArray();
        }

        /// <summary>user32 GetWindowText, for a control of this process.</summary>
        internal static string GetWindowText(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            return (control == null) ? "" : control.Text;
        }

        /// <summary>user32 GetWindowThreadProcessId: this process owns every window that the stand-in knows.</summary>
        internal static int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId)
        {
            using (Process process = Process.GetCurrentProcess())
            {
                lpdwProcessId = process.Id;
            }
            return 0;
        }
    }
}
