/*
 * A small topmost prompt that collects one line of text. The user types into InputTextBox, and OK
 * copies that text into EnteredText and sets DialogResult to OK. There is no control box and no
 * cancel button, so OK is the form's only close button, and a caller reads EnteredText once
 * ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENROZA.OutlookDrop.Common;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Act.Framework;
namespace RENROZA.OutlookDrop.Forms
{
    internal class InputDialog : global::DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Stays null until OkButton_Click runs. It then holds a snapshot of InputTextBox.Text from
        /// that moment, which may be empty.
        /// </summary>
        internal string EnteredText;
        internal System.ComponentModel.IContainer Components;
        internal global::DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
        internal global::DevExpress.XtraEditors.LabelControl PromptLabel;
        internal global::System.Windows.Forms.Panel HeaderPanel;
        internal global::DevExpress.XtraEditors.PictureEdit LogoPicture;
        internal global::DevExpress.XtraEditors.TextEdit InputTextBox;
        internal global::DevExpress.XtraEditors.SimpleButton OkButton;
        
        internal InputDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// The text is copied before DialogResult is set, because setting it closes a dialog shown
        /// with ShowDialog.
        /// </summary>
        internal void OkButton_Click(object sender, System.EventArgs e)
        {
            this.EnteredText = this.InputTextBox.Text;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputDialog));
            this.LookAndFeel = new global::DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.PromptLabel = new global::DevExpress.XtraEditors.LabelControl();
            this.HeaderPanel = new global::System.Windows.Forms.Panel();
            this.LogoPicture = new global::DevExpress.XtraEditors.PictureEdit();
            this.InputTextBox = new global::DevExpress.XtraEditors.TextEdit();
            this.OkButton = new global::DevExpress.XtraEditors.SimpleButton();
            this.HeaderPanel.SuspendLayout();
            this.LogoPicture.Properties.BeginInit();
            this.InputTextBox.Properties.BeginInit();
            this.SuspendLayout();
            this.LookAndFeel.LookAndFeel.SkinName = "Office 2013";
            this.PromptLabel.AutoSizeMode = global::DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.PromptLabel.Location = new global::System.Drawing.Point(40, 80);
            this.PromptLabel.Name = "lblMessage";
            this.PromptLabel.Size = new global::System.Drawing.Size(354, 13);
            this.PromptLabel.TabIndex = 3;
            this.PromptLabel.Text = "Куда вы хотите сохранить сообщения";
            this.HeaderPanel.Controls.Add(this.LogoPicture);
            this.HeaderPanel.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new global::System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "pnlHeader";
            this.HeaderPanel.Size = new global::System.Drawing.Size(435, 56);
            this.HeaderPanel.TabIndex = 2;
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
            this.LogoPicture.TabIndex = 0;
            this.InputTextBox.Location = new global::System.Drawing.Point(41, 99);
            this.InputTextBox.Name = "txtLocation";
            this.InputTextBox.Size = new global::System.Drawing.Size(354, 20);
            this.InputTextBox.TabIndex = 0;
            this.OkButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.Location = new global::System.Drawing.Point(310, 135);
            this.OkButton.Name = "btnOk";
            this.OkButton.Size = new global::System.Drawing.Size(84, 33);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            this.Appearance.BackColor = global::System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(435, 190);
            this.ControlBox = false;
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.InputTextBox);
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.PromptLabel);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.LookAndFeel.SkinName = "Office 2013";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OutlookMessageLocationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.HeaderPanel.ResumeLayout(false);
            this.LogoPicture.Properties.EndInit();
            this.InputTextBox.Properties.EndInit();
            this.ResumeLayout(false);
        }
    }
}
