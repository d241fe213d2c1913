using System;
using System.Drawing;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Lists the saved aircraft positions so one can be picked from a sortable table instead of
    /// the combo box. The chosen guid goes back to the combo named by ORIGIN. The window keeps one
    /// instance and its heights in the profile (SppSize*), as the logbook editor does.
    /// </summary>
    public partial class SelectPosition : Form
    {
        public enum ORIGIN { MainDialog, DbePageOne, DbePageFour }

        private static SelectPosition instance;
        private Definitions profile = Definitions.Instance;
        private ORIGIN origin;

        private Point _Offset;
        private bool _Moving = false;
        private bool _Resizing = false;
        private int _SizeForm, _SizePanel, _SizeDGV;

        private SelectPosition()
        {
            InitializeComponent();
            Size = new Size(Size.Width, profile.SppSizeForm);
            panel1.Size = new Size(panel1.Size.Width, profile.SppSizePanel);
            dgvPositions.Size = new Size(dgvPositions.Size.Width, profile.SppSizeDGV);
            PlaceBelowGrid();

            //moving
            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            //resizing
            this.dragPanel.MouseDown += new MouseEventHandler(this.Resizing_MouseDown);
            this.dragPanel.MouseMove += new MouseEventHandler(this.Resizing_MouseMove);
            this.dragPanel.MouseUp += new MouseEventHandler(this.Resizing_MouseUp);
            this.dragPanel.Cursor = Cursors.SizeNS;
        }

        /// <summary>
        /// Created on first access; closing the window clears it, so the next access builds a new
        /// one.
        /// </summary>
        public static SelectPosition Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SelectPosition();
                }
                return instance;
            }
        }

        /// <summary>
        /// Fills the table with the saved positions and remembers which combo gets the choice.
        /// </summary>
        public void Initialize(ORIGIN origin)
        {
            this.origin = origin;
            dgvPositions.Rows.Clear();
            foreach (AircraftPosition pos in profile.database.positions)
            {
                dgvPositions.Rows.Add(pos.guid, pos.title, pos.description,
                    pos.airport != null ? pos.airport.icao : "", pos.gate != null ? pos.gate.name : "", pos.timestamp);
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            if (dgvPositions.SelectedRows.Count == 0) return;
            string guid = dgvPositions.SelectedRows[0].Cells[0].Value.ToString();
            switch (origin)
            {
                case ORIGIN.MainDialog:
                    MainDialog.Instance.SelectAircraft(guid);
                    break;
                case ORIGIN.DbePageOne:
                    DatabaseEditor.Instance.SelectAircraftPageOne(guid);
                    break;
                case ORIGIN.DbePageFour:
                    DatabaseEditor.Instance.SelectAircraftPageFour(guid);
                    break;
            }
            Close();
        }

        private void dgvPositions_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // -1 is the header row, which sorts instead.
            if (e.RowIndex >= 0) buttonSelect_Click(sender, e);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SelectPosition_FormClosed(object sender, FormClosedEventArgs e)
        {
            instance = null;
        }

        private void PlaceBelowGrid()
        {
            buttonPanel.Location = new Point(buttonPanel.Location.X, dgvPositions.Location.Y + dgvPositions.Size.Height + 6);
            dragPanel.Location = new Point(dragPanel.Location.X, buttonPanel.Location.Y + buttonPanel.Size.Height + 1);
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

        private void Resizing_MouseDown(object sender, MouseEventArgs e)
        {
            _Resizing = true;
            _SizeForm = Size.Height;
            _SizePanel = panel1.Size.Height;
            _SizeDGV = dgvPositions.Size.Height;

            // the buttons and the handle stay hidden while the table is dragged
            buttonPanel.Visible = false;
            dragPanel.Visible = false;
        }

        private void Resizing_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Resizing)
            {
                // e.Y is how far the pointer went below the hidden handle; all three heights grow
                // by it.
                Size = new Size(Size.Width, _SizeForm + e.Y);
                panel1.Size = new Size(panel1.Size.Width, _SizePanel + e.Y);
                dgvPositions.Size = new Size(dgvPositions.Size.Width, _SizeDGV + e.Y);
            }
        }

        private void Resizing_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Resizing)
            {
                // kept in the profile for the next time the window opens
                profile.SppSizeDGV = dgvPositions.Size.Height;
                profile.SppSizeForm = Size.Height;
                profile.SppSizePanel = panel1.Size.Height;

                PlaceBelowGrid();
                buttonPanel.Visible = true;
                dragPanel.Visible = true;
                _Resizing = false;
            }
        }
    }
}
