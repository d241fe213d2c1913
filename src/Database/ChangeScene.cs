using System;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Moves one static object from its scene to another scene of the database.
    /// </summary>
    public partial class ChangeScene : Form
    {
        private Definitions profile = Definitions.Instance;
        private string sceneGuid;
        private ObjectPosition op;

        public ChangeScene()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists every scene except the object's own one.
        /// </summary>
        public void Initialize(string sceneGuid, ObjectPosition op)
        {
            this.sceneGuid = sceneGuid;
            this.op = op;
            lblObject.Text = "Move \"" + op.DisplayStr + "\" to scene:";
            foreach (Scene scene in profile.database.scenes)
            {
                if (!scene.guid.Equals(sceneGuid))
                    cbScenes.Items.Add(new ComboItem(scene.guid, scene.title));
            }
            if (cbScenes.Items.Count > 0)
                cbScenes.SelectedIndex = 0;
            buttonMove.Enabled = cbScenes.Items.Count > 0;
        }

        /// <summary>
        /// The object joins the chosen scene before it leaves the old one, whose removal saves the
        /// database. It is removed from the simulator, so it comes back with its new scene's state.
        /// </summary>
        private void buttonMove_Click(object sender, EventArgs e)
        {
            Scene target = profile.GetScene(((ComboItem)cbScenes.SelectedItem).guid);
            MainDialog.Instance.RemoveOneModel(op.guid);
            target.scenery.Add(op);
            profile.RemoveSceneryFromDataBase(sceneGuid, op.guid);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
