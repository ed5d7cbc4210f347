namespace CALLEMEX.JalviRen.UI.Controls
{
    partial class TargetControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (!DesignMode && db != null)
            {
                db.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TableLayoutPanel miniButtonLayout = new System.Windows.Forms.TableLayoutPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetControl));
            this.btnConfigureAction = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnDeleteAction = new System.Windows.Forms.Button();
            this.cbAddAction = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox grpActions = new System.Windows.Forms.GroupBox();
            this.lbActions = new System.Windows.Forms.ListBox();
            this.ctxtActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiConfigureAction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteAction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiActionSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiAddAction = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.TableLayoutPanel settingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.grpTriggerSettings = new System.Windows.Forms.GroupBox();
            this.rbOnAll = new System.Windows.Forms.RadioButton();
            this.rbOnAny = new System.Windows.Forms.RadioButton();
            this.grpClearSettings = new System.Windows.Forms.GroupBox();
            this.rbOffAll = new System.Windows.Forms.RadioButton();
            this.rbOffAny = new System.Windows.Forms.RadioButton();
            this.ctxtAddActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            miniButtonLayout.SuspendLayout();
            grpActions.SuspendLayout();
            this.ctxtActions.SuspendLayout();
            settingsLayout.SuspendLayout();
            this.grpTriggerSettings.SuspendLayout();
            this.grpClearSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // miniButtonLayout
            // 
            miniButtonLayout.ColumnCount = 3;
            miniButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            miniButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            miniButtonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            miniButtonLayout.Controls.Add(this.btnConfigureAction, 1, 0);
            miniButtonLayout.Controls.Add(this.btnDeleteAction, 2, 0);
            miniButtonLayout.Controls.Add(this.cbAddAction, 0, 0);
            miniButtonLayout.Dock = System.Windows.Forms.DockStyle.Top;
            miniButtonLayout.Location = new System.Drawing.Point(5, 18);
            miniButtonLayout.Margin = new System.Windows.Forms.Padding(0);
            miniButtonLayout.Name = "tableLayoutPanel";
            miniButtonLayout.RowCount = 1;
            miniButtonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            miniButtonLayout.Size = new System.Drawing.Size(373, 48);
            miniButtonLayout.TabIndex = 4;
            // 
            // btnConfigureAction
            // 
            this.btnConfigureAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnConfigureAction.Enabled = false;
            this.btnConfigureAction.ImageIndex = 1;
            this.btnConfigureAction.ImageList = this.imageList;
            this.btnConfigureAction.Location = new System.Drawing.Point(126, 0);
            this.btnConfigureAction.Margin = new System.Windows.Forms.Padding(2, 0, 2, 3);
            this.btnConfigureAction.MinimumSize = new System.Drawing.Size(90, 0);
            this.btnConfigureAction.Name = "btnConfigureAction";
            this.btnConfigureAction.Size = new System.Drawing.Size(120, 45);
            this.btnConfigureAction.TabIndex = 1;
            this.btnConfigureAction.Text = "Configure...";
            this.btnConfigureAction.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigureAction.UseVisualStyleBackColor = true;
            this.btnConfigureAction.Click += new System.EventHandler(this.tsmiConfigureAction_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "New.gif");
            this.imageList.Images.SetKeyName(1, "Edit.gif");
            this.imageList.Images.SetKeyName(2, "Delete.png");
            // 
            // btnDeleteAction
            // 
            this.btnDeleteAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDeleteAction.Enabled = false;
            this.btnDeleteAction.ImageIndex = 2;
            this.btnDeleteAction.ImageList = this.imageList;
            this.btnDeleteAction.Location = new System.Drawing.Point(250, 0);
            this.btnDeleteAction.Margin = new System.Windows.Forms.Padding(2, 0, 0, 3);
            this.btnDeleteAction.MinimumSize = new System.Drawing.Size(80, 0);
            this.btnDeleteAction.Name = "btnDeleteAction";
            this.btnDeleteAction.Size = new System.Drawing.Size(123, 45);
            this.btnDeleteAction.TabIndex = 2;
            this.btnDeleteAction.Text = "Delete...";
            this.btnDeleteAction.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeleteAction.UseVisualStyleBackColor = true;
            this.btnDeleteAction.Click += new System.EventHandler(this.tsmiDeleteAction_Click);
            // 
            // cbAddAction
            // 
            this.cbAddAction.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAddAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAddAction.Enabled = false;
            this.cbAddAction.ImageIndex = 0;
            this.cbAddAction.ImageList = this.imageList;
            this.cbAddAction.Location = new System.Drawing.Point(0, 0);
            this.cbAddAction.Margin = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.cbAddAction.Name = "cbAddAction";
            this.cbAddAction.Size = new System.Drawing.Size(122, 45);
            this.cbAddAction.TabIndex = 0;
            this.cbAddAction.Text = "Add";
            this.cbAddAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbAddAction.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cbAddAction.UseVisualStyleBackColor = true;
            this.cbAddAction.CheckedChanged += new System.EventHandler(this.cbAddAction_CheckedChanged);
            // 
            // grpActions
            // 
            grpActions.Controls.Add(this.lbActions);
            grpActions.Controls.Add(miniButtonLayout);
            grpActions.Dock = System.Windows.Forms.DockStyle.Fill;
            grpActions.Location = new System.Drawing.Point(0, 67);
            grpActions.Margin = new System.Windows.Forms.Padding(0);
            grpActions.Name = "grpActions";
            grpActions.Padding = new System.Windows.Forms.Padding(5);
            grpActions.Size = new System.Drawing.Size(383, 146);
            grpActions.TabIndex = 5;
            grpActions.TabStop = false;
            grpActions.Text = "Actions:";
            // 
            // lbActions
            // 
            this.lbActions.ContextMenuStrip = this.ctxtActions;
            this.lbActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbActions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbActions.FormattingEnabled = true;
            this.lbActions.IntegralHeight = false;
            this.lbActions.ItemHeight = 16;
            this.lbActions.Location = new System.Drawing.Point(5, 66);
            this.lbActions.Name = "lbActions";
            this.lbActions.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbActions.Size = new System.Drawing.Size(373, 75);
            this.lbActions.TabIndex = 0;
            this.lbActions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbActions_DrawItem);
            this.lbActions.SelectedIndexChanged += new System.EventHandler(this.lbActions_SelectedIndexChanged);
            this.lbActions.DoubleClick += new System.EventHandler(this.tsmiConfigureAction_Click);
            this.lbActions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbActions_MouseDown);
            // 
            // ctxtActions
            // 
            this.ctxtActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConfigureAction,
            this.tsmiDeleteAction,
            this.tsmiActionSep,
            this.tsmiAddAction});
            this.ctxtActions.Name = "ctxtActions";
            this.ctxtActions.Size = new System.Drawing.Size(151, 76);
            // 
            // tsmiConfigureAction
            // 
            this.tsmiConfigureAction.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsmiConfigureAction.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsmiConfigureAction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiConfigureAction.Name = "tsmiConfigureAction";
            this.tsmiConfigureAction.Size = new System.Drawing.Size(150, 22);
            this.tsmiConfigureAction.Text = "Configure...";
            this.tsmiConfigureAction.Visible = false;
            this.tsmiConfigureAction.Click += new System.EventHandler(this.tsmiConfigureAction_Click);
            // 
            // tsmiDeleteAction
            // 
            this.tsmiDeleteAction.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDeleteAction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiDeleteAction.Name = "tsmiDeleteAction";
            this.tsmiDeleteAction.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteAction.Size = new System.Drawing.Size(150, 22);
            this.tsmiDeleteAction.Text = "Delete...";
            this.tsmiDeleteAction.Visible = false;
            this.tsmiDeleteAction.Click += new System.EventHandler(this.tsmiDeleteAction_Click);
            // 
            // tsmiActionSep
            // 
            this.tsmiActionSep.Name = "tsmiActionSep";
            this.tsmiActionSep.Size = new System.Drawing.Size(147, 6);
            this.tsmiActionSep.Visible = false;
            // 
            // tsmiAddAction
            // 
            this.tsmiAddAction.Name = "tsmiAddAction";
            this.tsmiAddAction.Size = new System.Drawing.Size(150, 22);
            this.tsmiAddAction.Text = "Add";
            // 
            // settingsLayout
            // 
            settingsLayout.ColumnCount = 2;
            settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52F));
            settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48F));
            settingsLayout.Controls.Add(this.grpTriggerSettings, 0, 0);
            settingsLayout.Controls.Add(this.grpClearSettings, 1, 0);
            settingsLayout.Dock = System.Windows.Forms.DockStyle.Top;
            settingsLayout.Location = new System.Drawing.Point(0, 0);
            settingsLayout.Margin = new System.Windows.Forms.Padding(0);
            settingsLayout.Name = "tableLayoutPanel1";
            settingsLayout.RowCount = 1;
            settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            settingsLayout.Size = new System.Drawing.Size(383, 67);
            settingsLayout.TabIndex = 6;
            // 
            // grpTriggerSettings
            // 
            this.grpTriggerSettings.Controls.Add(this.rbOnAll);
            this.grpTriggerSettings.Controls.Add(this.rbOnAny);
            this.grpTriggerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTriggerSettings.Location = new System.Drawing.Point(0, 0);
            this.grpTriggerSettings.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.grpTriggerSettings.Name = "grpTriggerSettings";
            this.grpTriggerSettings.Size = new System.Drawing.Size(197, 67);
            this.grpTriggerSettings.TabIndex = 0;
            this.grpTriggerSettings.TabStop = false;
            this.grpTriggerSettings.Text = "Trigger Settings:";
            // 
            // rbOnAll
            // 
            this.rbOnAll.AutoSize = true;
            this.rbOnAll.Enabled = false;
            this.rbOnAll.Location = new System.Drawing.Point(6, 38);
            this.rbOnAll.Name = "rbOnAll";
            this.rbOnAll.Size = new System.Drawing.Size(177, 17);
            this.rbOnAll.TabIndex = 0;
            this.rbOnAll.TabStop = true;
            this.rbOnAll.Text = "Trigger when all alarms triggered";
            this.rbOnAll.UseVisualStyleBackColor = true;
            // 
            // rbOnAny
            // 
            this.rbOnAny.AutoSize = true;
            this.rbOnAny.Enabled = false;
            this.rbOnAny.Location = new System.Drawing.Point(6, 19);
            this.rbOnAny.Name = "rbOnAny";
            this.rbOnAny.Size = new System.Drawing.Size(121, 17);
            this.rbOnAny.TabIndex = 0;
            this.rbOnAny.TabStop = true;
            this.rbOnAny.Text = "Trigger on any alarm";
            this.rbOnAny.UseVisualStyleBackColor = true;
            this.rbOnAny.CheckedChanged += new System.EventHandler(this.rbOnAny_CheckedChanged);
            // 
            // grpClearSettings
            // 
            this.grpClearSettings.Controls.Add(this.rbOffAll);
            this.grpClearSettings.Controls.Add(this.rbOffAny);
            this.grpClearSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpClearSettings.Location = new System.Drawing.Point(201, 0);
            this.grpClearSettings.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.grpClearSettings.Name = "grpClearSettings";
            this.grpClearSettings.Size = new System.Drawing.Size(182, 67);
            this.grpClearSettings.TabIndex = 1;
            this.grpClearSettings.TabStop = false;
            this.grpClearSettings.Text = "Clear Settings:";
            // 
            // rbOffAll
            // 
            this.rbOffAll.AutoSize = true;
            this.rbOffAll.Enabled = false;
            this.rbOffAll.Location = new System.Drawing.Point(6, 38);
            this.rbOffAll.Name = "rbOffAll";
            this.rbOffAll.Size = new System.Drawing.Size(150, 17);
            this.rbOffAll.TabIndex = 0;
            this.rbOffAll.TabStop = true;
            this.rbOffAll.Text = "Clear when all alarms clear";
            this.rbOffAll.UseVisualStyleBackColor = true;
            // 
            // rbOffAny
            // 
            this.rbOffAny.AutoSize = true;
            this.rbOffAny.Enabled = false;
            this.rbOffAny.Location = new System.Drawing.Point(6, 19);
            this.rbOffAny.Name = "rbOffAny";
            this.rbOffAny.Size = new System.Drawing.Size(112, 17);
            this.rbOffAny.TabIndex = 0;
            this.rbOffAny.TabStop = true;
            this.rbOffAny.Text = "Clear on any alarm";
            this.rbOffAny.UseVisualStyleBackColor = true;
            this.rbOffAny.CheckedChanged += new System.EventHandler(this.rbOffAny_CheckedChanged);
            // 
            // ctxtAddActions
            // 
            this.ctxtAddActions.Name = "ctxtAddActions";
            this.ctxtAddActions.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ctxtAddActions.Size = new System.Drawing.Size(61, 4);
            this.ctxtAddActions.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.ctxtAddActions_Closed);
            // 
            // TargetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grpActions);
            this.Controls.Add(settingsLayout);
            this.MinimumSize = new System.Drawing.Size(383, 213);
            this.Name = "TargetControl";
            this.Size = new System.Drawing.Size(383, 213);
            miniButtonLayout.ResumeLayout(false);
            grpActions.ResumeLayout(false);
            this.ctxtActions.ResumeLayout(false);
            settingsLayout.ResumeLayout(false);
            this.grpTriggerSettings.ResumeLayout(false);
            this.grpTriggerSettings.PerformLayout();
            this.grpClearSettings.ResumeLayout(false);
            this.grpClearSettings.PerformLayout();
            this.ResumeLayout(false);

        }        
        #endregion
        private System.Windows.Forms.ContextMenuStrip ctxtActions;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddAction;
        private System.Windows.Forms.ToolStripMenuItem tsmiConfigureAction;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteAction;
        private System.Windows.Forms.Button btnConfigureAction;
        private System.Windows.Forms.Button btnDeleteAction;
        private System.Windows.Forms.ListBox lbActions;
        private System.Windows.Forms.CheckBox cbAddAction;
        private System.Windows.Forms.ContextMenuStrip ctxtAddActions;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripSeparator tsmiActionSep;
        private System.Windows.Forms.GroupBox grpTriggerSettings;
        private System.Windows.Forms.GroupBox grpClearSettings;
        private System.Windows.Forms.RadioButton rbOnAny;
        private System.Windows.Forms.RadioButton rbOnAll;
        private System.Windows.Forms.RadioButton rbOffAll;
        private System.Windows.Forms.RadioButton rbOffAny;
    }
}
