/*
 * A topmost message box that shows caller-supplied text and returns either Yes and No, or OK only,
 * through DialogResult. The constructor picks the button set by hiding the others. Each click
 * handler only sets DialogResult, which closes the form when it was shown with ShowDialog. No
 * close box is shown, so in the form's own UI a visible button is the way out.
 */
using System;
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
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
namespace RENROZA.OutlookDrop.Forms
{
    public class MessageBoxEx : global::DevExpress.XtraEditors.XtraForm
    {
        internal System.ComponentModel.IContainer Components;
        internal global::DevExpress.XtraEditors.LabelControl MessageLabel;
        internal global::DevExpress.XtraEditors.SimpleButton YesButton;
        internal global::DevExpress.XtraEditors.SimpleButton NoButton;
        internal global::DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
        internal global::System.Windows.Forms.Panel HeaderPanel;
        internal global::DevExpress.XtraEditors.PictureEdit LogoPicture;
        internal global::DevExpress.XtraEditors.SimpleButton OkButton;
        
        /// <summary>
        /// With isOKButtonOnly false only Yes and No are shown; OK, which shares No's location, is
        /// hidden.
        /// </summary>
        internal MessageBoxEx(string messageText, bool isOKButtonOnly)
        {
            this.InitializeComponent();
            // The label is fixed at 453 by 81 pixels with AutoSizeMode None and top alignment, so
            // the form does not resize to fit a long message.
            this.MessageLabel.Text = messageText;
            // With isOKButtonOnly true, Yes and No are hidden and only OK remains, sitting where
            // No would be; its handler returns OK.
            if (isOKButtonOnly)
            {
                this.NoButton.Visible = false;
                this.YesButton.Visible = false;
            }
            else
            {
                this.OkButton.Visible = false;
            }
        }
        
        private void btnYes_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
        }
        
        private void btnNo_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }
        
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxEx));
            this.MessageLabel = new global::DevExpress.XtraEditors.LabelControl();
            this.YesButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.NoButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.LookAndFeel = new global::DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.HeaderPanel = new global::System.Windows.Forms.Panel();
            this.LogoPicture = new global::DevExpress.XtraEditors.PictureEdit();
            this.OkButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.HeaderPanel.SuspendLayout();
            this.LogoPicture.Properties.BeginInit();
            this.SuspendLayout();
            this.MessageLabel.Appearance.TextOptions.VAlignment = global::DevExpress.Utils.VertAlignment.Top;
            this.MessageLabel.AutoSizeMode = global::DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.MessageLabel.Location = new global::System.Drawing.Point(12, 77);
            this.MessageLabel.Name = "lblName";
            this.MessageLabel.Size = new global::System.Drawing.Size(453, 81);
            this.MessageLabel.TabIndex = 2;
            this.MessageLabel.Text = "NameLabel";
            this.YesButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.YesButton.Location = new global::System.Drawing.Point(277, 184);
            this.YesButton.Name = "btnYes";
            this.YesButton.Size = new global::System.Drawing.Size(91, 32);
            this.YesButton.TabIndex = 4;
            this.YesButton.Text = "Yes";
            this.YesButton.Click += new System.EventHandler(this.btnYes_Click);
            this.NoButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.NoButton.Location = new global::System.Drawing.Point(374, 184);
            this.NoButton.Name = "btnNo";
            this.NoButton.Size = new global::System.Drawing.Size(91, 32);
            this.NoButton.TabIndex = 3;
            this.NoButton.Text = "No";
            this.NoButton.Click += new System.EventHandler(this.btnNo_Click);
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
            this.OkButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.Location = new global::System.Drawing.Point(374, 184);
            this.OkButton.Name = "btnOk";
            this.OkButton.Size = new global::System.Drawing.Size(91, 32);
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.btnOk_Click);
            this.Appearance.BackColor = global::System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(477, 228);
            this.ControlBox = false;
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.NoButton);
            this.Controls.Add(this.YesButton);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxEx";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.HeaderPanel.ResumeLayout(false);
            this.LogoPicture.Properties.EndInit();
            this.ResumeLayout(false);
        }
    }
}
