using System;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Represents a <see cref="Form"/> that configures a <see cref="PopupAction"/>.
    /// </summary>
    public partial class PopupConfigForm
        : Form
    {
        #region [ Constructors ]

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupConfigForm"/> class.
        /// </summary>
        public PopupConfigForm()
        {
            InitializeComponent();
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the message template shown in the pop-up.
        /// </summary>
        public string Message
        {
            get
            {
                return meMessage.Text;
            }
            set
            {
                meMessage.Text = value;
            }
        }

        #endregion

        #region [ Methods ]

        #region [ Event Handlers ]

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty message is only a warning; answering No keeps the dialog open.
            if (string.IsNullOrEmpty(Message) &&
                MessageBox.Show("No message entered. Are you sure this is desired?", "Popup warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            // Set before Close so the FormClosed handler sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #endregion
    }
}
