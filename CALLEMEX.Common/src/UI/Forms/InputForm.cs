using System;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Forms
{
    /// <summary>
    /// Asks the user for one line of text; the caller checks what was typed.
    /// </summary>
    public partial class InputForm : Form
    {
        #region Constructor

        /// <summary>
        /// Creates the dialog with its prompt and the text to start from.
        /// </summary>
        public InputForm(string prompt, string value)
        {
            InitializeComponent();
            lblPrompt.Text = prompt;
            txtValue.Text = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text as the user left it.
        /// </summary>
        public string Value
        {
            get { return txtValue.Text; }
        }

        #endregion
    }
}
