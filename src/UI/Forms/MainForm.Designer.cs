namespace WindowsInstaller.src.UI.Forms
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private WindowsInstaller.src.UI.Screens.MainScreen mainScreen;
        private System.Windows.Forms.PictureBox pbLogoButtom;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnMinimize;
        private System.Windows.Forms.Panel panelWrapper;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.ImageList imageListCloseBtn;
        private System.Windows.Forms.ImageList imageListMinimizeBtn;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.imageListCloseBtn = new System.Windows.Forms.ImageList(this.components);
            this.imageListMinimizeBtn = new System.Windows.Forms.ImageList(this.components);
            this.panelWrapper = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.mainScreen = new WindowsInstaller.src.UI.Screens.MainScreen();
            this.pbLogoButtom = new System.Windows.Forms.PictureBox();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panelWrapper.SuspendLayout();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoButtom)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListCloseBtn
            // 
            this.imageListCloseBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCloseBtn.ImageStream")));
            this.imageListCloseBtn.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCloseBtn.Images.SetKeyName(0, "btn-close-pressed.png");
            // 
            // imageListMinimizeBtn
            // 
            this.imageListMinimizeBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMinimizeBtn.ImageStream")));
            this.imageListMinimizeBtn.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMinimizeBtn.Images.SetKeyName(0, "btn-minimize-pressed.png");
            // 
            // panelWrapper
            // 
            this.panelWrapper.BackColor = System.Drawing.Color.White;
            this.panelWrapper.Controls.Add(this.panelContent);
            this.panelWrapper.Controls.Add(this.pbLogoButtom);
            this.panelWrapper.Controls.Add(this.btnMinimize);
            this.panelWrapper.Controls.Add(this.btnClose);
            this.panelWrapper.Location = new System.Drawing.Point(1, 1);
            this.panelWrapper.Name = "panelWrapper";
            this.panelWrapper.Size = new System.Drawing.Size(638, 298);
            this.panelWrapper.TabIndex = 4;
            this.panelWrapper.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelWrapper_MouseDown);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.mainScreen);
            this.panelContent.Location = new System.Drawing.Point(11, 40);
            this.panelContent.Name = "panelContent";
            this.panelContent.Padding = new System.Windows.Forms.Padding(23, 0, 23, 0);
            this.panelContent.Size = new System.Drawing.Size(616, 124);
            this.panelContent.TabIndex = 4;
            // 
            // mainScreen
            // 
            this.mainScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainScreen.Location = new System.Drawing.Point(23, 0);
            this.mainScreen.Name = "mainScreen";
            this.mainScreen.Size = new System.Drawing.Size(570, 124);
            this.mainScreen.TabIndex = 0;
            this.mainScreen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mainScreen_MouseDown);
            // 
            // pbLogoButtom
            // 
            this.pbLogoButtom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbLogoButtom.Image = global::WindowsInstaller.Properties.Resources.pp365_logo_full;
            this.pbLogoButtom.Location = new System.Drawing.Point(0, 198);
            this.pbLogoButtom.Name = "pbLogoButtom";
            this.pbLogoButtom.Size = new System.Drawing.Size(638, 100);
            this.pbLogoButtom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogoButtom.TabIndex = 1;
            this.pbLogoButtom.TabStop = false;
            this.pbLogoButtom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbLogoButtom_MouseDown);
            // 
            // btnMinimize
            // 
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.btnMinimize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimize.ImageIndex = 0;
            this.btnMinimize.ImageList = this.imageListMinimizeBtn;
            this.btnMinimize.Location = new System.Drawing.Point(575, 11);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(23, 23);
            this.btnMinimize.TabIndex = 3;
            this.btnMinimize.TabStop = false;
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ImageIndex = 0;
            this.btnClose.ImageList = this.imageListCloseBtn;
            this.btnClose.Location = new System.Drawing.Point(604, 11);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(215, 215, 215);
            this.ClientSize = new System.Drawing.Size(640, 300);
            this.Controls.Add(this.panelWrapper);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Project Plan 365 Installer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panelWrapper.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoButtom)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
