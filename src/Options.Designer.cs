namespace CalreNex
{
    partial class Options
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
            this.chkFullLogging = new System.Windows.Forms.CheckBox();
            this.chkUseNo20 = new System.Windows.Forms.CheckBox();
            this.chkKeepBaseline = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkFullLogging
            // 
            this.chkFullLogging.Location = new System.Drawing.Point(12, 12);
            this.chkFullLogging.Name = "chkFullLogging";
            this.chkFullLogging.Size = new System.Drawing.Size(360, 20);
            this.chkFullLogging.TabIndex = 0;
            this.chkFullLogging.Text = "Full logging";
            // 
            // chkUseNo20
            // 
            this.chkUseNo20.Location = new System.Drawing.Point(12, 38);
            this.chkUseNo20.Name = "chkUseNo20";
            this.chkUseNo20.Size = new System.Drawing.Size(360, 20);
            this.chkUseNo20.TabIndex = 1;
            this.chkUseNo20.Text = "Keep manual work in the assignments\' Number20";
            // 
            // chkKeepBaseline
            // 
            this.chkKeepBaseline.Location = new System.Drawing.Point(12, 64);
            this.chkKeepBaseline.Name = "chkKeepBaseline";
            this.chkKeepBaseline.Size = new System.Drawing.Size(360, 20);
            this.chkKeepBaseline.TabIndex = 2;
            this.chkKeepBaseline.Text = "Copy the Baseline automatically before each synchronization";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 98);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 98);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            // 
            // Options
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 133);
            this.Controls.Add(this.chkFullLogging);
            this.Controls.Add(this.chkUseNo20);
            this.Controls.Add(this.chkKeepBaseline);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox chkFullLogging;
        private System.Windows.Forms.CheckBox chkUseNo20;
        private System.Windows.Forms.CheckBox chkKeepBaseline;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
