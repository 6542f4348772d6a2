using System;
namespace RENROZA.OutlookDrop.Forms
{
    public partial class Progress : DevExpress.XtraEditors.XtraForm
    {
        //XtraForm overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if ((disposing && (components != null)))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        internal System.ComponentModel.IContainer components;
        internal DevExpress.XtraEditors.ProgressBarControl progressBar;
        internal DevExpress.LookAndFeel.DefaultLookAndFeel lookAndFeel;
        internal DevExpress.XtraEditors.LabelControl messageLabel;
        internal System.Windows.Forms.Panel topPanel;
        internal DevExpress.XtraEditors.PictureEdit logoPicture;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
            this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.lookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.messageLabel = new DevExpress.XtraEditors.LabelControl();
            this.topPanel = new System.Windows.Forms.Panel();
            this.logoPicture = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(41, 98);
            this.progressBar.Name = "pbProgressBar";
            this.progressBar.Properties.LookAndFeel.SkinName = "ProgressSkin";
            this.progressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.progressBar.Size = new System.Drawing.Size(354, 27);
            this.progressBar.TabIndex = 0;
            // 
            // lookAndFeel
            // 
            this.lookAndFeel.LookAndFeel.SkinName = "DefaultSkin";
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.messageLabel.Location = new System.Drawing.Point(41, 79);
            this.messageLabel.Name = "lblProgressMessage";
            this.messageLabel.Size = new System.Drawing.Size(354, 13);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "Progress Message";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.logoPicture);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "pnlHeader";
            this.topPanel.Size = new System.Drawing.Size(435, 56);
            this.topPanel.TabIndex = 7;
            // 
            // logoPicture
            // 
            this.logoPicture.BackColor = System.Drawing.Color.Transparent;
            this.logoPicture.EditValue = ((object)(resources.GetObject("picLogo.EditValue")));
            this.logoPicture.Location = new System.Drawing.Point(41, 2);
            this.logoPicture.Name = "picLogo";
            this.logoPicture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.logoPicture.Properties.Appearance.Options.UseBackColor = true;
            this.logoPicture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.logoPicture.Properties.ShowMenu = false;
            this.logoPicture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.logoPicture.Size = new System.Drawing.Size(353, 53);
            this.logoPicture.TabIndex = 6;
            // 
            // Progress
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(435, 166);
            this.ControlBox = false;
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "DefaultSkin";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
