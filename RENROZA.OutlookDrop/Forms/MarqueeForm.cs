/*
 * A topmost wait window with no buttons, showing a message and an indeterminate progress bar. The
 * caller constructs it with the first message and toggles the animation with StartMarquee and
 * StopMarquee. While work runs, the caller replaces the text with UpdateMessage, and it must close
 * the form itself because there is no control box or button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
namespace RENROZA.OutlookDrop.Forms
{
    public class MarqueeForm : global::DevExpress.XtraEditors.XtraForm
    {
        internal System.ComponentModel.IContainer Components;
        internal global::DevExpress.XtraEditors.LabelControl MessageLabel;
        internal global::DevExpress.XtraEditors.MarqueeProgressBarControl ProgressBar;
        internal global::DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
        internal global::System.Windows.Forms.Panel HeaderPanel;
        internal global::DevExpress.XtraEditors.PictureEdit LogoPicture;
        
        public MarqueeForm(string message)
        {
            this.InitializeComponent();
            this.MessageLabel.Text = message;
        }
        
        public void StartMarquee()
        {
            this.ProgressBar.Properties.Stopped = false;
        }
        
        public void StopMarquee()
        {
            this.ProgressBar.Properties.Stopped = true;
        }
        
        /// <summary>
        /// DoEvents pumps pending window messages so the new text paints even while the caller
        /// keeps the UI thread busy. It also lets other queued input and events run re-entrantly at
        /// this point.
        /// </summary>
        public void UpdateMessage(string message)
        {
            this.MessageLabel.Text = message;
            System.Windows.Forms.Application.DoEvents();
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarqueeForm));
            this.MessageLabel = new global::DevExpress.XtraEditors.LabelControl();
            this.ProgressBar = new global::DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.LookAndFeel = new global::DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.HeaderPanel = new global::System.Windows.Forms.Panel();
            this.LogoPicture = new global::DevExpress.XtraEditors.PictureEdit();
            this.ProgressBar.Properties.BeginInit();
            this.HeaderPanel.SuspendLayout();
            this.LogoPicture.Properties.BeginInit();
            this.SuspendLayout();
            this.MessageLabel.AutoSizeMode = global::DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.MessageLabel.Location = new global::System.Drawing.Point(41, 78);
            this.MessageLabel.Name = "lblMessage";
            this.MessageLabel.Size = new global::System.Drawing.Size(354, 13);
            this.MessageLabel.TabIndex = 3;
            this.MessageLabel.Text = "Please wait...";
            this.ProgressBar.EditValue = "";
            this.ProgressBar.Location = new global::System.Drawing.Point(41, 98);
            this.ProgressBar.Name = "marqueeProgressBar";
            this.ProgressBar.LookAndFeel.SkinName = "Office 2013";
            this.ProgressBar.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ProgressBar.Size = new global::System.Drawing.Size(354, 27);
            this.ProgressBar.TabIndex = 4;
            this.HeaderPanel.Controls.Add(this.LogoPicture);
            this.HeaderPanel.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new global::System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "pnlHeader";
            this.HeaderPanel.Size = new global::System.Drawing.Size(435, 56);
            this.HeaderPanel.TabIndex = 6;
            this.LogoPicture.BackColor = global::System.Drawing.SystemColors.Control;
            this.LogoPicture.EditValue = resources.GetObject("pictureEdit.EditValue");
            this.LogoPicture.Location = new global::System.Drawing.Point(41, 2);
            this.LogoPicture.Name = "pictureEdit";
            this.LogoPicture.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.LogoPicture.Properties.Appearance.Options.UseBackColor = true;
            this.LogoPicture.Properties.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LogoPicture.Properties.ShowMenu = false;
            this.LogoPicture.Properties.SizeMode = global::DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.LogoPicture.Size = new global::System.Drawing.Size(353, 53);
            this.LogoPicture.TabIndex = 6;
            this.Appearance.BackColor = global::System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(435, 164);
            this.ControlBox = false;
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageSaveMarqueeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ProgressBar.Properties.EndInit();
            this.HeaderPanel.ResumeLayout(false);
            this.LogoPicture.Properties.EndInit();
            this.ResumeLayout(false);
        }
    }
}
