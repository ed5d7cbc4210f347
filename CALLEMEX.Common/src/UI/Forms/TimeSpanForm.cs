using System;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Forms
{
    /// <summary>
    /// Asks the user for a time span. A span of zero is refused unless <see cref="AllowZero"/> is
    /// set.
    /// </summary>
    public partial class TimeSpanForm : Form
    {
        #region Constructor

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public TimeSpanForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text shown above the span.
        /// </summary>
        public string Prompt
        {
            get { return lblPrompt.Text; }
            set { lblPrompt.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether a span of zero may be entered. Set it before <see cref="Value"/>.
        /// </summary>
        public bool AllowZero
        {
            get { return tscValue.AllowZero; }
            set { tscValue.AllowZero = value; }
        }

        /// <summary>
        /// Gets or sets the span, as the user entered it once the dialog returns OK.
        /// </summary>
        public TimeSpan Value
        {
            get { return tscValue.Value; }
            set { tscValue.Value = value; }
        }

        #endregion
    }
}
