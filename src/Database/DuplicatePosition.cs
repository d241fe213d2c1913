using System;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Tells that another saved aircraft already stands at the arrival gate, so the transfer is refused.
    /// </summary>
    public partial class DuplicatePosition : Form
    {
        public DuplicatePosition()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
