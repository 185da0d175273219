namespace CalreNex
{
    partial class Progress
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
            this.pgrSync = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pgrSync
            // 
            this.pgrSync.Location = new System.Drawing.Point(-1, -2);
            this.pgrSync.Name = "pgrSync";
            this.pgrSync.Size = new System.Drawing.Size(24, 23);
            this.pgrSync.TabIndex = 1;
            this.pgrSync.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 9);
            this.lblStatus.MaximumSize = new System.Drawing.Size(600, 63);
            this.lblStatus.MinimumSize = new System.Drawing.Size(600, 63);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(600, 63);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "label1";
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 87);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pgrSync);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(630, 150);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(630, 100);
            this.Name = "Progress";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Synchronization Status";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ProgressBar pgrSync;
        private System.Windows.Forms.Label lblStatus;
    }
}
