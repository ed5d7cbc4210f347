using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// A <see cref="ListView"/> that paints through a double buffer, so rows that are updated
    /// often do not flicker.
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
