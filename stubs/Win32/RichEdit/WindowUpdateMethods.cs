// Stand-in for the user32 calls that MacroEditor makes on its rich text box: LockWindowUpdate and
// SendMessage with the rich edit scroll messages EM_GETSCROLLPOS and EM_SETSCROLLPOS. Windows is
// the host of these calls and is not rebuilt; under Mono this plain stand-in acts on the controls
// of this process through Windows Forms: it keeps the one locked window and repaints it when it is
// unlocked, and reads or sets a rich text box's scroll position from its text's position.
// It is compiled into CALLEMEX.JalviRen.Actions.dll (see CALLEMEX.JalviRen.Actions).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Stand-in for the user32 functions that MacroEditor calls.
    /// </summary>
    internal static class WindowUpdateMethods
    {
        private const int EM_GETSCROLLPOS = 0x04DD;
        private const int EM_SETSCROLLPOS = 0x04DE;

        private static IntPtr s_locked = IntPtr.Zero;

        /// <summary>user32 LockWindowUpdate: one window at a time; IntPtr.Zero unlocks and repaints it.</summary>
        internal static bool LockWindowUpdate(IntPtr hWndLock)
        {
            if (hWndLock == IntPtr.Zero)
            {
                Control locked = Control.FromHandle(s_locked);
                s_locked = IntPtr.Zero;
                if (locked != null)
                    locked.Invalidate();
                return locked != null;
            }
            if (s_locked != IntPtr.Zero || Control.FromHandle(hWndLock) == null)
                return false;
            s_locked = hWndLock;
            return true;
        }

        /// <summary>user32 SendMessage with EM_GETSCROLLPOS or EM_SETSCROLLPOS, for a rich text box of this process.</summary>
        internal static int SendMessage(IntPtr hwndLock, int wMsg, int wParam, ref Point pt)
        {
            RichTextBox box = Control.FromHandle(hwndLock) as RichTextBox;
            if (box == null)
                return 0;
            // The text's first character sits at minus the scroll position.
            Point first = box.GetPositionFromCharIndex(0);
            if (wMsg == EM_GETSCROLLPOS)
            {
                pt = new Point(-first.X, -first.Y);
                return 1;
            }
            if (wMsg == EM_SETSCROLLPOS && (pt.X != -first.X || pt.Y != -first.Y))
            {
                box.Select(box.GetCharIndexFromPosition(new Point(pt.X + first.X, pt.Y + first.Y)), 0);
                box.ScrollToCaret();
                return 1;
            }
            return 0;
        }
    }
}
