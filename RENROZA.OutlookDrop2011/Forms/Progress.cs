/*
 * Shows a fixed dialog with a message label and a progress bar, whose range and starting position
 * come from the constructor and which callers then advance during long work. Position updates
 * outside the current range are dropped, and the two range setters widen the opposite bound when
 * needed, so each setter leaves the minimum no greater than the maximum. Message updates always
 * pump the message queue so that the label repaints while the caller keeps the UI thread busy.
 */
using System;
using System.Windows.Forms;
using Drawing = System.Drawing;

namespace RENROZA.OutlookDrop.Forms
{
    public partial class Progress : DevExpress.XtraEditors.XtraForm
    {
        public Progress(int minimum, int maximum, int position, string messageText)
            : base()
        {
            InitializeComponent();

            progressBar.Properties.Minimum = minimum;
            progressBar.Properties.Maximum = maximum;
            progressBar.Position = position;
            // Repaints at once, so the starting position is drawn before any work begins.
            progressBar.Update();
            messageLabel.Text = messageText;
        }
        /// <summary>
        /// Updates the progress bar position
        /// </summary>
        /// <param name="position"></param>
        /// <param name="isDoEvents"></param>
        public void UpdateProgressPosition(int position, bool isDoEvents)
        {
            // The bounds are inclusive: with a range of 0 to 100, a position of 101 or -1 returns
            // without moving the bar and without pumping events.
            if (position < progressBar.Properties.Minimum || position > progressBar.Properties.Maximum)
            {
                //Out of bounds given
                return;
            }

            progressBar.Position = position;
            progressBar.Update();

            // Pumping lets the form redraw and handle queued input while the caller loops on the
            // UI thread.
            if (isDoEvents)
            {
                Application.DoEvents();
            }
        }     
        /// <summary>
        /// Updates the message text
        /// </summary>
        /// <param name="messageText"></param>
        public void UpdateMessageText(string messageText)
        {
            messageLabel.Text = messageText;
            // Unlike position updates, this pumps events on every call.
            Application.DoEvents();
        }
        /// <summary>
        /// Sets the progress bar minimum
        /// </summary>
        /// <param name="minimum"></param>
        public void SetMinimum(int minimum)
        {
            // Example: with a maximum of 100, SetMinimum(150) first raises the maximum to 150, so
            // the range collapses to 150 to 150.
            if (minimum > progressBar.Properties.Maximum)
            {
                progressBar.Properties.Maximum = minimum;
            }
            progressBar.Properties.Minimum = minimum;
        }
        /// <summary>
        /// Sets the progress bar maximum
        /// </summary>
        /// <param name="maximum"></param>
        public void SetMaximum(int maximum)
        {
            // Mirror of SetMinimum: with a minimum of 10, SetMaximum(5) first lowers the minimum
            // to 5.
            if(maximum < progressBar.Properties.Minimum)
            {
                progressBar.Properties.Minimum = maximum;
            }
            progressBar.Properties.Maximum = maximum;
        }  
    }
}
