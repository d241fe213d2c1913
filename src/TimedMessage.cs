using System;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Helpers
{
    /// <summary>
    /// A small borderless message that closes itself after the given number of seconds. The
    /// countdown starts when the form is shown, so ShowDialog holds the caller for that long.
    /// </summary>
    public partial class TimedMessage : Form
    {
        public TimedMessage(string text, int seconds)
        {
            InitializeComponent();
            lblMessage.Text = text;
            closeTimer.Interval = seconds * 1000;
        }

        private void TimedMessage_Shown(object sender, EventArgs e)
        {
            closeTimer.Start();
        }

        /// <summary>
        /// Under Mono a Close() while a later modal window is open on top does not end this
        /// ShowDialog, so the timer keeps trying until the form is gone.
        /// </summary>
        private void closeTimer_Tick(object sender, EventArgs e)
        {
            Close();
            if (!Visible)
                closeTimer.Stop();
        }
    }
}
