/*
 * Shows a fixed-size dialog with ACTFM.Svr under a caption built from AppInfo.AppnameShort, plus
 * three buttons whose click handlers only set DialogResult. On a form opened with ShowDialog that
 * assignment closes it, and the caller then reads Yes, Ignore or No. The control box is hidden, so
 * there is no title-bar close button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Base;
using RENROZA.OutlookDrop.Common;
using DevExpress.LookAndFeel;
using Act.Framework;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
namespace RENROZA.OutlookDrop.Forms
{
    public class DatabaseSetup : global::DevExpress.XtraEditors.XtraForm
    {
        internal System.ComponentModel.IContainer Components;
        internal global::DevExpress.XtraEditors.LabelControl AppNameLabel;
        internal global::DevExpress.XtraEditors.LabelControl UserNameLabel;
        internal global::DevExpress.XtraEditors.SimpleButton YesButton;
        internal global::DevExpress.XtraEditors.SimpleButton IgnoreButton;
        internal global::DevExpress.XtraEditors.SimpleButton NoButton;
        internal global::DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
        internal global::System.Windows.Forms.Panel HeaderPanel;
        internal global::DevExpress.XtraEditors.PictureEdit LogoPicture;
        
        /// <summary>
        /// InitializeComponent must run first, since it creates the labels whose designer
        /// placeholder text the next lines overwrite.
        /// </summary>
        internal DatabaseSetup(ActFramework ACTFM)
        {
            this.InitializeComponent();
            this.Text = string.Format("{0} Message Save: System Information", AppInfo.AppnameShort);
            this.UserNameLabel.Text = ACTFM.Svr;
            this.AppNameLabel.Text = string.Format("{0} Message Save Database:", AppInfo.AppnameShort);
        }
        
        private void Yes_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
        }
        
        /// <summary>
        /// Wired to IgnoreButton, captioned "No Database". It returns Ignore rather than No, so
        /// callers test for Ignore to detect that choice.
        /// </summary>
        private void No_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
        }
        
        /// <summary>
        /// Wired to NoButton, captioned "Cancel", and returns No. That button has TabIndex 0, so it
        /// holds focus when the form opens.
        /// </summary>
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSetup));
            this.AppNameLabel = new global::DevExpress.XtraEditors.LabelControl();
            this.UserNameLabel = new global::DevExpress.XtraEditors.LabelControl();
            this.YesButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.IgnoreButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.NoButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.LookAndFeel = new global::DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.HeaderPanel = new global::System.Windows.Forms.Panel();
            this.LogoPicture = new global::DevExpress.XtraEditors.PictureEdit();
            this.HeaderPanel.SuspendLayout();
            this.LogoPicture.Properties.BeginInit();
            this.SuspendLayout();
            this.AppNameLabel.Location = new global::System.Drawing.Point(12, 104);
            this.AppNameLabel.Name = "lblName";
            this.AppNameLabel.Size = new global::System.Drawing.Size(56, 13);
            this.AppNameLabel.TabIndex = 2;
            this.AppNameLabel.Text = "NameLabel";
            this.UserNameLabel.Location = new global::System.Drawing.Point(12, 73);
            this.UserNameLabel.Name = "lblProvider";
            this.UserNameLabel.Size = new global::System.Drawing.Size(46, 13);
            this.UserNameLabel.TabIndex = 1;
            this.UserNameLabel.Text = "SqlServer";
            this.YesButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.YesButton.Location = new global::System.Drawing.Point(372, 160);
            this.YesButton.Name = "btnYes";
            this.YesButton.Size = new global::System.Drawing.Size(91, 32);
            this.YesButton.TabIndex = 4;
            this.YesButton.Text = "Yes";
            this.YesButton.Click += new System.EventHandler(this.Yes_Click);
            this.IgnoreButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.IgnoreButton.Location = new global::System.Drawing.Point(14, 160);
            this.IgnoreButton.Name = "No";
            this.IgnoreButton.Size = new global::System.Drawing.Size(120, 32);
            this.IgnoreButton.TabIndex = 3;
            this.IgnoreButton.Text = "No Database";
            this.IgnoreButton.Click += new System.EventHandler(this.No_Click);
            this.NoButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.NoButton.Location = new global::System.Drawing.Point(140, 160);
            this.NoButton.Name = "Cancel";
            this.NoButton.Size = new global::System.Drawing.Size(120, 32);
            this.NoButton.TabIndex = 0;
            this.NoButton.Text = "Cancel";
            this.NoButton.Click += new System.EventHandler(this.Cancel_Click);
            this.LookAndFeel.LookAndFeel.SkinName = "Office 2013";
            this.HeaderPanel.Controls.Add(this.LogoPicture);
            this.HeaderPanel.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new global::System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "pnlHeader";
            this.HeaderPanel.Size = new global::System.Drawing.Size(477, 56);
            this.HeaderPanel.TabIndex = 7;
            this.LogoPicture.BackColor = global::System.Drawing.SystemColors.Control;
            this.LogoPicture.EditValue = resources.GetObject("pictureEdit.EditValue");
            this.LogoPicture.Location = new global::System.Drawing.Point(62, 2);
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
            this.ClientSize = new global::System.Drawing.Size(477, 204);
            this.ControlBox = false;
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.NoButton);
            this.Controls.Add(this.IgnoreButton);
            this.Controls.Add(this.YesButton);
            this.Controls.Add(this.UserNameLabel);
            this.Controls.Add(this.AppNameLabel);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseSetup";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.HeaderPanel.ResumeLayout(false);
            this.LogoPicture.Properties.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
