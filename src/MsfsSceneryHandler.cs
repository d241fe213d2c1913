using System;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Reads airport and gate data from the scenery of Microsoft Flight Simulator. This build works
    /// with Prepar3D, which has no such data to read: once shown, the handler reports the airport
    /// as scanned straight away, and the caller closes it and shows the gates it already has.
    /// </summary>
    public class MsfsSceneryHandler : Form
    {
        public delegate void ItemSceneryScanned(string icao);

        public event ItemSceneryScanned SceneryScanned;
        public event EventHandler StartupComplete;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (StartupComplete != null)
                StartupComplete(this, EventArgs.Empty);
        }

        public void UpdateAirportData(AirportInformation ap)
        {
            if (SceneryScanned != null)
                SceneryScanned(ap == null ? "" : ap.icao);
        }

        public void GetAllAirports()
        {
            if (SceneryScanned != null)
                SceneryScanned("");
        }
    }
}
