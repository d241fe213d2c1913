/*
 * Shows a borderless settings window for the Google Earth live view. The constructor loads each
 * control from the Definitions profile, and each event handler then writes the user's change
 * straight back into that profile. Checkboxes and radio buttons report through Click, number boxes
 * through ValueChanged and the remote path through TextChanged, so setting Checked in code never
 * runs their handlers. Start and Stop both call MainDialog.Instance.ToggleGeLive and keep just one
 * of the two buttons enabled. Three mouse handlers share a drag flag and an offset to move the
 * form from its title area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft.KML {
    /// <summary>
    /// Borderless dialog that writes every change straight into the shared Definitions profile.
    /// There is no OK or Cancel, so closing keeps whatever was changed.
    /// </summary>
    public class GoogleEarthStarter : Form {

        /// <summary>
        /// Read once when the form is built, and every handler below writes into this same object,
        /// so a change is stored as soon as its control reports it.
        /// </summary>
        Definitions profile = Definitions.Instance;
        /// <summary>
        /// Holds the cursor position within the pressed title control at MouseDown. _Moving is true
        /// only between MouseDown and MouseUp.
        /// </summary>
        private System.Drawing.Point _Offset;
        private bool _Moving = false;

        private System.ComponentModel.IContainer components = null;
        private ColorDialog colorDialog1;
        private Panel pnlTop;
        private Label lblClose;
        private Label lblTop;
        private PictureBox pictureBox3;
        private Panel panel1;
        private CheckBox cbAutoStart;
        private ResizeIconButton buttonClose;
        private ResizeIconButton bStop;
        private ResizeIconButton bStart;
        private CheckBox cbGeSeparate;
        private TextBox tbRemotePath;
        private Label label40;
        private TextBox tbKMLPath;
        private Label label34;
        private Button bChangeKml;
        private Label label35;
        private NumericUpDown nudKmlSeconds;
        private Label label2;
        private NumericUpDown nudFollowAlt;
        private CheckBox cbFollowMe;
        private RadioButton rbModels;
        private RadioButton rbIcons;
        private CheckBox cbLabels;
        private Label label1;
        private NumericUpDown nudModelScale;


        public GoogleEarthStarter() {
            InitializeComponent();

            // Setting Text raises TextChanged, so tbRemotePath_TextChanged stores the loaded path
            // back unchanged.
            tbRemotePath.Text = profile.GeRemotePath;
            tbKMLPath.Text = profile.GeLivePath;
            // NumericUpDown.Value throws if the stored value is outside Minimum..Maximum (here
            // 1..60). Setting it also fires ValueChanged, which writes the same value back.
            nudKmlSeconds.Value = Convert.ToDecimal(profile.GeLiveInterval);

            // The form has no system title bar, so the top panel and its title label act as the
            // drag handle.
            pnlTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            pnlTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            pnlTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);
            lblTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            lblTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            lblTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);

            cbGeSeparate.Checked = profile.GeIsNetworked;
            // The handler is wired to Click, not CheckedChanged, so setting Checked does not run
            // it. It is called here so that tbRemotePath.Enabled matches the loaded setting.
            cbGeSeparate_CheckedChanged(null, null);

            // Setting Checked does not raise Click, so these assignments only show the stored
            // values and write nothing back.
            cbAutoStart.Checked = profile.GeAutoStart;

            cbFollowMe.Checked = profile.GeFollowMe;
            // The range is 1..9999, labelled km, and Value throws for a stored altitude outside
            // it.
            nudFollowAlt.Value = Convert.ToDecimal(profile.GeFollowAltitude);
            // rbIcons is checked by default. Checking rbModels unchecks it, since both share one
            // container.
            rbModels.Checked = profile.GeUseAircraft3DModels;
            cbLabels.Checked = profile.GeShowAircraftLabels;
            // The range is 0.1..9, and a stored size outside it throws here.
            nudModelScale.Value = Convert.ToDecimal(profile.GeAircraftModelSize);

            // ToggleGeLive flips the state rather than setting it. Only one of Start or Stop may
            // be enabled, so that each click toggles in the intended direction.
            if (MainDialog.Instance.geLiveActive) {
                bStart.Enabled = false;
                bStop.Enabled = true;
            }
            else {
                bStart.Enabled = true;
                bStop.Enabled = false;
            }
        }


        private void bChangeKml_Click(object sender, EventArgs e) {

            var fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK) {
                tbKMLPath.Text = fbd.SelectedPath;
                // tbKMLPath is read-only, so this is the only way to change the path. Cancel
                // leaves it unchanged.
                profile.GeLivePath = tbKMLPath.Text;
            }
        }

        private void nudKmlSeconds_ValueChanged(object sender, EventArgs e) {
            // Convert.ToInt32 rounds a decimal to the nearest whole number with ties to even, so
            // 2.5 would become 2.
            profile.GeLiveInterval = Convert.ToInt32(nudKmlSeconds.Value);
        }


        private void tbRemotePath_TextChanged(object sender, EventArgs e) {
            // This runs on every keystroke, so the profile holds partial text while the user is
            // still typing.
            profile.GeRemotePath = tbRemotePath.Text;
        }

        /// <summary>
        /// It is wired to Click, and a CheckBox flips Checked before raising Click, so this reads
        /// the new state. Both arguments are ignored, which lets the constructor call it with
        /// nulls.
        /// </summary>
        private void cbGeSeparate_CheckedChanged(object sender, EventArgs e) {
            profile.GeIsNetworked = cbGeSeparate.Checked;
            if (profile.GeIsNetworked) { // Google Earth on another computer
                tbRemotePath.Enabled = true;
            }
            else {// Google Earth on the same computer
                tbRemotePath.Enabled = false;
            }
        }

        /// <summary>
        /// After this, the next toggle can only come from Stop, which keeps the buttons in step
        /// with the live view state.
        /// </summary>
        private void bStart_Click(object sender, EventArgs e) {
            bStart.Enabled = false;
            bStop.Enabled = true;
            MainDialog.Instance.ToggleGeLive();

        }

        private void bStop_Click(object sender, EventArgs e) {
            bStart.Enabled = true;
            bStop.Enabled = false;
            MainDialog.Instance.ToggleGeLive();
        }


        private void buttonClose_Click(object sender, EventArgs e) {

            // No save step is needed, since each setting was already written by its own handler.
            this.Close();

        }

        private void cbAutoStart_CheckedChanged(object sender, EventArgs e) {
            profile.GeAutoStart = cbAutoStart.Checked;

        }

        private void lblClose_Click(object sender, EventArgs e) {

            this.Close();

        }


        /// <summary>
        /// pnlTop and lblTop share this handler. e.X and e.Y are relative to whichever of them was
        /// pressed.
        /// </summary>
        private void MainDialog_MouseDown(object sender, MouseEventArgs e) {
            this._Moving = true;
            _Offset = new System.Drawing.Point(e.X, e.Y);
        }

        private void MainDialog_MouseMove(object sender, MouseEventArgs e) {
            if (_Moving) {
                System.Drawing.Point new_location = this.Location;
                // The offset is in the pressed control's coordinates, which move with the form.
                // Pressing at (10,5) and moving to (30,8) shifts the form by (20,3).
                new_location.X += e.X - _Offset.X;
                new_location.Y += e.Y - _Offset.Y;
                this.Location = new_location;
            }
        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e) {
            if (_Moving) {
                _Moving = false;
            }
        }

        private void nudFollowAlt_ValueChanged(object sender, EventArgs e) {
            // The altitude is stored as a double, and the form labels its unit km.
            profile.GeFollowAltitude = Convert.ToDouble(nudFollowAlt.Value);
        }

        private void cbLabels_Click(object sender, EventArgs e) {
            profile.GeShowAircraftLabels = cbLabels.Checked;
        }

        private void nudModelScale_ValueChanged(object sender, EventArgs e) {
            // The value moves in steps of 0.1 between 0.1 and 9 and is shown with one decimal
            // place.
            profile.GeAircraftModelSize = Convert.ToDouble(nudModelScale.Value);
        }

        /// <summary>
        /// Both radio handlers read rbModels.Checked, because a click on either updates both
        /// buttons.
        /// </summary>
        private void rbIcons_Click(object sender, EventArgs e) {
            profile.GeUseAircraft3DModels = rbModels.Checked;
        }

        private void rbModels_Click(object sender, EventArgs e) {
            profile.GeUseAircraft3DModels = rbModels.Checked;
        }

        private void cbFollowMe_Click(object sender, EventArgs e) {
            profile.GeFollowMe = cbFollowMe.Checked;
        }

        /// <summary>
        /// base.Dispose also disposes the child controls added in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This sets designer defaults (interval 2, altitude 500, scale 1, icons checked) that the
        /// constructor then replaces with profile values. It also fixes the numeric ranges the
        /// stored settings must fall within. panel1 starts at y=45, directly below the
        /// 45-pixel-high pnlTop.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleEarthStarter));
            this.colorDialog1 = new ColorDialog();
            this.pnlTop = new Panel();
            this.lblClose = new Label();
            this.lblTop = new Label();
            this.pictureBox3 = new PictureBox();
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.label1 = new Label();
            this.nudFollowAlt = new NumericUpDown();
            this.cbAutoStart = new CheckBox();
            this.buttonClose = new ResizeIconButton();
            this.bStop = new ResizeIconButton();
            this.bStart = new ResizeIconButton();
            this.cbGeSeparate = new CheckBox();
            this.tbRemotePath = new TextBox();
            this.label40 = new Label();
            this.tbKMLPath = new TextBox();
            this.label34 = new Label();
            this.bChangeKml = new Button();
            this.label35 = new Label();
            this.nudKmlSeconds = new NumericUpDown();
            this.cbLabels = new CheckBox();
            this.nudModelScale = new NumericUpDown();
            this.rbIcons = new RadioButton();
            this.rbModels = new RadioButton();
            this.cbFollowMe = new CheckBox();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            this.nudFollowAlt.BeginInit();
            this.nudKmlSeconds.BeginInit();
            this.nudModelScale.BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.White;
            this.pnlTop.BorderStyle = BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.lblClose);
            this.pnlTop.Controls.Add(this.lblTop);
            this.pnlTop.Controls.Add(this.pictureBox3);
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new Padding(4, 5, 4, 5);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(898, 45);
            this.pnlTop.TabIndex = 26;
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new Font("Consolas", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblClose.ForeColor = Color.FromArgb(255, 90, 0);
            this.lblClose.Location = new System.Drawing.Point(861, 6);
            this.lblClose.Margin = new Padding(4, 0, 4, 0);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new Size(25, 28);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new EventHandler(this.lblClose_Click);
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblTop.Location = new System.Drawing.Point(64, 9);
            this.lblTop.Margin = new Padding(4, 0, 4, 0);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new Size(291, 25);
            this.lblTop.TabIndex = 1;
            this.lblTop.Text = "Google Earth Live View Settings";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = WhereAreMyAircraft.Properties.Resources.WAMA_GEPos;
            this.pictureBox3.Location = new System.Drawing.Point(8, 0);
            this.pictureBox3.Margin = new Padding(4, 5, 4, 5);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(40, 42);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.Transparent;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.nudFollowAlt);
            this.panel1.Controls.Add(this.cbAutoStart);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.bStop);
            this.panel1.Controls.Add(this.bStart);
            this.panel1.Controls.Add(this.cbGeSeparate);
            this.panel1.Controls.Add(this.tbRemotePath);
            this.panel1.Controls.Add(this.label40);
            this.panel1.Controls.Add(this.tbKMLPath);
            this.panel1.Controls.Add(this.label34);
            this.panel1.Controls.Add(this.bChangeKml);
            this.panel1.Controls.Add(this.label35);
            this.panel1.Controls.Add(this.nudKmlSeconds);
            this.panel1.Controls.Add(this.cbLabels);
            this.panel1.Controls.Add(this.nudModelScale);
            this.panel1.Controls.Add(this.rbIcons);
            this.panel1.Controls.Add(this.rbModels);
            this.panel1.Controls.Add(this.cbFollowMe);
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Margin = new Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(898, 348);
            this.panel1.TabIndex = 27;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(294, 134);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(30, 20);
            this.label2.TabIndex = 46;
            this.label2.Text = "km";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(569, 135);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(132, 20);
            this.label1.TabIndex = 51;
            this.label1.Text = "Model/Icon scale:";
            // 
            // nudFollowAlt
            // 
            this.nudFollowAlt.Location = new System.Drawing.Point(222, 134);
            this.nudFollowAlt.Margin = new Padding(6, 8, 6, 8);
            this.nudFollowAlt.Maximum = 9999M;
            this.nudFollowAlt.Minimum = 1M;
            this.nudFollowAlt.Name = "nudFollowAlt";
            this.nudFollowAlt.Size = new Size(60, 26);
            this.nudFollowAlt.TabIndex = 44;
            this.nudFollowAlt.Value = 500M;
            this.nudFollowAlt.ValueChanged += new EventHandler(this.nudFollowAlt_ValueChanged);
            // 
            // cbAutoStart
            // 
            this.cbAutoStart.ImeMode = ImeMode.NoControl;
            this.cbAutoStart.Location = new System.Drawing.Point(28, 6);
            this.cbAutoStart.Name = "cbAutoStart";
            this.cbAutoStart.RightToLeft = RightToLeft.Yes;
            this.cbAutoStart.Size = new Size(370, 42);
            this.cbAutoStart.TabIndex = 43;
            this.cbAutoStart.Text = "Start Google Earth automatically";
            this.cbAutoStart.UseVisualStyleBackColor = true;
            this.cbAutoStart.Click += new EventHandler(this.cbAutoStart_CheckedChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = Color.Gainsboro;
            this.buttonClose.BorderWidth = 2;
            this.buttonClose.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonClose.FlatAppearance.BorderSize = 2;
            this.buttonClose.FlatStyle = FlatStyle.Flat;
            this.buttonClose.Location = new System.Drawing.Point(741, 283);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(106, 45);
            this.buttonClose.TabIndex = 42;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // bStop
            // 
            this.bStop.BackColor = Color.Gainsboro;
            this.bStop.BorderWidth = 2;
            this.bStop.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bStop.FlatAppearance.BorderSize = 2;
            this.bStop.FlatStyle = FlatStyle.Flat;
            this.bStop.Location = new System.Drawing.Point(441, 274);
            this.bStop.Name = "bStop";
            this.bStop.Size = new Size(174, 63);
            this.bStop.TabIndex = 41;
            this.bStop.Text = "Stop GE Live View";
            this.bStop.UseVisualStyleBackColor = false;
            this.bStop.Click += new EventHandler(this.bStop_Click);
            // 
            // bStart
            // 
            this.bStart.BackColor = Color.Gainsboro;
            this.bStart.BorderWidth = 2;
            this.bStart.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bStart.FlatAppearance.BorderSize = 2;
            this.bStart.FlatStyle = FlatStyle.Flat;
            this.bStart.Location = new System.Drawing.Point(201, 274);
            this.bStart.Name = "bStart";
            this.bStart.Size = new Size(174, 63);
            this.bStart.TabIndex = 40;
            this.bStart.Text = "Start GE Live View";
            this.bStart.UseVisualStyleBackColor = false;
            this.bStart.Click += new EventHandler(this.bStart_Click);
            // 
            // cbGeSeparate
            // 
            this.cbGeSeparate.ImeMode = ImeMode.NoControl;
            this.cbGeSeparate.Location = new System.Drawing.Point(52, 182);
            this.cbGeSeparate.Name = "cbGeSeparate";
            this.cbGeSeparate.RightToLeft = RightToLeft.Yes;
            this.cbGeSeparate.Size = new Size(346, 26);
            this.cbGeSeparate.TabIndex = 39;
            this.cbGeSeparate.Text = "Google Earth is run on a separate computer";
            this.cbGeSeparate.UseVisualStyleBackColor = true;
            this.cbGeSeparate.Click += new EventHandler(this.cbGeSeparate_CheckedChanged);
            // 
            // tbRemotePath
            // 
            this.tbRemotePath.Location = new System.Drawing.Point(292, 214);
            this.tbRemotePath.Name = "tbRemotePath";
            this.tbRemotePath.Size = new Size(553, 26);
            this.tbRemotePath.TabIndex = 38;
            this.tbRemotePath.TextChanged += new EventHandler(this.tbRemotePath_TextChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.ImeMode = ImeMode.NoControl;
            this.label40.Location = new System.Drawing.Point(56, 217);
            this.label40.Name = "label40";
            this.label40.Size = new Size(230, 20);
            this.label40.TabIndex = 37;
            this.label40.Text = "KML path on second computer:";
            // 
            // tbKMLPath
            // 
            this.tbKMLPath.Location = new System.Drawing.Point(222, 54);
            this.tbKMLPath.Name = "tbKMLPath";
            this.tbKMLPath.ReadOnly = true;
            this.tbKMLPath.Size = new Size(506, 26);
            this.tbKMLPath.TabIndex = 34;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.ImeMode = ImeMode.NoControl;
            this.label34.Location = new System.Drawing.Point(134, 58);
            this.label34.Name = "label34";
            this.label34.Size = new Size(81, 20);
            this.label34.TabIndex = 32;
            this.label34.Text = "KML path:";
            // 
            // bChangeKml
            // 
            this.bChangeKml.ImeMode = ImeMode.NoControl;
            this.bChangeKml.Location = new System.Drawing.Point(754, 54);
            this.bChangeKml.Name = "bChangeKml";
            this.bChangeKml.Size = new Size(93, 35);
            this.bChangeKml.TabIndex = 36;
            this.bChangeKml.Text = "Change";
            this.bChangeKml.UseVisualStyleBackColor = true;
            this.bChangeKml.Click += new EventHandler(this.bChangeKml_Click);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.ImeMode = ImeMode.NoControl;
            this.label35.Location = new System.Drawing.Point(29, 98);
            this.label35.Name = "label35";
            this.label35.Size = new Size(187, 20);
            this.label35.TabIndex = 33;
            this.label35.Text = "Polling interval (seconds):";
            // 
            // nudKmlSeconds
            // 
            this.nudKmlSeconds.Location = new System.Drawing.Point(222, 95);
            this.nudKmlSeconds.Maximum = 60M;
            this.nudKmlSeconds.Minimum = 1M;
            this.nudKmlSeconds.Name = "nudKmlSeconds";
            this.nudKmlSeconds.Size = new Size(57, 26);
            this.nudKmlSeconds.TabIndex = 35;
            this.nudKmlSeconds.Value = 2M;
            this.nudKmlSeconds.ValueChanged += new EventHandler(this.nudKmlSeconds_ValueChanged);
            // 
            // cbLabels
            // 
            this.cbLabels.AutoSize = true;
            this.cbLabels.Location = new System.Drawing.Point(607, 169);
            this.cbLabels.Margin = new Padding(4, 5, 4, 5);
            this.cbLabels.Name = "cbLabels";
            this.cbLabels.RightToLeft = RightToLeft.Yes;
            this.cbLabels.Size = new Size(164, 24);
            this.cbLabels.TabIndex = 52;
            this.cbLabels.Text = "Show traffic labels";
            this.cbLabels.UseVisualStyleBackColor = true;
            this.cbLabels.Click += new EventHandler(this.cbLabels_Click);
            // 
            // nudModelScale
            // 
            this.nudModelScale.DecimalPlaces = 1;
            this.nudModelScale.Increment = 0.1M;
            this.nudModelScale.Location = new System.Drawing.Point(709, 133);
            this.nudModelScale.Margin = new Padding(4, 5, 4, 5);
            this.nudModelScale.Maximum = 9M;
            this.nudModelScale.Minimum = 0.1M;
            this.nudModelScale.Name = "nudModelScale";
            this.nudModelScale.Size = new Size(62, 26);
            this.nudModelScale.TabIndex = 50;
            this.nudModelScale.Value = 1M;
            this.nudModelScale.ValueChanged += new EventHandler(this.nudModelScale_ValueChanged);
            // 
            // rbIcons
            // 
            this.rbIcons.AutoSize = true;
            this.rbIcons.Checked = true;
            this.rbIcons.Location = new System.Drawing.Point(420, 98);
            this.rbIcons.Margin = new Padding(4, 5, 4, 5);
            this.rbIcons.Name = "rbIcons";
            this.rbIcons.RightToLeft = RightToLeft.Yes;
            this.rbIcons.Size = new Size(205, 24);
            this.rbIcons.TabIndex = 48;
            this.rbIcons.TabStop = true;
            this.rbIcons.Text = "Show traffic as 2D icons";
            this.rbIcons.UseVisualStyleBackColor = true;
            this.rbIcons.Click += new EventHandler(this.rbIcons_Click);
            // 
            // rbModels
            // 
            this.rbModels.AutoSize = true;
            this.rbModels.Location = new System.Drawing.Point(643, 98);
            this.rbModels.Margin = new Padding(4, 5, 4, 5);
            this.rbModels.Name = "rbModels";
            this.rbModels.RightToLeft = RightToLeft.Yes;
            this.rbModels.Size = new Size(128, 24);
            this.rbModels.TabIndex = 49;
            this.rbModels.Text = "or 3D models";
            this.rbModels.UseVisualStyleBackColor = true;
            this.rbModels.Click += new EventHandler(this.rbModels_Click);
            // 
            // cbFollowMe
            // 
            this.cbFollowMe.AutoSize = true;
            this.cbFollowMe.Location = new System.Drawing.Point(70, 135);
            this.cbFollowMe.Margin = new Padding(4, 5, 4, 5);
            this.cbFollowMe.Name = "cbFollowMe";
            this.cbFollowMe.Size = new Size(145, 24);
            this.cbFollowMe.TabIndex = 47;
            this.cbFollowMe.Text = "Follow me at alt";
            this.cbFollowMe.UseVisualStyleBackColor = true;
            this.cbFollowMe.Click += new EventHandler(this.cbFollowMe_Click);
            // 
            // GoogleEarthStarter
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 397);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "GoogleEarthStarter";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Wama Settings";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.nudFollowAlt.EndInit();
            this.nudKmlSeconds.EndInit();
            this.nudModelScale.EndInit();
            this.ResumeLayout(false);
        }
    }
} //namespace
