using System;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Tells that a "fly there" transfer needs a departure gate, as the aircraft has no gate of its own.
    /// </summary>
    public partial class FlightPlanDialog : Form
    {
        public FlightPlanDialog()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
