namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Window messages from winuser.h/richedit.h that MacroEditor sends to its rich text box.
    /// </summary>
    internal enum Winuser
    {
        /// <summary>
        /// WM_USER + 221: fills a POINT with the rich edit control's scroll position.
        /// </summary>
        EM_GETSCROLLPOS = 0x04DD,
        /// <summary>
        /// WM_USER + 222: scrolls the rich edit control to the position in a POINT.
        /// </summary>
        EM_SETSCROLLPOS = 0x04DE
    }
}
