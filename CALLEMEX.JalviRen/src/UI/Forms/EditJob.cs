/*
 * Modal dialog that copies a Job's name, address and contact fields into text boxes. On Save it
 * writes them back into that Job, or into a new one, and closes with OK. Cancel closes through the
 * form's CancelButton and leaves the Job unchanged. After ShowDialog, callers read the result from
 * the Job property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Forms
{
	public class EditJob : Form
	{
		public EditJob(Job job)
			: this()
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}

			this.job = job;

			this.tName.Text = job.Name;
			this.tAddress.Text = job.Address;
			this.tContactPerson.Text = job.ContactPerson;
			this.tContactPhone.Text = job.ContactPhone;
		}

		/// <summary>
		/// Leaves job null, so a later Save creates a new Job instead of editing one.
		/// </summary>
		protected EditJob()
		{
			InitializeComponent();
		}

		protected Job job;

		private IContainer components;
		protected TextBox tName;
		protected Button bCancel;
		protected Button bSave;
		protected TextBox tAddress;
		protected TextBox tContactPerson;
		protected TextBox tContactPhone;
		protected GroupBox grpDetails;

		public Job Job
		{
			get
			{
				return job;
			}
		}

		private void bSave_Click(object sender, EventArgs e)
		{
			// Only a completely empty name is rejected; the dialog stays open so the user can
			// correct it.
			if (string.IsNullOrEmpty(tName.Text))
			{
				MessageBox.Show("Name field cannot be blank", "JalviRen");
				return;
			}

			if (job == null)
			{
				job = new Job();
			}
			job.Name = tName.Text;
			job.ContactPerson = tContactPerson.Text;
			job.ContactPhone = tContactPhone.Text;
			job.Address = tAddress.Text;

			// bSave has DialogResult None, so ShowDialog returns OK only after validation passes
			// here.
			DialogResult = DialogResult.OK;
			Close();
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.TableLayoutPanel tableJob;
			System.Windows.Forms.Label lContactPerson;
			System.Windows.Forms.Label lContactPhone;
			System.Windows.Forms.Label lAddress;
			System.Windows.Forms.Label lName;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditJob));
			this.tAddress = new System.Windows.Forms.TextBox();
			this.tContactPerson = new System.Windows.Forms.TextBox();
			this.tContactPhone = new System.Windows.Forms.TextBox();
			this.grpDetails = new System.Windows.Forms.GroupBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.bSave = new System.Windows.Forms.Button();
			this.tName = new System.Windows.Forms.TextBox();
			tableJob = new System.Windows.Forms.TableLayoutPanel();
			lContactPerson = new System.Windows.Forms.Label();
			lContactPhone = new System.Windows.Forms.Label();
			lAddress = new System.Windows.Forms.Label();
			lName = new System.Windows.Forms.Label();
			tableJob.SuspendLayout();
			this.grpDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableJob
			// 
			tableJob.ColumnCount = 2;
			tableJob.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.49003F));
			tableJob.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 71.50997F));
			tableJob.Controls.Add(this.tAddress, 1, 0);
			tableJob.Controls.Add(lContactPerson, 0, 1);
			tableJob.Controls.Add(lContactPhone, 0, 2);
			tableJob.Controls.Add(this.tContactPerson, 1, 1);
			tableJob.Controls.Add(this.tContactPhone, 1, 2);
			tableJob.Controls.Add(lAddress, 0, 0);
			tableJob.Location = new System.Drawing.Point(13, 19);
			tableJob.Name = "tableJob";
			tableJob.RowCount = 3;
			tableJob.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
			tableJob.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			tableJob.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			tableJob.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			tableJob.Size = new System.Drawing.Size(351, 129);
			tableJob.TabIndex = 0;
			// 
			// tAddress
			// 
			this.tAddress.AcceptsReturn = true;
			this.tAddress.Location = new System.Drawing.Point(103, 3);
			this.tAddress.Multiline = true;
			this.tAddress.Name = "tAddress";
			this.tAddress.Size = new System.Drawing.Size(245, 64);
			this.tAddress.TabIndex = 1;
			// 
			// lContactPerson
			// 
			lContactPerson.AutoSize = true;
			lContactPerson.Location = new System.Drawing.Point(3, 70);
			lContactPerson.Name = "lContactPerson";
			lContactPerson.Size = new System.Drawing.Size(83, 13);
			lContactPerson.TabIndex = 2;
			lContactPerson.Text = "Contact Person:";
			// 
			// lContactPhone
			// 
			lContactPhone.AutoSize = true;
			lContactPhone.Location = new System.Drawing.Point(3, 98);
			lContactPhone.Name = "lContactPhone";
			lContactPhone.Size = new System.Drawing.Size(81, 13);
			lContactPhone.TabIndex = 4;
			lContactPhone.Text = "Phone Number:";
			// 
			// tContactPerson
			// 
			this.tContactPerson.Location = new System.Drawing.Point(103, 73);
			this.tContactPerson.Name = "tContactPerson";
			this.tContactPerson.Size = new System.Drawing.Size(245, 20);
			this.tContactPerson.TabIndex = 3;
			// 
			// tContactPhone
			// 
			this.tContactPhone.Location = new System.Drawing.Point(103, 101);
			this.tContactPhone.Name = "tContactPhone";
			this.tContactPhone.Size = new System.Drawing.Size(245, 20);
			this.tContactPhone.TabIndex = 5;
			// 
			// lAddress
			// 
			lAddress.AutoSize = true;
			lAddress.Location = new System.Drawing.Point(3, 0);
			lAddress.Name = "lAddress";
			lAddress.Size = new System.Drawing.Size(48, 13);
			lAddress.TabIndex = 0;
			lAddress.Text = "Address:";
			// 
			// grpDetails
			// 
			this.grpDetails.Controls.Add(tableJob);
			this.grpDetails.Location = new System.Drawing.Point(13, 46);
			this.grpDetails.Name = "grpDetails";
			this.grpDetails.Size = new System.Drawing.Size(376, 156);
			this.grpDetails.TabIndex = 2;
			this.grpDetails.TabStop = false;
			this.grpDetails.Text = "Details:";
			// 
			// lName
			// 
			lName.AutoSize = true;
			lName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lName.Location = new System.Drawing.Point(10, 19);
			lName.Name = "lName";
			lName.Size = new System.Drawing.Size(43, 13);
			lName.TabIndex = 0;
			lName.Text = "Name:";
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(300, 208);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(89, 31);
			this.bCancel.TabIndex = 4;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bSave
			// 
			this.bSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bSave.DialogResult = System.Windows.Forms.DialogResult.None;
			this.bSave.Location = new System.Drawing.Point(205, 208);
			this.bSave.Name = "bSave";
			this.bSave.Size = new System.Drawing.Size(89, 31);
			this.bSave.TabIndex = 3;
			this.bSave.Text = "Save";
			this.bSave.UseVisualStyleBackColor = true;
			this.bSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// tName
			// 
			this.tName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tName.Location = new System.Drawing.Point(59, 16);
			this.tName.Name = "tName";
			this.tName.Size = new System.Drawing.Size(331, 20);
			this.tName.TabIndex = 1;
			// 
			// EditJob
			// 
			this.AcceptButton = this.bSave;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(402, 251);
			this.Controls.Add(this.grpDetails);
			this.Controls.Add(lName);
			this.Controls.Add(this.bSave);
			this.Controls.Add(this.tName);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditJob";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Job";
			tableJob.ResumeLayout(false);
			tableJob.PerformLayout();
			this.grpDetails.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
