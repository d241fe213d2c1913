using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Edits the waypoint route of one static object: one row per waypoint, with latitude and
    /// longitude in degrees, altitude in feet and speed in knots.
    /// </summary>
    public partial class RouteEditor : Form
    {
        private Definitions profile = Definitions.Instance;
        private string sceneGuid;
        private string objGuid;

        public RouteEditor()
        {
            InitializeComponent();
        }

        public void Initialize(string sceneGuid, string objGuid, List<ObjectWaypoint> route)
        {
            this.sceneGuid = sceneGuid;
            this.objGuid = objGuid;
            if (route != null)
            {
                foreach (ObjectWaypoint wp in route)
                    dgvRoute.Rows.Add(wp.latitude, wp.longitude, wp.altitude, wp.speed);
            }
        }

        /// <summary>
        /// Appends the user's current position as a waypoint.
        /// </summary>
        private void buttonAddPosition_Click(object sender, EventArgs e)
        {
            GeoLocation loc = MainDialog.Instance.userPosition;
            if (loc != null)
                dgvRoute.Rows.Add(loc.Latitude, loc.Longitude, loc.Altitude, 0.0);
        }

        /// <summary>
        /// Saves the rows as the route, an empty cell counting as 0; no rows removes the route.
        /// The object is removed from the simulator so it is created again with its new route.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            List<ObjectWaypoint> route = new List<ObjectWaypoint>();
            foreach (DataGridViewRow row in dgvRoute.Rows)
            {
                if (row.IsNewRow) continue;
                ObjectWaypoint wp = new ObjectWaypoint();
                wp.latitude = CellValue(row, 0);
                wp.longitude = CellValue(row, 1);
                wp.altitude = CellValue(row, 2);
                wp.speed = CellValue(row, 3);
                route.Add(wp);
            }
            profile.UpdateObjectRouteInDataBase(sceneGuid, objGuid, route);
            MainDialog.Instance.RemoveOneModel(objGuid);
            Close();
        }

        private double CellValue(DataGridViewRow row, int column)
        {
            object value = row.Cells[column].Value;
            return (value is double) ? (double)value : 0;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
