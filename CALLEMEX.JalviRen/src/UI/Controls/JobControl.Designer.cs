using System.Drawing;

namespace CALLEMEX.JalviRen.UI.Controls {
    partial class JobControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobControl));
            System.Windows.Forms.ColumnHeader colJobName;
            System.Windows.Forms.ColumnHeader colJobID;
            System.Windows.Forms.GroupBox grpJob;
            System.Windows.Forms.ToolStripMenuItem tsmiNewJob;
            System.Windows.Forms.ToolStripSeparator tsmiSeparator;
            System.Windows.Forms.ToolStripSeparator tsmiSeparator2;
            this.chkShowArchived = new System.Windows.Forms.CheckBox();
            this.btnActivate = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.lvwJobs = new System.Windows.Forms.ListView();
            this.colJobCreated = new System.Windows.Forms.ColumnHeader();
            this.ctxtJob = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiEditJob = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteJob = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiActivateJob = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyJob = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPasteJob = new System.Windows.Forms.ToolStripMenuItem();
            this.bgworkerDelete = new System.ComponentModel.BackgroundWorker();
            colJobName = new System.Windows.Forms.ColumnHeader();
            colJobID = new System.Windows.Forms.ColumnHeader();
            grpJob = new System.Windows.Forms.GroupBox();
            tsmiNewJob = new System.Windows.Forms.ToolStripMenuItem();
            tsmiSeparator = new System.Windows.Forms.ToolStripSeparator();
            tsmiSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            grpJob.SuspendLayout();
            this.ctxtJob.SuspendLayout();
            this.SuspendLayout();
            // 
            // colJobName
            // 
            colJobName.Text = "Name";
            colJobName.Width = 175;
            // 
            // colJobID
            // 
            colJobID.Text = "ID";
            colJobID.Width = 37;
            // 
            // grpJob
            // 
            grpJob.Controls.Add(this.chkShowArchived);
            grpJob.Controls.Add(this.btnActivate);
            grpJob.Controls.Add(this.btnDelete);
            grpJob.Controls.Add(this.btnEdit);
            grpJob.Controls.Add(this.btnNew);
            grpJob.Controls.Add(this.lvwJobs);
            grpJob.Dock = System.Windows.Forms.DockStyle.Fill;
            grpJob.Location = new System.Drawing.Point(0, 0);
            grpJob.Name = "grpJob";
            grpJob.Size = new System.Drawing.Size(410, 295);
            grpJob.TabIndex = 0;
            grpJob.TabStop = false;
            grpJob.Text = "Jobs:";
            // 
            // chkShowArchived
            // 
            this.chkShowArchived.AutoSize = true;
            this.chkShowArchived.Location = new System.Drawing.Point(14, 27);
            this.chkShowArchived.Name = "chkShowArchived";
            this.chkShowArchived.Size = new System.Drawing.Size(119, 17);
            this.chkShowArchived.TabIndex = 0;
            this.chkShowArchived.Text = "Show archived jobs";
            this.chkShowArchived.UseVisualStyleBackColor = true;
            this.chkShowArchived.CheckedChanged += new System.EventHandler(this.chkShowArchived_CheckedChanged);
            // 
            // btnActivate
            // 
            this.btnActivate.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnActivate.Enabled = false;
            this.btnActivate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnActivate.ImageIndex = 3;
            this.btnActivate.ImageList = this.imageList;
            this.btnActivate.Location = new System.Drawing.Point(304, 253);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnActivate.Size = new System.Drawing.Size(86, 29);
            this.btnActivate.TabIndex = 5;
            this.btnActivate.Text = "Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "New.gif");
            this.imageList.Images.SetKeyName(1, "Edit.gif");
            this.imageList.Images.SetKeyName(2, "Delete.png");
            this.imageList.Images.SetKeyName(3, "Flag.png");
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnDelete.Enabled = false;
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.ImageIndex = 2;
            this.btnDelete.ImageList = this.imageList;
            this.btnDelete.Location = new System.Drawing.Point(208, 253);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnDelete.Size = new System.Drawing.Size(86, 29);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Delete...";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnEdit.Enabled = false;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.ImageIndex = 1;
            this.btnEdit.ImageList = this.imageList;
            this.btnEdit.Location = new System.Drawing.Point(112, 253);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnEdit.Size = new System.Drawing.Size(86, 29);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "Edit...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.tsmiEditJob_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNew.ImageIndex = 0;
            this.btnNew.ImageList = this.imageList;
            this.btnNew.Location = new System.Drawing.Point(14, 253);
            this.btnNew.Name = "btnNew";
            this.btnNew.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnNew.Size = new System.Drawing.Size(86, 29);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // lvwJobs
            // 
            this.lvwJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colJobName,
            colJobID,
            this.colJobCreated});
            this.lvwJobs.ContextMenuStrip = this.ctxtJob;
            this.lvwJobs.FullRowSelect = true;
            this.lvwJobs.HideSelection = false;
            this.lvwJobs.LabelEdit = true;
            this.lvwJobs.Location = new System.Drawing.Point(14, 50);
            this.lvwJobs.Name = "lvwJobs";
            this.lvwJobs.Size = new System.Drawing.Size(376, 197);
            this.lvwJobs.SmallImageList = this.imageList;
            this.lvwJobs.TabIndex = 1;
            this.lvwJobs.UseCompatibleStateImageBehavior = false;
            this.lvwJobs.View = System.Windows.Forms.View.Details;
            this.lvwJobs.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwJobs_AfterLabelEdit);
            this.lvwJobs.SelectedIndexChanged += new System.EventHandler(this.lvwJobs_SelectedIndexChanged);
            this.lvwJobs.DoubleClick += new System.EventHandler(this.lvwJobs_DoubleClick);
            this.lvwJobs.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwJobs_ColumnClick);
            this.lvwJobs.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwJobs_BeforeLabelEdit);
            // 
            // colJobCreated
            // 
            this.colJobCreated.Text = "Created";
            this.colJobCreated.Width = 153;
            // 
            // ctxtJob
            // 
            this.ctxtJob.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsmiNewJob,
            tsmiSeparator,
            this.tsmiEditJob,
            this.tsmiDeleteJob,
            this.tsmiActivateJob,
            tsmiSeparator2,
            this.tsmiCopyJob,
            this.tsmiPasteJob});
            this.ctxtJob.Name = "ctxtJob";
            this.ctxtJob.Size = new System.Drawing.Size(126, 148);
            // 
            // tsmiNewJob
            // 
            tsmiNewJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            tsmiNewJob.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            tsmiNewJob.Name = "tsmiNewJob";
            tsmiNewJob.Size = new System.Drawing.Size(125, 22);
            tsmiNewJob.Text = "&New...";
            tsmiNewJob.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // tsmiSeparator
            // 
            tsmiSeparator.Name = "tsmiSeparator";
            tsmiSeparator.Size = new System.Drawing.Size(122, 6);
            // 
            // tsmiEditJob
            // 
            this.tsmiEditJob.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tsmiEditJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsmiEditJob.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiEditJob.Name = "tsmiEditJob";
            this.tsmiEditJob.Size = new System.Drawing.Size(125, 22);
            this.tsmiEditJob.Text = "Edit...";
            this.tsmiEditJob.Click += new System.EventHandler(this.tsmiEditJob_Click);
            // 
            // tsmiDeleteJob
            // 
            this.tsmiDeleteJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDeleteJob.Name = "tsmiDeleteJob";
            this.tsmiDeleteJob.Size = new System.Drawing.Size(125, 22);
            this.tsmiDeleteJob.Text = "&Delete";
            this.tsmiDeleteJob.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tsmiActivateJob
            // 
            this.tsmiActivateJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.Flag;
            this.tsmiActivateJob.Name = "tsmiActivateJob";
            this.tsmiActivateJob.Size = new System.Drawing.Size(125, 22);
            this.tsmiActivateJob.Text = "&Activate";
            this.tsmiActivateJob.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // tsmiSeparator2
            // 
            tsmiSeparator2.Name = "tsmiSeparator2";
            tsmiSeparator2.Size = new System.Drawing.Size(122, 6);
            // 
            // tsmiCopyJob
            // 
            this.tsmiCopyJob.Enabled = false;
            this.tsmiCopyJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.Copy;
            this.tsmiCopyJob.Name = "tsmiCopyJob";
            this.tsmiCopyJob.Size = new System.Drawing.Size(125, 22);
            this.tsmiCopyJob.Text = "Copy";
            this.tsmiCopyJob.Click += new System.EventHandler(this.tsmiCopyJob_Click);
            // 
            // tsmiPasteJob
            // 
            this.tsmiPasteJob.Enabled = false;
            this.tsmiPasteJob.Image = global::CALLEMEX.JalviRen.Properties.Resources.Paste;
            this.tsmiPasteJob.Name = "tsmiPasteJob";
            this.tsmiPasteJob.Size = new System.Drawing.Size(125, 22);
            this.tsmiPasteJob.Text = "Paste...";
            this.tsmiPasteJob.Click += new System.EventHandler(this.tsmiPasteJob_Click);
            // 
            // bgworkerDelete
            // 
            this.bgworkerDelete.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworkerDelete_DoWork);
            // 
            // JobControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grpJob);
            this.Name = "JobControl";
            this.Size = new System.Drawing.Size(410, 295);
            this.Load += new System.EventHandler(this.JobControl_Load);
            this.Resize += new System.EventHandler(this.JobControl_Resize);
            grpJob.ResumeLayout(false);
            grpJob.PerformLayout();
            this.ctxtJob.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvwJobs;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.ContextMenuStrip ctxtJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiEditJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiActivateJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiPasteJob;
        private System.ComponentModel.BackgroundWorker bgworkerDelete;
        private System.Windows.Forms.ColumnHeader colJobCreated;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.CheckBox chkShowArchived;
    }
}
