namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class UpdatesPromptForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblUpdates;
            System.Windows.Forms.Label lblNewProducts;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatesPromptForm));
            this.lvUpdates = new System.Windows.Forms.ListView();
            this.colProduct = new System.Windows.Forms.ColumnHeader();
            this.colCurVersion = new System.Windows.Forms.ColumnHeader();
            this.colNewVersion = new System.Windows.Forms.ColumnHeader();
            this.ilDownload = new System.Windows.Forms.ImageList(this.components);
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblUpdaterNotFound = new System.Windows.Forms.Label();
            this.llContact = new System.Windows.Forms.LinkLabel();
            this.bgDownloadUpdates = new System.ComponentModel.BackgroundWorker();
            this.progressDownload = new System.Windows.Forms.ProgressBar();
            this.lvNewProducts = new System.Windows.Forms.ListView();
            this.colNewProductName = new System.Windows.Forms.ColumnHeader();
            this.colNewProductVersion = new System.Windows.Forms.ColumnHeader();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.lblTimeout = new System.Windows.Forms.Label();
            lblUpdates = new System.Windows.Forms.Label();
            lblNewProducts = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblUpdates
            // 
            lblUpdates.AutoSize = true;
            lblUpdates.Location = new System.Drawing.Point(12, 9);
            lblUpdates.Name = "lblUpdates";
            lblUpdates.Size = new System.Drawing.Size(177, 13);
            lblUpdates.TabIndex = 1;
            lblUpdates.Text = "The following updates are available:";
            // 
            // lblNewProducts
            // 
            lblNewProducts.AutoSize = true;
            lblNewProducts.Location = new System.Drawing.Point(12, 143);
            lblNewProducts.Name = "lblNewProducts";
            lblNewProducts.Size = new System.Drawing.Size(203, 13);
            lblNewProducts.TabIndex = 1;
            lblNewProducts.Text = "The following new products are available:";
            // 
            // lvUpdates
            // 
            this.lvUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvUpdates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colProduct,
            this.colCurVersion,
            this.colNewVersion});
            this.lvUpdates.Location = new System.Drawing.Point(12, 29);
            this.lvUpdates.Name = "lvUpdates";
            this.lvUpdates.Size = new System.Drawing.Size(403, 102);
            this.lvUpdates.SmallImageList = this.ilDownload;
            this.lvUpdates.TabIndex = 0;
            this.lvUpdates.UseCompatibleStateImageBehavior = false;
            this.lvUpdates.View = System.Windows.Forms.View.Details;
            // 
            // colProduct
            // 
            this.colProduct.Text = "Product";
            this.colProduct.Width = 176;
            // 
            // colCurVersion
            // 
            this.colCurVersion.Text = "Current Version";
            this.colCurVersion.Width = 100;
            // 
            // colNewVersion
            // 
            this.colNewVersion.Text = "New Version";
            this.colNewVersion.Width = 94;
            // 
            // ilDownload
            // 
            this.ilDownload.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDownload.ImageStream")));
            this.ilDownload.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDownload.Images.SetKeyName(0, "Download.png");
            this.ilDownload.Images.SetKeyName(1, "Check.gif");
            this.ilDownload.Images.SetKeyName(2, "Delete.png");
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(259, 298);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 31);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(340, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 31);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblUpdaterNotFound
            // 
            this.lblUpdaterNotFound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUpdaterNotFound.AutoSize = true;
            this.lblUpdaterNotFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdaterNotFound.Location = new System.Drawing.Point(12, 298);
            this.lblUpdaterNotFound.Name = "lblUpdaterNotFound";
            this.lblUpdaterNotFound.Size = new System.Drawing.Size(185, 13);
            this.lblUpdaterNotFound.TabIndex = 4;
            this.lblUpdaterNotFound.Text = "ERROR: Could not find updater";
            this.lblUpdaterNotFound.Visible = false;
            // 
            // llContact
            // 
            this.llContact.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llContact.AutoSize = true;
            this.llContact.Location = new System.Drawing.Point(12, 315);
            this.llContact.Name = "llContact";
            this.llContact.Size = new System.Drawing.Size(92, 13);
            this.llContact.TabIndex = 5;
            this.llContact.TabStop = true;
            this.llContact.Text = "Technical support";
            this.llContact.Visible = false;
            this.llContact.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llContact_LinkClicked);
            // 
            // bgDownloadUpdates
            // 
            this.bgDownloadUpdates.WorkerReportsProgress = true;
            this.bgDownloadUpdates.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgDownloadUpdates_DoWork);
            this.bgDownloadUpdates.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgDownloadUpdates_RunWorkerCompleted);
            this.bgDownloadUpdates.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgDownloadUpdates_ProgressChanged);
            // 
            // progressDownload
            // 
            this.progressDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressDownload.Location = new System.Drawing.Point(12, 257);
            this.progressDownload.Name = "progressDownload";
            this.progressDownload.Size = new System.Drawing.Size(404, 24);
            this.progressDownload.TabIndex = 6;
            this.progressDownload.Visible = false;
            // 
            // lvNewProducts
            // 
            this.lvNewProducts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvNewProducts.CheckBoxes = true;
            this.lvNewProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNewProductName,
            this.colNewProductVersion});
            this.lvNewProducts.Location = new System.Drawing.Point(12, 163);
            this.lvNewProducts.Name = "lvNewProducts";
            this.lvNewProducts.Size = new System.Drawing.Size(403, 88);
            this.lvNewProducts.TabIndex = 0;
            this.lvNewProducts.UseCompatibleStateImageBehavior = false;
            this.lvNewProducts.View = System.Windows.Forms.View.Details;
            this.lvNewProducts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvNewProducts_ItemChecked);
            // 
            // colNewProductName
            // 
            this.colNewProductName.Text = "Product";
            this.colNewProductName.Width = 273;
            // 
            // colNewProductVersion
            // 
            this.colNewProductVersion.Text = "Version";
            this.colNewProductVersion.Width = 94;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(9, 316);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(35, 13);
            this.lblTimeout.TabIndex = 7;
            this.lblTimeout.Text = "label1";
            this.lblTimeout.Visible = false;
            // 
            // UpdatesPromptForm
            // 
            this.AcceptButton = this.btnUpdate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(427, 341);
            this.Controls.Add(this.lblTimeout);
            this.Controls.Add(this.progressDownload);
            this.Controls.Add(this.llContact);
            this.Controls.Add(this.lblUpdaterNotFound);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(lblNewProducts);
            this.Controls.Add(lblUpdates);
            this.Controls.Add(this.lvNewProducts);
            this.Controls.Add(this.lvUpdates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdatesPromptForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Updates Detected";
            this.Load += new System.EventHandler(this.UpdatesPromptForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView lvUpdates;
        private System.Windows.Forms.ColumnHeader colProduct;
        private System.Windows.Forms.ColumnHeader colCurVersion;
        private System.Windows.Forms.ColumnHeader colNewVersion;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblUpdaterNotFound;
        private System.Windows.Forms.LinkLabel llContact;
        private System.ComponentModel.BackgroundWorker bgDownloadUpdates;
        private System.Windows.Forms.ProgressBar progressDownload;
        private System.Windows.Forms.ImageList ilDownload;
        private System.Windows.Forms.ListView lvNewProducts;
        private System.Windows.Forms.ColumnHeader colNewProductName;
        private System.Windows.Forms.ColumnHeader colNewProductVersion;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label lblTimeout;
    }
}
