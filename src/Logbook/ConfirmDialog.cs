using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// Asks before logbook data is deleted. It lists the flights concerned and, on yes, deletes
    /// either the whole flights (MODE.LOGS) or only their recorded landings (MODE.LANDINGS).
    /// </summary>
    public partial class ConfirmDialog : Form
    {
        public enum MODE { LOGS, LANDINGS }

        /// <summary>
        /// The flights that are listed and deleted. For LANDINGS only those with a recording.
        /// </summary>
        private List<LogEntry> entries = new List<LogEntry>();
        private MODE mode;

        // Moving this form
        private bool _Moving = false;
        private Point _Offset;

        public ConfirmDialog(List<LogEntry> todelete, MODE mode)
        {
            InitializeComponent();
            this.mode = mode;

            //moving
            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            foreach (LogEntry entry in todelete)
            {
                // A row whose guid no longer resolves gives a null entry, which is skipped.
                if (entry == null || (mode == MODE.LANDINGS && entry.RecordedLanding == null))
                    continue;
                entries.Add(entry);
                string text = entry.aircraft + ": " + entry.departure.location + " " + entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm") +
                    " - " + entry.arrival.location + " " + entry.arrival.timestamp.ToString("yyyy-MM-dd HH:mm");
                if (mode == MODE.LANDINGS)
                    text = text + " (" + Path.GetFileName(entry.RecordedLanding) + ")";
                lbEntries.Items.Add(text);
            }

            if (mode == MODE.LOGS)
            {
                lblTop.Text = "Delete flights";
                lblQuestion.Text = "Delete these " + entries.Count + " flights with their route, screenshots, comments and landing?";
            }
            else
            {
                lblTop.Text = "Delete landings";
                lblQuestion.Text = "Delete the recorded landings of these " + entries.Count + " flights?";
            }
            buttonYes.Enabled = entries.Count > 0;
        }

        private void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            _Moving = true;
            _Offset = new Point(e.X, e.Y);
        }

        private void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                Point newlocation = this.Location;
                newlocation.X += (e.X - _Offset.X);
                newlocation.Y += (e.Y - _Offset.Y);
                this.Location = newlocation;
            }
        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            _Moving = false;
        }

        /// <summary>
        /// LOGS removes each flight with all its rows and its landing file. LANDINGS deletes the
        /// landing file and the flight's recording rows, the same way resuming a flight does.
        /// </summary>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            foreach (LogEntry entry in entries)
            {
                if (mode == MODE.LOGS)
                {
                    Definitions.Instance.RemoveEntryFromLog(entry.guid);
                }
                else
                {
                    if (File.Exists(entry.RecordedLanding)) File.Delete(entry.RecordedLanding);
                    Definitions.Instance.logBook.RemoveRecordingFromLog(entry.guid);
                }
            }
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
