using System;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Asked by the main window before it closes. The main window ignores the dialog result, so
    /// the answer is passed on here: Yes shuts the program down, No or X keeps it running.
    /// </summary>
    public partial class QuitDialog : Form
    {
        private Point _Offset;
        private bool _Moving = false;

        public QuitDialog()
        {
            InitializeComponent();

            // The Save button is enabled while the current position can be saved; whether it was
            // saved already is not known here.
            if (MainDialog.Instance.SavePossible)
                lblQuestion.Text = "The current position can still be saved." + Environment.NewLine + "Do you really want to quit?";

            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            Close();
            // The main window shows this dialog from its FormClosing handler and can't be closed
            // again before that handler has returned, so ShutDown waits for the timer.
            shutDownTimer.Start();
        }

        private void shutDownTimer_Tick(object sender, EventArgs e)
        {
            // Still modal: ShowDialog, and with it the main window's FormClosing handler, has not
            // returned yet (under Mono the dialog is already hidden inside its modal loop).
            if (Modal) return;
            shutDownTimer.Stop();
            MainDialog.Instance.ShutDown();
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            Close();
            MainDialog.Instance.DontShutDown();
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
    }
}
