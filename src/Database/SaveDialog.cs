using System;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Shown when read-only mode is switched off: the changes made meanwhile are only in memory.
    /// They are either written to the database file or dropped by reading the file back.
    /// </summary>
    public partial class SaveDialog : Form
    {
        private Definitions profile = Definitions.Instance;

        public SaveDialog()
        {
            InitializeComponent();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            profile.WritePositionDatabase(false);
            Close();
        }

        /// <summary>
        /// The models in the simulator may show the dropped changes, so they are all removed and
        /// created again from the file's data.
        /// </summary>
        private void buttonDiscard_Click(object sender, EventArgs e)
        {
            profile.ReadPositionDatabase();
            MainDialog.Instance.RemoveAllModels();
            MainDialog.Instance.ReloadPositionCombobox();
            Close();
        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
