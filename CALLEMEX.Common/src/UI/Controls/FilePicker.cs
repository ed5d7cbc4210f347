using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// How a <see cref="FilePicker"/> browses for its file.
    /// </summary>
    public enum FilePickerMode
    {
        /// <summary>Picks a file that exists, to be opened.</summary>
        Open
    }

    /// <summary>
    /// A path box with a button that browses for the file.
    /// </summary>
    public partial class FilePicker : UserControl
    {
        #region Fields

        private string m_fileFilter = "";
        private FilePickerMode m_mode = FilePickerMode.Open;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the picker with an empty path.
        /// </summary>
        public FilePicker()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the path of the file.
        /// </summary>
        public string Value
        {
            get { return txtPath.Text; }
            set { txtPath.Text = value; }
        }

        /// <summary>
        /// Gets or sets the file types offered when browsing, in the file dialog's filter form.
        /// </summary>
        [DefaultValue("")]
        public string FileFilter
        {
            get { return m_fileFilter; }
            set { m_fileFilter = value; }
        }

        /// <summary>
        /// Gets or sets how the picker browses.
        /// </summary>
        [DefaultValue(FilePickerMode.Open)]
        public FilePickerMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        #endregion

        #region Event handlers

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = m_fileFilter;
                dialog.CheckFileExists = true;
                if (File.Exists(Value))
                    dialog.FileName = Value;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Value = dialog.FileName;
            }
        }

        #endregion
    }
}
