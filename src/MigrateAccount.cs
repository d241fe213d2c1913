using System;
using System.Drawing;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Shown at start when stored paths begin with another user account's documents folder. Yes
    /// rewrites that folder to the current one in the saved flight files and in the logbook's
    /// recordings and screenshots; the files themselves are not moved. No leaves everything as it
    /// is, so the question comes again at the next start.
    /// </summary>
    public partial class MigrateAccount : Form
    {
        private Definitions profile = Definitions.Instance;
        private string oldAccountPath;
        private string newAccountPath;
        private Point _Offset;
        private bool _Moving = false;

        public MigrateAccount(string oldAccountPath)
        {
            InitializeComponent();
            this.oldAccountPath = oldAccountPath;
            newAccountPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            lblQuestion.Text = "Saved flights, landing recordings and screenshots are stored with the documents folder of another user account:" +
                Environment.NewLine + oldAccountPath + Environment.NewLine + Environment.NewLine +
                "Change them to your documents folder?" + Environment.NewLine + newAccountPath;

            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            foreach (AircraftPosition pos in profile.database.positions)
            {
                MovePath(pos);
            }
            if (profile.database.defaultVehicle != null) MovePath(profile.database.defaultVehicle);
            profile.logBook.UpdateAccountPath(oldAccountPath, newAccountPath);
            profile.WritePositionDatabase(true);
            Close();
        }

        /// <summary>
        /// Replaces the old account folder at the start of the flight file path, compared without
        /// regard to case as the start-up check does.
        /// </summary>
        private void MovePath(AircraftPosition pos)
        {
            if (pos.flightFile != null && pos.flightFile.StartsWith(oldAccountPath, StringComparison.OrdinalIgnoreCase))
                pos.flightFile = newAccountPath + pos.flightFile.Substring(oldAccountPath.Length);
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            Close();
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
