/*
 * Shows a fixed, borderless-control, top-most dialog centered on screen, with a skinned progress
 * bar under a message label and a picture strip. Callers construct it with a range, a start
 * position and a message, then call UpdateProgressPosition and UpdateMessageText as work advances.
 * Both update methods can call Application.DoEvents, so the window can repaint and handle input
 * even while the caller's loop keeps the thread busy. SetMinimum and SetMaximum change the range
 * one bound at a time and keep the minimum from exceeding the maximum.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

#endregion

namespace RENROZA.OutlookDrop.Forms
{
    public class Progress : XtraForm
    {
        public Progress( int minimum, int maximum, int position, string messageText )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Handles pending window messages once the controls exist, before the caller's range
            // and text are applied.
            Application.DoEvents();

            ProgressBar.Properties.Minimum = minimum;
            ProgressBar.Properties.Maximum = maximum;
            ProgressBar.Position = position;

            // Update repaints the bar at once instead of waiting for the message loop.
            ProgressBar.Update();

            this.MessageLabel.Text = messageText;
        }

        public void UpdateProgressPosition( int position, bool isDoEvents )
        {
            // A position outside the current range is ignored, not clamped: with range 0..10,
            // position 11 returns and leaves the bar as it was.
            if ( ( position < ProgressBar.Properties.Minimum ) || ( position > ProgressBar.Properties.Maximum ) )
            {
                return;
            }

            ProgressBar.Position = position;
            ProgressBar.Update();

            // When false, only the bar repaints, and other pending messages such as clicks wait
            // for the next pump.
            if ( isDoEvents )
            {
                Application.DoEvents();
            }
        }

        public void UpdateMessageText( string messageText )
        {
            this.MessageLabel.Text = messageText;
            // Unlike UpdateProgressPosition, a text change always pumps messages.
            Application.DoEvents();
        }

        /// <summary>
        /// Example: on range 0..10, SetMinimum(15) first raises the maximum to 15 and then sets the
        /// minimum, leaving 15..15.
        /// </summary>
        public void SetMinimum( int minimum )
        {
            // If minimum is greater than the maximum, we need to increase the maximum
            //	before setting the minimum to a greater value.
            if ( minimum > ProgressBar.Properties.Maximum )
            {
                ProgressBar.Properties.Maximum = minimum;
            }
            ProgressBar.Properties.Minimum = minimum;
        }

        /// <summary>
        /// Example: on range 0..10, SetMaximum(-5) first lowers the minimum to -5, leaving -5..-5.
        /// </summary>
        public void SetMaximum( int maximum )
        {
            if ( maximum < ProgressBar.Properties.Minimum )
            {
                // If maximum is less than the minimum, we need to decrease the minimum
                //	before setting the maximum to a lesser value.
                ProgressBar.Properties.Minimum = maximum;
            }
            ProgressBar.Properties.Maximum = maximum;
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( Components != null )
                {
                    Components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer Generated Code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Progress));
            this.ProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.DefaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel( this.Components );
            this.MessageLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.Picture = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize) (this.ProgressBar.Properties)).BeginInit();
            this.TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.Picture.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // ProgressBar
            //
            this.ProgressBar.Location = new System.Drawing.Point( 41, 98 );
            this.ProgressBar.Name = "progressBar";
            this.ProgressBar.Properties.LookAndFeel.SkinName = "ProgressBarSkin";
            this.ProgressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ProgressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            this.ProgressBar.Size = new System.Drawing.Size( 354, 27 );
            this.ProgressBar.TabIndex = 0;
            //
            // DefaultLookAndFeel
            //
            this.DefaultLookAndFeel.LookAndFeel.SkinName = "ApplicationSkin";
            //
            // MessageLabel
            //
            this.MessageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.MessageLabel.Location = new System.Drawing.Point( 41, 79 );
            this.MessageLabel.Name = "labelStatus";
            this.MessageLabel.Size = new System.Drawing.Size( 354, 13 );
            this.MessageLabel.TabIndex = 1;
            this.MessageLabel.Text = "EmailDrop Outlook process is uploading.";
            //
            // TopPanel
            //
            this.TopPanel.Controls.Add( this.Picture );
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point( 0, 0 );
            this.TopPanel.Name = "panelControl1";
            this.TopPanel.Size = new System.Drawing.Size( 435, 56 );
            this.TopPanel.TabIndex = 7;
            //
            // Picture
            //
            this.Picture.Cursor = System.Windows.Forms.Cursors.Default;
            this.Picture.EditValue =
                ( (object) ( resources.GetObject( "pictureBoxToolboxImage.EditValue" ) ) );
            this.Picture.Location = new System.Drawing.Point( 41, 2 );
            this.Picture.Name = "pictureBoxToolboxImage";
            this.Picture.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Picture.Properties.Appearance.Options.UseBackColor = true;
            this.Picture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Picture.Properties.ShowMenu = false;
            this.Picture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.Picture.Size = new System.Drawing.Size( 353, 53 );
            this.Picture.TabIndex = 6;
            //
            // Progress
            //
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 435, 166 );
            this.ControlBox = false;
            this.Controls.Add( this.TopPanel );
            this.Controls.Add( this.MessageLabel );
            this.Controls.Add( this.ProgressBar );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ( ( System.Drawing.Icon ) ( resources.GetObject( "$this.Icon" ) ) );
            this.LookAndFeel.SkinName = "ApplicationSkin";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ProgressBar.Properties.EndInit();
            this.TopPanel.ResumeLayout( false );
            this.Picture.Properties.EndInit();
            this.ResumeLayout( false );
        }
        /// <summary>
        /// Owns DefaultLookAndFeel, which InitializeComponent creates inside this container, and
        /// Dispose releases it.
        /// </summary>
        internal System.ComponentModel.IContainer Components;
        internal DevExpress.XtraEditors.ProgressBarControl ProgressBar;
        internal DevExpress.LookAndFeel.DefaultLookAndFeel DefaultLookAndFeel;
        internal DevExpress.XtraEditors.LabelControl MessageLabel;
        internal System.Windows.Forms.Panel TopPanel;
        internal DevExpress.XtraEditors.PictureEdit Picture;

        #endregion
    }
}
