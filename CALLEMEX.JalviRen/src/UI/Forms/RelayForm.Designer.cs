namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class RelayForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelayForm));
            this.lbRelays = new System.Windows.Forms.ListBox();
            this.relayControl = new CALLEMEX.JalviRen.UI.Controls.RelayControl();
            this.SuspendLayout();
            // 
            // lbRelays
            // 
            this.lbRelays.FormattingEnabled = true;
            this.lbRelays.Location = new System.Drawing.Point(12, 12);
            this.lbRelays.Name = "lbRelays";
            this.lbRelays.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbRelays.Size = new System.Drawing.Size(120, 186);
            this.lbRelays.TabIndex = 1;
            this.lbRelays.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // relayControl
            // 
            this.relayControl.Enabled = false;
            this.relayControl.Location = new System.Drawing.Point(138, 12);
            this.relayControl.Name = "relayControl";
            this.relayControl.Size = new System.Drawing.Size(201, 186);
            this.relayControl.TabIndex = 0;
            this.relayControl.RelayClicked += new System.EventHandler<CALLEMEX.JalviRen.UI.Controls.RelayInputClickedArgs>(this.relayControl_RelayClicked);
            // 
            // RelayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 211);
            this.Controls.Add(this.lbRelays);
            this.Controls.Add(this.relayControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RelayForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Relays";
            this.ResumeLayout(false);
        }

        private CALLEMEX.JalviRen.UI.Controls.RelayControl relayControl;
        private System.Windows.Forms.ListBox lbRelays;
    }
}
