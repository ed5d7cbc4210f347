using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Represents a <see cref="Form"/> that configures a <see cref="PagerAction"/>.
    /// </summary>
    public partial class PagerConfigForm
        : Form
    {
        #region [ Constructors ]

        /// <summary>
        /// Initializes a new instance of the <see cref="PagerConfigForm"/> class.
        /// </summary>
        public PagerConfigForm()
        {
            InitializeComponent();
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the URI that points to the SNPP server to be used.
        /// </summary>
        public Uri SnppServer
        {
            get
            {
                // Throws UriFormatException when the host and port do not form a valid URI.
                // Validate before reading it.
                return new Uri(string.Format("snpp://{0}:{1}", txtSnppHost.Text, txtSnppPort.Text));
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                txtSnppHost.Text = value.Host;
                txtSnppPort.Text = value.Port.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the list of pager numbers to which the message will be sent.
        /// </summary>
        public List<string> PagerNumbers
        {
            get
            {
                // Returns a new list on each call. Changes to it do not reach the list box.
                return lbPagerNumbers.Items.Cast<string>().ToList();
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                lbPagerNumbers.Items.Clear();
                // Replaces the items with a copy of the given numbers.
                lbPagerNumbers.Items.AddRange(value.ToArray());
            }
        }

        /// <summary>
        /// Gets or sets the subject line of the message.
        /// </summary>
        public string Subject
        {
            get
            {
                return meSubject.Text;
            }
            set
            {
                meSubject.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the message.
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

        private void btnAddPagerNumber_Click(object sender, EventArgs e)
        {
            // MaskFull requires all ten digits, including the optional ones. The text keeps the
            // mask literals, so they are stripped: "(123) 456-7890" is stored as "1234567890".
            if (mtbPagerNumber.MaskFull)
            {
                lbPagerNumbers.Items.Add(mtbPagerNumber.Text.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", ""));
                mtbPagerNumber.Clear();
            }
            else
            {
                MessageBox.Show("Please complete the pager number");
            }
        }

        private void btnRemovePagerNumber_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected.
            if (lbPagerNumbers.SelectedIndex >= 0)
                lbPagerNumbers.Items.RemoveAt(lbPagerNumbers.SelectedIndex);
        }

        private void mtbPagerNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnAddPagerNumber_Click(btnAddPagerNumber, EventArgs.Empty);
                btnAddPagerNumber.Focus();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (ValidateFields())
            {
                // Set before Close so the FormClosed handler sees OK.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        // Validates the fields of the form and reports any problems to the user.
        private bool ValidateFields()
        {
            bool valid = true;
            Uri snppServer;

            // Builds the same string as the SnppServer getter, so passing this check means the
            // getter will not throw after OK.
            if (!Uri.TryCreate(string.Format("snpp://{0}:{1}", txtSnppHost.Text, txtSnppPort.Text), UriKind.Absolute, out snppServer))
            {
                valid = false;
                MessageBox.Show("Invalid SNPP server settings");
            }
            else if (PagerNumbers.Count == 0)
            {
                valid = false;
                MessageBox.Show("No pager numbers entered");
            }
            else
            {
                // A missing subject or message is only a warning. Answering No keeps the dialog
                // open, and the message prompt is skipped once the subject prompt is declined.
                if (string.IsNullOrEmpty(Subject))
                {
                    valid = MessageBox.Show("No subject entered. Are you sure this is desired?", "Pager warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
                }

                if (valid && string.IsNullOrEmpty(Message))
                {
                    valid = MessageBox.Show("No message entered. Are you sure this is desired?", "Pager warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
                }
            }

            return valid;
        }

        #endregion
    }
}
