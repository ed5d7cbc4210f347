/*
 * Dialog around the paste-options panel. The Paste button closes it with OK, and the caller then
 * reads the panel's flags through ImportOptions.
 */
using System.Windows.Forms;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class PasteJobForm : Form
    {
        public PasteJobForm()
        {
            InitializeComponent();
        }

        internal JobImportOptions ImportOptions
        {
            get { return pasteJobOptionsPanel1.ImportOptions; }
        }
    }
}
