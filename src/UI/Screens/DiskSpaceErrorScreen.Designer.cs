namespace WindowsInstaller.src.UI.Screens
{
    partial class DiskSpaceErrorScreen
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelMessage;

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
            this.labelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labelMessage.Location = new System.Drawing.Point(0, 20);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(570, 60);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "There is not enough free disk space for the download.";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DiskSpaceErrorScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelMessage);
            this.Name = "DiskSpaceErrorScreen";
            this.Size = new System.Drawing.Size(570, 124);
            this.ResumeLayout(false);
        }
    }
}
