namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class CommissionGatewayForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ColumnHeader columnHeader1;
            System.Windows.Forms.ColumnHeader columnHeader2;
            System.Windows.Forms.Label lblLoginDescription;
            System.Windows.Forms.Label lblProjectDescription;
            System.Windows.Forms.Label lblSerialize;
            System.Windows.Forms.Label lblMergeJobsDescription;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lvProjects = new System.Windows.Forms.ListView();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlLogin = new System.Windows.Forms.Panel();
            this.lblDestination = new System.Windows.Forms.Label();
            this.cmbDestinationSrv = new System.Windows.Forms.ComboBox();
            this.pnlProject = new System.Windows.Forms.Panel();
            this.btnPrev = new System.Windows.Forms.Button();
            this.pnlSerialize = new System.Windows.Forms.Panel();
            this.txtGatewayName = new System.Windows.Forms.TextBox();
            this.pnlImport = new System.Windows.Forms.Panel();
            this.lblImport = new System.Windows.Forms.Label();
            this.chkImportNodesSensors = new System.Windows.Forms.CheckBox();
            this.chkImportJobs = new System.Windows.Forms.CheckBox();
            this.bgworkerMerge = new System.ComponentModel.BackgroundWorker();
            this.btnMergeAllNew = new System.Windows.Forms.Button();
            this.btnMergeAllDelete = new System.Windows.Forms.Button();
            this.btnMergeAllAuto = new System.Windows.Forms.Button();
            this.lblAllowMerge = new System.Windows.Forms.Label();
            this.rbMergeMatchOnly = new System.Windows.Forms.RadioButton();
            this.rbMergeGatewayOnly = new System.Windows.Forms.RadioButton();
            this.rbMergeAny = new System.Windows.Forms.RadioButton();
            this.pnlMergeJobs = new System.Windows.Forms.Panel();
            lblMergeJobsDescription = new System.Windows.Forms.Label();
            this.dgvMergeJobs = new System.Windows.Forms.DataGridView();
            this.colMergeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMergeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMergeAction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            lblLoginDescription = new System.Windows.Forms.Label();
            lblProjectDescription = new System.Windows.Forms.Label();
            lblSerialize = new System.Windows.Forms.Label();
            this.pnlLogin.SuspendLayout();
            this.pnlProject.SuspendLayout();
            this.pnlSerialize.SuspendLayout();
            this.pnlImport.SuspendLayout();
            this.pnlMergeJobs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMergeJobs)).BeginInit();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "ID";
            columnHeader1.Width = 46;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Name";
            columnHeader2.Width = 211;
            // 
            // lblLoginDescription
            // 
            lblLoginDescription.AutoSize = true;
            lblLoginDescription.Location = new System.Drawing.Point(0, 0);
            lblLoginDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLoginDescription.Name = "lblLoginDescription";
            lblLoginDescription.Size = new System.Drawing.Size(405, 17);
            lblLoginDescription.TabIndex = 4;
            lblLoginDescription.Text = "Please provide your Analytics server, username and password:";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(7, 91);
            this.lblUsername.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(77, 17);
            this.lblUsername.TabIndex = 0;
            this.lblUsername.Text = "Username:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(10, 128);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(73, 17);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password:";
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Location = new System.Drawing.Point(92, 87);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(4);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(505, 22);
            this.txtUsername.TabIndex = 1;
            this.txtUsername.TextChanged += new System.EventHandler(this.txtCredentials_TextChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(92, 124);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(505, 22);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtCredentials_TextChanged);
            // 
            // lvProjects
            // 
            this.lvProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
            this.lvProjects.FullRowSelect = true;
            this.lvProjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProjects.HideSelection = false;
            this.lvProjects.Location = new System.Drawing.Point(0, 33);
            this.lvProjects.Margin = new System.Windows.Forms.Padding(0);
            this.lvProjects.MultiSelect = false;
            this.lvProjects.Name = "lvProjects";
            this.lvProjects.Size = new System.Drawing.Size(440, 154);
            this.lvProjects.TabIndex = 5;
            this.lvProjects.UseCompatibleStateImageBehavior = false;
            this.lvProjects.View = System.Windows.Forms.View.Details;
            this.lvProjects.SelectedIndexChanged += new System.EventHandler(this.lvProjects_SelectedIndexChanged);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(570, 278);
            this.btnNext.Margin = new System.Windows.Forms.Padding(4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(112, 34);
            this.btnNext.TabIndex = 6;
            this.btnNext.Text = "Next >>";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(703, 278);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 34);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pnlLogin
            // 
            this.pnlLogin.AutoSize = true;
            this.pnlLogin.Controls.Add(this.txtUsername);
            this.pnlLogin.Controls.Add(this.lblDestination);
            this.pnlLogin.Controls.Add(this.cmbDestinationSrv);
            this.pnlLogin.Controls.Add(lblLoginDescription);
            this.pnlLogin.Controls.Add(this.lblUsername);
            this.pnlLogin.Controls.Add(this.lblPassword);
            this.pnlLogin.Controls.Add(this.txtPassword);
            this.pnlLogin.Location = new System.Drawing.Point(30, 13);
            this.pnlLogin.Margin = new System.Windows.Forms.Padding(4);
            this.pnlLogin.Name = "pnlLogin";
            this.pnlLogin.Size = new System.Drawing.Size(600, 313);
            this.pnlLogin.TabIndex = 8;
            this.pnlLogin.Visible = false;
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new System.Drawing.Point(10, 55);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(54, 17);
            this.lblDestination.TabIndex = 6;
            this.lblDestination.Text = "Server:";
            // 
            // cmbDestinationSrv
            // 
            this.cmbDestinationSrv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDestinationSrv.FormattingEnabled = true;
            this.cmbDestinationSrv.Location = new System.Drawing.Point(92, 52);
            this.cmbDestinationSrv.Name = "cmbDestinationSrv";
            this.cmbDestinationSrv.Size = new System.Drawing.Size(505, 24);
            this.cmbDestinationSrv.TabIndex = 5;
            // 
            // lblProjectDescription
            // 
            lblProjectDescription.AutoSize = true;
            lblProjectDescription.Location = new System.Drawing.Point(0, 0);
            lblProjectDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblProjectDescription.Name = "lblProjectDescription";
            lblProjectDescription.Size = new System.Drawing.Size(344, 17);
            lblProjectDescription.TabIndex = 6;
            lblProjectDescription.Text = "Please select a project to commission the gateway to:";
            // 
            // pnlProject
            // 
            this.pnlProject.Controls.Add(lblProjectDescription);
            this.pnlProject.Controls.Add(this.lvProjects);
            this.pnlProject.Location = new System.Drawing.Point(24, 100);
            this.pnlProject.Margin = new System.Windows.Forms.Padding(4);
            this.pnlProject.Name = "pnlProject";
            this.pnlProject.Size = new System.Drawing.Size(441, 188);
            this.pnlProject.TabIndex = 9;
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrev.Enabled = false;
            this.btnPrev.Location = new System.Drawing.Point(450, 278);
            this.btnPrev.Margin = new System.Windows.Forms.Padding(4);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(112, 34);
            this.btnPrev.TabIndex = 6;
            this.btnPrev.Text = "<< Back";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // pnlSerialize
            // 
            this.pnlSerialize.Controls.Add(lblSerialize);
            this.pnlSerialize.Controls.Add(this.txtGatewayName);
            this.pnlSerialize.Location = new System.Drawing.Point(0, 0);
            this.pnlSerialize.Margin = new System.Windows.Forms.Padding(4);
            this.pnlSerialize.Name = "pnlSerialize";
            this.pnlSerialize.Size = new System.Drawing.Size(671, 239);
            this.pnlSerialize.TabIndex = 12;
            this.pnlSerialize.Visible = false;
            // 
            // lblSerialize
            // 
            lblSerialize.AutoSize = true;
            lblSerialize.Location = new System.Drawing.Point(-4, 0);
            lblSerialize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSerialize.Name = "lblSerialize";
            lblSerialize.Size = new System.Drawing.Size(496, 17);
            lblSerialize.TabIndex = 0;
            lblSerialize.Text = "Please enter a name for this gateway (this can be changed in CALLEMEX Analytics):";
            // 
            // txtGatewayName
            // 
            this.txtGatewayName.Location = new System.Drawing.Point(0, 30);
            this.txtGatewayName.Margin = new System.Windows.Forms.Padding(4);
            this.txtGatewayName.Name = "txtGatewayName";
            this.txtGatewayName.Size = new System.Drawing.Size(324, 22);
            this.txtGatewayName.TabIndex = 1;
            // 
            // pnlImport
            // 
            this.pnlImport.AutoSize = true;
            this.pnlImport.Controls.Add(this.lblImport);
            this.pnlImport.Controls.Add(this.chkImportNodesSensors);
            this.pnlImport.Controls.Add(this.chkImportJobs);
            this.pnlImport.Location = new System.Drawing.Point(0, 0);
            this.pnlImport.Margin = new System.Windows.Forms.Padding(4);
            this.pnlImport.Name = "pnlImport";
            this.pnlImport.Size = new System.Drawing.Size(613, 250);
            this.pnlImport.TabIndex = 11;
            this.pnlImport.Visible = false;
            this.pnlImport.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlImport_Paint);
            // 
            // lblImport
            // 
            this.lblImport.AutoSize = true;
            this.lblImport.Location = new System.Drawing.Point(0, 0);
            this.lblImport.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblImport.Name = "lblImport";
            this.lblImport.Size = new System.Drawing.Size(300, 17);
            this.lblImport.TabIndex = 2;
            this.lblImport.Text = "Import missing information from the project for:";
            // 
            // chkImportNodesSensors
            // 
            this.chkImportNodesSensors.AutoSize = true;
            this.chkImportNodesSensors.Location = new System.Drawing.Point(16, 55);
            this.chkImportNodesSensors.Margin = new System.Windows.Forms.Padding(4);
            this.chkImportNodesSensors.Name = "chkImportNodesSensors";
            this.chkImportNodesSensors.Size = new System.Drawing.Size(140, 21);
            this.chkImportNodesSensors.TabIndex = 1;
            this.chkImportNodesSensors.Text = "Nodes && Sensors";
            this.chkImportNodesSensors.UseVisualStyleBackColor = true;
            // 
            // chkImportJobs
            // 
            this.chkImportJobs.AutoSize = true;
            this.chkImportJobs.Location = new System.Drawing.Point(16, 31);
            this.chkImportJobs.Margin = new System.Windows.Forms.Padding(4);
            this.chkImportJobs.Name = "chkImportJobs";
            this.chkImportJobs.Size = new System.Drawing.Size(60, 21);
            this.chkImportJobs.TabIndex = 0;
            this.chkImportJobs.Text = "Jobs";
            this.chkImportJobs.UseVisualStyleBackColor = true;
            // 
            // bgworkerMerge
            // 
            this.bgworkerMerge.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworkerMerge_DoWork);
            // 
            // btnMergeAllNew
            // 
            this.btnMergeAllNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMergeAllNew.Location = new System.Drawing.Point(660, 27);
            this.btnMergeAllNew.Margin = new System.Windows.Forms.Padding(4);
            this.btnMergeAllNew.Name = "btnMergeAllNew";
            this.btnMergeAllNew.Size = new System.Drawing.Size(135, 26);
            this.btnMergeAllNew.TabIndex = 12;
            this.btnMergeAllNew.Text = "Set All to New";
            this.btnMergeAllNew.UseVisualStyleBackColor = true;
            this.btnMergeAllNew.Click += new System.EventHandler(this.btnMergeAllNew_Click);
            // 
            // btnMergeAllDelete
            // 
            this.btnMergeAllDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMergeAllDelete.Location = new System.Drawing.Point(660, 54);
            this.btnMergeAllDelete.Margin = new System.Windows.Forms.Padding(4);
            this.btnMergeAllDelete.Name = "btnMergeAllDelete";
            this.btnMergeAllDelete.Size = new System.Drawing.Size(135, 26);
            this.btnMergeAllDelete.TabIndex = 12;
            this.btnMergeAllDelete.Text = "Set All to Delete";
            this.btnMergeAllDelete.UseVisualStyleBackColor = true;
            this.btnMergeAllDelete.Click += new System.EventHandler(this.btnMergeAllDelete_Click);
            // 
            // btnMergeAllAuto
            // 
            this.btnMergeAllAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMergeAllAuto.Location = new System.Drawing.Point(660, 0);
            this.btnMergeAllAuto.Margin = new System.Windows.Forms.Padding(4);
            this.btnMergeAllAuto.Name = "btnMergeAllAuto";
            this.btnMergeAllAuto.Size = new System.Drawing.Size(135, 26);
            this.btnMergeAllAuto.TabIndex = 12;
            this.btnMergeAllAuto.Text = "Auto Merge All";
            this.btnMergeAllAuto.UseVisualStyleBackColor = true;
            this.btnMergeAllAuto.Click += new System.EventHandler(this.btnMergeAllAuto_Click);
            // 
            // lblAllowMerge
            // 
            this.lblAllowMerge.AutoSize = true;
            this.lblAllowMerge.Location = new System.Drawing.Point(0, 22);
            this.lblAllowMerge.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAllowMerge.Name = "lblAllowMerge";
            this.lblAllowMerge.Size = new System.Drawing.Size(115, 17);
            this.lblAllowMerge.TabIndex = 14;
            this.lblAllowMerge.Text = "Allow merging to:";
            // 
            // rbMergeMatchOnly
            // 
            this.rbMergeMatchOnly.AutoSize = true;
            this.rbMergeMatchOnly.Checked = true;
            this.rbMergeMatchOnly.Location = new System.Drawing.Point(124, 18);
            this.rbMergeMatchOnly.Margin = new System.Windows.Forms.Padding(4);
            this.rbMergeMatchOnly.Name = "rbMergeMatchOnly";
            this.rbMergeMatchOnly.Size = new System.Drawing.Size(120, 21);
            this.rbMergeMatchOnly.TabIndex = 15;
            this.rbMergeMatchOnly.TabStop = true;
            this.rbMergeMatchOnly.Text = "Matching Jobs";
            this.rbMergeMatchOnly.UseVisualStyleBackColor = true;
            this.rbMergeMatchOnly.CheckedChanged += new System.EventHandler(this.rbAllowMerge_CheckedChanged);
            // 
            // rbMergeGatewayOnly
            // 
            this.rbMergeGatewayOnly.AutoSize = true;
            this.rbMergeGatewayOnly.Location = new System.Drawing.Point(124, 39);
            this.rbMergeGatewayOnly.Margin = new System.Windows.Forms.Padding(4);
            this.rbMergeGatewayOnly.Name = "rbMergeGatewayOnly";
            this.rbMergeGatewayOnly.Size = new System.Drawing.Size(222, 21);
            this.rbMergeGatewayOnly.TabIndex = 16;
            this.rbMergeGatewayOnly.Text = "Jobs Created by This Gateway";
            this.rbMergeGatewayOnly.UseVisualStyleBackColor = true;
            this.rbMergeGatewayOnly.CheckedChanged += new System.EventHandler(this.rbAllowMerge_CheckedChanged);
            // 
            // rbMergeAny
            // 
            this.rbMergeAny.AutoSize = true;
            this.rbMergeAny.Location = new System.Drawing.Point(124, 60);
            this.rbMergeAny.Margin = new System.Windows.Forms.Padding(4);
            this.rbMergeAny.Name = "rbMergeAny";
            this.rbMergeAny.Size = new System.Drawing.Size(80, 21);
            this.rbMergeAny.TabIndex = 16;
            this.rbMergeAny.Text = "Any Job";
            this.rbMergeAny.UseVisualStyleBackColor = true;
            this.rbMergeAny.CheckedChanged += new System.EventHandler(this.rbAllowMerge_CheckedChanged);
            // 
            // pnlMergeJobs
            // 
            this.pnlMergeJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMergeJobs.AutoScroll = true;
            this.pnlMergeJobs.AutoSize = true;
            this.pnlMergeJobs.Controls.Add(this.dgvMergeJobs);
            this.pnlMergeJobs.Controls.Add(this.rbMergeAny);
            this.pnlMergeJobs.Controls.Add(this.rbMergeGatewayOnly);
            this.pnlMergeJobs.Controls.Add(this.rbMergeMatchOnly);
            this.pnlMergeJobs.Controls.Add(this.lblAllowMerge);
            this.pnlMergeJobs.Controls.Add(this.btnMergeAllAuto);
            this.pnlMergeJobs.Controls.Add(this.btnMergeAllDelete);
            this.pnlMergeJobs.Controls.Add(this.btnMergeAllNew);
            this.pnlMergeJobs.Controls.Add(lblMergeJobsDescription);
            this.pnlMergeJobs.Location = new System.Drawing.Point(16, 70);
            this.pnlMergeJobs.Margin = new System.Windows.Forms.Padding(4);
            this.pnlMergeJobs.Name = "pnlMergeJobs";
            this.pnlMergeJobs.Size = new System.Drawing.Size(795, 225);
            this.pnlMergeJobs.TabIndex = 10;
            this.pnlMergeJobs.Visible = false;
            this.pnlMergeJobs.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMergeJobs_Paint);
            // 
            // lblMergeJobsDescription
            // 
            lblMergeJobsDescription.AutoSize = true;
            lblMergeJobsDescription.Location = new System.Drawing.Point(0, 0);
            lblMergeJobsDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblMergeJobsDescription.Name = "lblMergeJobsDescription";
            lblMergeJobsDescription.Size = new System.Drawing.Size(479, 17);
            lblMergeJobsDescription.TabIndex = 1;
            lblMergeJobsDescription.Text = "Here you can adjust how your current data will be carried over to Analytics:";
            // 
            // dgvMergeJobs
            // 
            this.dgvMergeJobs.AllowUserToAddRows = false;
            this.dgvMergeJobs.AllowUserToDeleteRows = false;
            this.dgvMergeJobs.AllowUserToResizeColumns = false;
            this.dgvMergeJobs.AllowUserToResizeRows = false;
            this.dgvMergeJobs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMergeJobs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMergeJobs.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvMergeJobs.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvMergeJobs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMergeJobs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMergeJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMergeID,
            this.colMergeName,
            this.colMergeAction});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMergeJobs.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMergeJobs.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvMergeJobs.Location = new System.Drawing.Point(0, 93);
            this.dgvMergeJobs.Margin = new System.Windows.Forms.Padding(0);
            this.dgvMergeJobs.MultiSelect = false;
            this.dgvMergeJobs.Name = "dgvMergeJobs";
            this.dgvMergeJobs.RowHeadersVisible = false;
            this.dgvMergeJobs.ShowCellErrors = false;
            this.dgvMergeJobs.ShowRowErrors = false;
            this.dgvMergeJobs.Size = new System.Drawing.Size(795, 132);
            this.dgvMergeJobs.TabIndex = 17;
            // 
            // colMergeID
            // 
            this.colMergeID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colMergeID.FillWeight = 76.14214F;
            this.colMergeID.HeaderText = "ID";
            this.colMergeID.Name = "colMergeID";
            this.colMergeID.ReadOnly = true;
            this.colMergeID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colMergeID.Width = 50;
            // 
            // colMergeName
            // 
            this.colMergeName.FillWeight = 111.9289F;
            this.colMergeName.HeaderText = "Name";
            this.colMergeName.Name = "colMergeName";
            this.colMergeName.ReadOnly = true;
            // 
            // colMergeAction
            // 
            this.colMergeAction.FillWeight = 111.9289F;
            this.colMergeAction.HeaderText = "Merge Action";
            this.colMergeAction.Name = "colMergeAction";
            // 
            // CommissionGatewayForm
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(830, 328);
            this.Controls.Add(this.pnlMergeJobs);
            this.Controls.Add(this.pnlSerialize);
            this.Controls.Add(this.pnlLogin);
            this.Controls.Add(this.pnlImport);
            this.Controls.Add(this.pnlProject);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.Name = "CommissionGatewayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Commission Gateway";
            this.pnlLogin.ResumeLayout(false);
            this.pnlLogin.PerformLayout();
            this.pnlProject.ResumeLayout(false);
            this.pnlProject.PerformLayout();
            this.pnlSerialize.ResumeLayout(false);
            this.pnlSerialize.PerformLayout();
            this.pnlImport.ResumeLayout(false);
            this.pnlImport.PerformLayout();
            this.pnlMergeJobs.ResumeLayout(false);
            this.pnlMergeJobs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMergeJobs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.ListView lvProjects;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlLogin;
        private System.Windows.Forms.Panel pnlProject;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Panel pnlImport;
        private System.Windows.Forms.Label lblImport;
        private System.Windows.Forms.CheckBox chkImportNodesSensors;
        private System.Windows.Forms.CheckBox chkImportJobs;
        private System.ComponentModel.BackgroundWorker bgworkerMerge;
        private System.Windows.Forms.Panel pnlMergeJobs;
        private System.Windows.Forms.Panel pnlSerialize;
        private System.Windows.Forms.TextBox txtGatewayName;
        private System.Windows.Forms.ComboBox cmbDestinationSrv;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.Button btnMergeAllNew;
        private System.Windows.Forms.Button btnMergeAllDelete;
        private System.Windows.Forms.Button btnMergeAllAuto;
        private System.Windows.Forms.Label lblAllowMerge;
        private System.Windows.Forms.RadioButton rbMergeMatchOnly;
        private System.Windows.Forms.RadioButton rbMergeGatewayOnly;
        private System.Windows.Forms.RadioButton rbMergeAny;
        private System.Windows.Forms.DataGridView dgvMergeJobs;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMergeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMergeName;
        private System.Windows.Forms.DataGridViewComboBoxColumn colMergeAction;

    }
}
