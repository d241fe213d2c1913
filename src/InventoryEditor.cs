/*
 * Lets the user move cargo objects between a list of loadable objects and a tree of payload
 * stations, with every change made through MainDialog.Instance. A one-second timer keeps the list
 * in step with MainDialog.Instance.cargoToLoad and rebuilds the tree if it has no nodes. Load and
 * Unload call the main dialog and then rebuild the tree, while the mouse wheel edits weights in
 * place. Selecting a list entry starts a jumping object, which closing stops. Dragging the header
 * panel or its two labels moves the borderless window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    public partial class InventoryEditor : Form
    {
        /// <summary>
        /// Started in the Load handler and disposed in buttonClose_Click, so ticks run only while
        /// the form is open.
        /// </summary>
        private Timer updateTimer;
        /// <summary>
        /// Receives each weight set by wheeling over the list, keyed by the object's title.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        /// <summary>
        /// Pointer position at MouseDown, relative to the control that was pressed; _Moving stays
        /// true until MouseUp.
        /// </summary>
        private Point _Offset;
        private bool _Moving = false;

        public InventoryEditor()
        {
            InitializeComponent();
            this.Load += new System.EventHandler(this.InventoryEditor_Load);

            this.lblTop.Text = "";

            this.updateTimer = new Timer();
            this.updateTimer.Interval = 1000;
            this.updateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);

            // The header panel and both labels share one set of drag handlers. The control that
            // gets MouseDown keeps mouse capture, so later moves report coordinates relative to
            // that same control.
            this.pnlTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseUp);
            this.lbSetDb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseDown);
            this.lbSetDb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseMove);
            this.lbSetDb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainDialog_MouseUp);

            // Wheel events on these two controls change the selected entry's weight.
            this.lbLoadableObjects.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.LbLoadableObjects_MouseWheel);
            this.tvPayloadStations.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.TvPayloadStations_MouseWheel);

        }

        private void InventoryEditor_Load(object sender, EventArgs e)
        {
            updateTimer.Start();

            PopulateInventoryTree();
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Works on a copy of the dictionary values. Missing objects are added, then entries no
            // longer present are removed, with matching done by ObjectPosition equality.
            List<ObjectPosition> opList = new List<ObjectPosition>();
            opList.AddRange(MainDialog.Instance.cargoToLoad.Values);

            foreach (ObjectPosition op in opList)
            {
                if (!lbLoadableObjects.Items.Contains(op))
                    lbLoadableObjects.Items.Add(op);
            }

            // Removals are collected first, because changing Items while enumerating it throws.
            List<ObjectPosition> toRemove = new List<ObjectPosition>();
            foreach (ObjectPosition op in lbLoadableObjects.Items)
            {
                if (!opList.Contains(op))
                    toRemove.Add(op);
            }

            foreach (ObjectPosition op in toRemove)
            {
                lbLoadableObjects.Items.Remove(op);
            }

            // The timer rebuilds the tree only when it is empty, so it does not refresh station
            // weights changed elsewhere.
            if (tvPayloadStations.Nodes.Count == 0) PopulateInventoryTree();


        }

        /// <summary>
        /// Builds one root node per station tagged with its PayloadStation, and one child per
        /// attached item tagged with its InventoryItem. The handlers tell stations from items by
        /// whether Parent is null. Clearing the nodes drops the current selection.
        /// </summary>
        private void PopulateInventoryTree()
        {
            tvPayloadStations.Nodes.Clear();

            foreach (PayloadStation ps in MainDialog.Instance.payloadStations.Values)
            {
                TreeNode psNode = new TreeNode($"{ps.stationName} ({Math.Round(ps.currentStationWeight)}lb)");
                psNode.Tag = ps;
                foreach (InventoryItem item in ps.attachedItems)
                {
                    TreeNode itemNode = new TreeNode($"{item.simObjectTitle} ({Math.Round(item.weight)}lb)");
                    itemNode.Tag = item;

                    psNode.Nodes.Add(itemNode);
                }
                tvPayloadStations.Nodes.Add(psNode);
            }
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
                // Example: a press at (100, 20) and a move to (130, 25) shift the window 30 right
                // and 5 down.
                newlocation.X += e.X - _Offset.X;
                newlocation.Y += e.Y - _Offset.Y;
                this.Location = newlocation;
            }
        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            // Null arguments are passed because buttonClose_Click does not read them.
            buttonClose_Click(null, null);
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The jumping object started from the list is stopped and the update timer released
            // before the form closes; lblClose routes here too.
            MainDialog.Instance.StopJumpingObject();
            updateTimer.Dispose();
            this.Close();
        }


        private void ibAddObject_Click(object sender, EventArgs e)
        {
            // Loading needs both a list selection and a root (station) node; otherwise the click
            // does nothing.
            if (lbLoadableObjects.SelectedItem != null && tvPayloadStations.SelectedNode!=null && tvPayloadStations.SelectedNode.Parent == null)
            {
                ObjectPosition op = (ObjectPosition)lbLoadableObjects.SelectedItem;
                PayloadStation ps = (PayloadStation)tvPayloadStations.SelectedNode.Tag;

                MainDialog.Instance.LoadPayloadItem(ps, op);

                PopulateInventoryTree();
            }
        }

        private void ibRemoveObject_Click(object sender, EventArgs e)
        {
            // Unloading needs an item node, meaning a node that has a parent station.
            if(tvPayloadStations.SelectedNode!=null && tvPayloadStations.SelectedNode.Parent !=null)
            {
                // The radio buttons share groupBox1, so at most one is checked. rb0, or no check
                // at all, leaves 0. rb270 starts checked.
                double direction = 0.0;
                if (rb22p5.Checked) direction = 22.5;
                if (rb45.Checked) direction = 45.0;
                if (rb67p5.Checked) direction = 67.5;
                if (rb90.Checked) direction = 90.0;
                if (rb112p5.Checked) direction = 112.5;
                if (rb135.Checked) direction = 135.0;
                if (rb157p5.Checked) direction = 157.5;
                if (rb180.Checked) direction = 180.0;
                if (rb202p5.Checked) direction = 202.5;
                if (rb225.Checked) direction = 225.0;
                if (rb247p5.Checked) direction = 247.5;
                if (rb270.Checked) direction = 270.0;
                if (rb292p5.Checked) direction = 292.5;
                if (rb315.Checked) direction = 315.0;
                if (rb337p5.Checked) direction = 337.5;

                // The chosen direction is turned by 90 degrees and wrapped: 315 becomes 405, then
                // 45. 270 becomes exactly 360, which is kept because only values above 360 wrap.
                direction += 90;
                if (direction > 360) direction -= 360;
                PayloadStation ps = (PayloadStation)tvPayloadStations.SelectedNode.Parent.Tag;
                InventoryItem iItem = (InventoryItem)tvPayloadStations.SelectedNode.Tag;

                // Distance in feet, limited by the control to 0–2000 in steps of 10 and defaulting
                // to 50.
                double distance = Convert.ToDouble(nudDistance.Value);


                MainDialog.Instance.UnLoadPayloadItem(ps, iItem, direction, distance);

                PopulateInventoryTree();
            }
        }

        private void TvPayloadStations_MouseWheel(object sender, MouseEventArgs e)
        {
            int delta = 5;


            // The step depends on where the pointer is across the tree: 1000 in the left third,
            // 100 in the middle third, 5 in the right third. With a width of 438, e.X 200 falls in
            // the middle third and gives 100.
            if (e.X < tvPayloadStations.Width / 3)
            {
                delta = 1000;
            }
            else if (e.X < tvPayloadStations.Width * 2 / 3)
            {
                delta = 100;
            }

            if (tvPayloadStations.SelectedNode != null && tvPayloadStations.SelectedNode.Parent != null)
            {
                PayloadStation ps = (PayloadStation)tvPayloadStations.SelectedNode.Parent.Tag;
                InventoryItem iItem = (InventoryItem)tvPayloadStations.SelectedNode.Tag;

                // Wheeling up adds the step; wheeling down subtracts it, with a floor of 0.
                if (e.Delta > 0)
                {
                    iItem.weight += delta;
                }
                else
                {
                    iItem.weight -= delta;
                    if (iItem.weight < 0) iItem.weight = 0;
                }

                // The station total is recomputed before the main dialog's total. Node texts are
                // then edited in place rather than rebuilt, so the selection survives.
                ps.UpdateWeight();
                MainDialog.Instance.UpdateWeight();
                tvPayloadStations.SelectedNode.Parent.Text = $"{ps.stationName} ({Math.Round(ps.currentStationWeight)}lb)";
                tvPayloadStations.SelectedNode.Text = $"{iItem.simObjectTitle} ({Math.Round(iItem.weight)}lb)";
            }
        }

        private void LbLoadableObjects_MouseWheel(object sender, MouseEventArgs e)
        {
            int delta = 5;


            // Same three-zone step as the tree: 1000, 100 or 5 by horizontal pointer position.
            if (e.X < lbLoadableObjects.Width / 3)
            {
                delta = 1000;
            }
            else if (e.X < lbLoadableObjects.Width * 2 / 3)
            {
                delta = 100;
            }

            if (lbLoadableObjects.SelectedItem != null)
            {
                ObjectPosition op = (ObjectPosition)lbLoadableObjects.SelectedItem;

                if (e.Delta > 0)
                {
                    op.weight += delta;
                }
                else
                {
                    op.weight -= delta;
                    if (op.weight < 0) op.weight = 0;
                }

                // The new weight is stored in the profile under the object's title.
                profile.AddSimoWeight(op.title, op.weight);

                // Writing the same object back into its slot makes the ListBox redraw its text.
                lbLoadableObjects.Items[lbLoadableObjects.SelectedIndex] = op;
            }
        }

        private void lbLoadableObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection change moves the jumping object to the new entry. Clearing the
            // selection stops it.
            if (lbLoadableObjects.SelectedItem != null)
            {
                MainDialog.Instance.StartJumpingObject((ObjectPosition)lbLoadableObjects.SelectedItem);
            }
            else
            {
                MainDialog.Instance.StopJumpingObject();
            }
        }

    }
}
