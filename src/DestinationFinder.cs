using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Finds airports around the user's current position, either within a flight time at the
    /// aircraft's estimated cruise speed or within a distance, with a runway in the given length
    /// range. The ranges are kept in the profile (D*). The result can be shown in Google Earth,
    /// which reloads the destinations file every second, so a new search shows up there as well.
    /// </summary>
    public partial class DestinationFinder : Form
    {
        private Definitions profile = Definitions.Instance;
        private KML.KmlHandler myKmlHandler = new KML.KmlHandler();
        private List<AirportInformation> airports = new List<AirportInformation>();
        private bool geStarted = false;
        private Point _Offset;
        private bool _Moving = false;

        public DestinationFinder()
        {
            InitializeComponent();

            // NumericUpDown.Value throws outside Minimum..Maximum, so the stored values must lie
            // within the designer's ranges.
            nudTimeFrom.Value = Convert.ToDecimal(profile.DTimeFrom);
            nudTimeTo.Value = Convert.ToDecimal(profile.DTimeTo);
            nudDistanceFrom.Value = Convert.ToDecimal(profile.DDistanceFrom);
            nudDistanceTo.Value = Convert.ToDecimal(profile.DDistanceTo);
            nudRwLenFrom.Value = Convert.ToDecimal(profile.DRwLenFrom);
            nudRwLenTo.Value = Convert.ToDecimal(profile.DRwLenTo);
            cbAddonOnly.Checked = profile.AddonDestinationsOnly;
            lblCruise.Text = "Cruise speed: " + Math.Round(CruiseSpeed()).ToString() + " kn";

            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
        }

        /// <summary>
        /// The aircraft's estimated cruise speed in knots, 0 while unknown.
        /// </summary>
        private double CruiseSpeed()
        {
            GeoLocation pos = MainDialog.Instance.userPosition;
            return pos != null ? pos.CruiseSpeed : 0;
        }

        private void StoreSettings()
        {
            profile.DTimeFrom = Convert.ToDouble(nudTimeFrom.Value);
            profile.DTimeTo = Convert.ToDouble(nudTimeTo.Value);
            profile.DDistanceFrom = Convert.ToDouble(nudDistanceFrom.Value);
            profile.DDistanceTo = Convert.ToDouble(nudDistanceTo.Value);
            profile.DRwLenFrom = Convert.ToDouble(nudRwLenFrom.Value);
            profile.DRwLenTo = Convert.ToDouble(nudRwLenTo.Value);
            profile.AddonDestinationsOnly = cbAddonOnly.Checked;
        }

        private void buttonFindTime_Click(object sender, EventArgs e)
        {
            double speed = CruiseSpeed();
            if (speed <= 0)
            {
                TimedMessage tm = new TimedMessage("The cruise speed of this aircraft is unknown!", 2);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
                return;
            }
            // minutes at knots give nautical miles, e.g. 30 to 90 min at 120 kn is 60 to 180 nm
            FindDestinations(Convert.ToDouble(nudTimeFrom.Value) * speed / 60, Convert.ToDouble(nudTimeTo.Value) * speed / 60);
        }

        private void buttonFindDistance_Click(object sender, EventArgs e)
        {
            FindDestinations(Convert.ToDouble(nudDistanceFrom.Value), Convert.ToDouble(nudDistanceTo.Value));
        }

        /// <summary>
        /// Lists the airports between minNm and maxNm from the user, nearest first, with the
        /// flight time when the cruise speed is known.
        /// </summary>
        private void FindDestinations(double minNm, double maxNm)
        {
            StoreSettings();
            GeoLocation pos = MainDialog.Instance.userPosition;
            if (pos == null) return;
            double speed = pos.CruiseSpeed;
            lblCruise.Text = "Cruise speed: " + Math.Round(speed).ToString() + " kn";

            if (profile.AddonDestinationsOnly)
                airports = profile.GetClosestAddonAirports(pos, minNm, maxNm, Convert.ToInt32(profile.DRwLenFrom), Convert.ToInt32(profile.DRwLenTo));
            else
                airports = profile.GetClosestAirports(pos, minNm, maxNm, Convert.ToInt32(profile.DRwLenFrom), Convert.ToInt32(profile.DRwLenTo));

            airports.Sort(delegate (AirportInformation x, AirportInformation y)
            {
                return GeoCalc.distanceFeet(pos, x.MyLocation).CompareTo(GeoCalc.distanceFeet(pos, y.MyLocation));
            });
            dgvDestinations.Rows.Clear();
            foreach (AirportInformation airport in airports)
            {
                double feet = GeoCalc.distanceFeet(pos, airport.MyLocation);
                object distance = new Distance(feet);
                if (speed > 0) distance = new TimeDistance(feet, feet / Definitions.NmInFeet / speed * 60);
                dgvDestinations.Rows.Add(airport.icao, airport.description, distance, new Bearing(GeoCalc.degreeBearing(pos, airport.MyLocation)));
            }
            lblFound.Text = airports.Count.ToString() + " airports found";

            if (geStarted) myKmlHandler.KmlExportDestinations(pos, airports);
        }

        private void buttonGoogleEarth_Click(object sender, EventArgs e)
        {
            GeoLocation pos = MainDialog.Instance.userPosition;
            if (pos == null) return;
            try
            {
                myKmlHandler.KmlExportDestinations(pos, airports);
                string loopFile = myKmlHandler.KmlDestinationLiveLoop(pos);
                // Google Earth reloads the destinations itself, so it is only opened again when
                // it is no longer running.
                if (!geStarted || !profile.isProcessRunning("googleearth"))
                    Process.Start(loopFile);
                geStarted = true;
            }
            catch
            {
                MessageBox.Show("Opening Google Earth failed!");
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DestinationFinder_FormClosed(object sender, FormClosedEventArgs e)
        {
            StoreSettings();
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
