using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// Lists the comments of one flight and lets the user add, change and delete them. The
    /// exports find a comment by its timestamp (departure, arrival, a screenshot), so every such
    /// moment of the flight is listed, with an empty comment where none is stored yet.
    /// </summary>
    public partial class LogComments : Form
    {
        private Definitions profile = Definitions.Instance;
        private LogEntry entry;
        /// <summary>
        /// The listed comments in time order; index i belongs to list row i.
        /// </summary>
        private List<LogComment> comments;

        // Moving this form
        private bool _Moving = false;
        private Point _Offset;

        public LogComments(LogEntry entry)
        {
            InitializeComponent();
            this.entry = entry;

            //moving
            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lbSetDb.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lbSetDb.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lbSetDb.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            lbSetDb.Text = entry.aircraft + ": " + entry.departure.location + " - " + entry.arrival.location;

            comments = profile.GetComments(entry);
            AddMoment(entry.departure.timestamp, null);
            AddMoment(entry.arrival.timestamp, null);
            if (entry.screenshots != null)
            {
                foreach (ScreenShot shot in entry.screenshots)
                {
                    AddMoment(shot.timeStamp, shot);
                }
            }
            comments.Sort();
            ShowComments(0);
        }

        /// <summary>
        /// Makes sure a comment with this timestamp is listed; a new one stays empty until saved.
        /// </summary>
        private void AddMoment(DateTime time, ScreenShot shot)
        {
            LogComment comment = comments.Find(c => c.scTimestamp.Equals(time));
            if (comment == null)
            {
                comment = new LogComment(entry.guid, time, "");
                comments.Add(comment);
            }
            if (shot != null)
                comment.shot = shot;
        }

        private void ShowComments(int selected)
        {
            lbComments.Items.Clear();
            foreach (LogComment comment in comments)
            {
                string moment = comment.shot != null ? "Screenshot" : "Comment";
                if (comment.scTimestamp.Equals(entry.departure.timestamp)) moment = "Departure " + entry.departure.location;
                if (comment.scTimestamp.Equals(entry.arrival.timestamp)) moment = "Arrival " + entry.arrival.location;
                lbComments.Items.Add(comment.scTimestamp.ToString("yyyy-MM-dd HH:mm:ss") + "  " + moment + ": " + comment.comment.Replace("\r\n", " "));
            }
            if (selected < lbComments.Items.Count)
                lbComments.SelectedIndex = selected;
        }

        private void lbComments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbComments.SelectedIndex >= 0)
                tbComment.Text = comments[lbComments.SelectedIndex].comment;
        }

        /// <summary>
        /// Stores the text as the selected moment's comment, replacing any stored one. An empty
        /// text deletes it.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            int index = lbComments.SelectedIndex;
            if (index < 0)
                return;
            LogComment comment = comments[index];
            comment.comment = tbComment.Text;
            if (comment.comment.Length > 0)
                profile.AddCommentToLogbook(comment);
            else
                profile.RemoveCommentFromLogbook(comment);
            ShowComments(index);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int index = lbComments.SelectedIndex;
            if (index < 0)
                return;
            LogComment comment = comments[index];
            profile.RemoveCommentFromLogbook(comment);
            comment.comment = "";
            ShowComments(index);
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

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
