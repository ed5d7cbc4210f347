using System;
using System.Windows.Forms;

namespace CSVLogMonitor
{
  /// <summary>
  /// Represents a <see cref="Form"/> that configures a <see cref="CSVLogMonitor"/>: whether it logs,
  /// and the CSV file it appends to.
  /// </summary>
  public partial class CSVLogMonitorConfigForm : Form
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CSVLogMonitorConfigForm"/> class.
    /// </summary>
    public CSVLogMonitorConfigForm()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether readings are written to the log file.
    /// </summary>
    public bool LogEnabled
    {
      get { return chkEnabled.Checked; }
      set { chkEnabled.Checked = value; }
    }

    /// <summary>
    /// Gets or sets the path of the CSV log file.
    /// </summary>
    public string LogPath
    {
      get { return txtLogPath.Text; }
      set { txtLogPath.Text = value; }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Lets the user pick the log file; an existing file is appended to, so it is not an overwrite.
    /// </summary>
    private void btnBrowse_Click(object sender, EventArgs e)
    {
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";
        dlg.OverwritePrompt = false;
        dlg.FileName = txtLogPath.Text;
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          txtLogPath.Text = dlg.FileName;
        }
      }
    }

    #endregion
  }
}
