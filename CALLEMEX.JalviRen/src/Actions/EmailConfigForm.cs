/*
 * A dialog for editing an EmailAction's subject, message template and recipient list. The
 * constructor copies the action's current values into the controls. The Subject, Message and
 * DestEmails properties expose the edited values, which EmailAction reads in its FormClosed
 * handler. Add accepts only text matching EmailAction.regEmail, and Enter in the address box does
 * the same. Save closes with DialogResult OK only when at least one recipient is listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Actions
{
    public class EmailConfigForm : Form
    {
        private EmailAction action;

        private IContainer components;
        private Label lblEmail;
        private TextBox txtEmail;
        private Button btnAdd;
        private ListBox lbEmails;
        private Button btnRemove;
        private Label lblCustomMsg;
        private Button btnCancel;
        private Button btnSave;
        private MacroEditor meMessage;
        private MacroEditor meSubject;
        private Label lblSubject;

        public EmailConfigForm(EmailAction action)
        {
            InitializeComponent();

            this.action = action;
            this.meSubject.Text = action.Subject;
            this.meMessage.Text = action.Message;

            foreach (string destEmail in action.DestEmails)
            {
                this.lbEmails.Items.Add(destEmail);
            }
        }

        public string Subject
        {
            get { return this.meSubject.Text; }
            set { this.meSubject.Text = value; }
        }

        public string Message
        {
            get { return this.meMessage.Text; }
            set { this.meMessage.Text = value; }
        }

        /// <summary>
        /// The getter returns a new list on each call; the setter replaces every listed item.
        /// </summary>
        public List<string> DestEmails
        {
            get
            {
                List<string> emails = new List<string>();
                foreach (string email in this.lbEmails.Items)
                {
                    emails.Add(email);
                }
                return emails;
            }
            set
            {
                this.lbEmails.Items.Clear();
                foreach (string email in value)
                {
                    this.lbEmails.Items.Add(email);
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // An address that is already listed is added again.
            if (EmailAction.regEmail.IsMatch(this.txtEmail.Text))
            {
                this.lbEmails.Items.Add(this.txtEmail.Text);
                this.txtEmail.Text = String.Empty;
                this.txtEmail.Focus();
            }
            else
            {
                MessageBox.Show("Invalid email address");
            }
        }

        private void lbEmails_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selCount = this.lbEmails.SelectedIndices.Count;

            this.btnRemove.Enabled = selCount > 0;
        }

        /// <summary>
        /// Indices are sorted and removed from the highest down, so earlier removals do not shift
        /// the ones still to go. With {1, 3} selected, index 3 is removed first; removing 1 first
        /// would move 3 to 2.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            int[] selectedIndices = new int[lbEmails.SelectedIndices.Count];

            this.lbEmails.SelectedIndices.CopyTo(selectedIndices, 0);

            Array.Sort(selectedIndices);

            for (int i = selectedIndices.Length - 1; i >= 0; --i)
            {
                this.lbEmails.Items.RemoveAt(selectedIndices[i]);
            }
        }

        /// <summary>
        /// On a failed check the form stays open. Cancel and Esc close it with DialogResult.Cancel,
        /// set in the designer code.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs eventArgs)
        {
            if (ValidateFields())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Checks only that the recipient list is not empty; the subject and message may be blank.
        /// </summary>
        private bool ValidateFields()
        {
            bool success = true;

            if (this.lbEmails.Items.Count == 0)
            {
                success = false;
                MessageBox.Show("No email addresses specified");
            }

            return success;
        }

        /// <summary>
        /// Enter in the address box runs the same check-and-add path as the Add button.
        /// </summary>
        private void txtEmail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnAdd_Click(this.txtEmail, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MultiExtended selection on lbEmails allows the multi-item removal above, and only the
        /// message editor shows the macro list.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EmailConfigForm));
            this.lblEmail = new Label();
            this.txtEmail = new TextBox();
            this.btnAdd = new Button();
            this.lbEmails = new ListBox();
            this.btnRemove = new Button();
            this.lblCustomMsg = new Label();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.lblSubject = new Label();
            this.meSubject = new MacroEditor();
            this.meMessage = new MacroEditor();
            this.SuspendLayout();
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(12, 18);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(47, 13);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "Email to:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new Point(65, 15);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(171, 20);
            this.txtEmail.TabIndex = 1;
            this.txtEmail.KeyDown += new KeyEventHandler(this.txtEmail_KeyDown);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(244, 13);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(90, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add >>>";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // lbEmails
            // 
            this.lbEmails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbEmails.FormattingEnabled = true;
            this.lbEmails.Location = new Point(342, 12);
            this.lbEmails.Name = "lbEmails";
            this.lbEmails.SelectionMode = SelectionMode.MultiExtended;
            this.lbEmails.Size = new Size(179, 108);
            this.lbEmails.TabIndex = 4;
            this.lbEmails.SelectedIndexChanged += new EventHandler(this.lbEmails_SelectedIndexChanged);
            // 
            // btnRemove
            // 
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new Point(244, 41);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(90, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "<<< Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // lblCustomMsg
            // 
            this.lblCustomMsg.AutoSize = true;
            this.lblCustomMsg.Location = new Point(6, 155);
            this.lblCustomMsg.Name = "lblCustomMsg";
            this.lblCustomMsg.Size = new Size(53, 13);
            this.lblCustomMsg.TabIndex = 7;
            this.lblCustomMsg.Text = "Message:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(446, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 29);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Location = new Point(365, 295);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 29);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new Point(6, 130);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new Size(46, 13);
            this.lblSubject.TabIndex = 5;
            this.lblSubject.Text = "Subject:";
            // 
            // meSubject
            // 
            this.meSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.meSubject.Location = new Point(65, 126);
            this.meSubject.Multiline = false;
            this.meSubject.Name = "meSubject";
            this.meSubject.ShowMacros = false;
            this.meSubject.Size = new Size(456, 20);
            this.meSubject.TabIndex = 6;
            // 
            // meMessage
            // 
            this.meMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.meMessage.Location = new Point(65, 155);
            this.meMessage.Multiline = true;
            this.meMessage.Name = "meMessage";
            this.meMessage.ShowMacros = true;
            this.meMessage.Size = new Size(456, 134);
            this.meMessage.TabIndex = 8;
            // 
            // EmailConfigForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(533, 337);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.meSubject);
            this.Controls.Add(this.meMessage);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblCustomMsg);
            this.Controls.Add(this.lbEmails);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblEmail);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new Size(541, 371);
            this.Name = "EmailConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configure Email Action";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
