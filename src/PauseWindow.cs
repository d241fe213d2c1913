/*
 * Shows a borderless, always-on-top PAUSED window that can be dragged by its top bar or title, or
 * closed with its X label. The mouse handlers share _Moving and _Offset: a press records the grab
 * point, each move shifts the window by the pointer's distance from it, and a release ends the
 * drag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Shown by the main window while the simulator is paused; the main window closes it again
    /// when the simulation resumes or the simulator quits.
    /// </summary>
    public partial class PauseWindow : Form
    {
        private Point _Offset;
        private bool _Moving = false;

        public PauseWindow()
        {
            InitializeComponent();

            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            // The title label lies over the panel and takes its own mouse events, so drags started
            // on it need the same handlers.
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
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
                // For example, grabbing at (10, 5) and moving to (14, 3) shifts the window by (4,
                // -2), which puts the grab point back under the pointer.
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

        private void lblClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
