namespace WhereAreMyAircraft.Logbook
{
    partial class EditLogBook
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLogBook));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pbReadOnly = new System.Windows.Forms.PictureBox();
            this.lblClose = new System.Windows.Forms.Label();
            this.lbSetDb = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.iBSaveNow = new ResizeIconButton();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.rbArmBelow = new System.Windows.Forms.RadioButton();
            this.rbArmManually = new System.Windows.Forms.RadioButton();
            this.cbRecord = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudrecSec = new System.Windows.Forms.NumericUpDown();
            this.nudLandAlt = new System.Windows.Forms.NumericUpDown();
            this.ibDeleteLandings = new ResizeIconButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbCropScs = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudWaypointTimeout = new System.Windows.Forms.NumericUpDown();
            this.nudFlightDuration = new System.Windows.Forms.NumericUpDown();
            this.cbLogRoutes = new System.Windows.Forms.CheckBox();
            this.buttonNo = new ResizeIconButton();
            this.bExportRows = new ResizeIconButton();
            this.bDeleteRows = new ResizeIconButton();
            this.dragPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.fComment = new System.Windows.Forms.CheckBox();
            this.cbAircraft = new SuggestComboBox();
            this.cbDestination = new System.Windows.Forms.ComboBox();
            this.cbOrigin = new System.Windows.Forms.ComboBox();
            this.fDestination = new System.Windows.Forms.CheckBox();
            this.fOrigin = new System.Windows.Forms.CheckBox();
            this.fAircraft = new System.Windows.Forms.CheckBox();
            this.fDateTo = new System.Windows.Forms.CheckBox();
            this.fDateFrom = new System.Windows.Forms.CheckBox();
            this.dpiTo = new System.Windows.Forms.DateTimePicker();
            this.dpiFrom = new System.Windows.Forms.DateTimePicker();
            this.bLoad = new ResizeIconButton();
            this.dgvLogBook = new AmxDataGridView();
            this.GUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Aircraft = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Origin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Departure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Destination = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Arrival = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Timeaway = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Milestraveled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Landing = new System.Windows.Forms.DataGridViewButtonColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbKeepOriginalScs = new System.Windows.Forms.CheckBox();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbReadOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudrecSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLandAlt)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaypointTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFlightDuration)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLogBook)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.pbReadOnly);
            this.pnlTop.Controls.Add(this.lblClose);
            this.pnlTop.Controls.Add(this.lbSetDb);
            this.pnlTop.Controls.Add(this.lblTop);
            this.pnlTop.Controls.Add(this.pictureBox1);
            this.pnlTop.Location = new System.Drawing.Point(0, 2);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(916, 33);
            this.pnlTop.TabIndex = 26;
            // 
            // pbReadOnly
            // 
            this.pbReadOnly.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbReadOnly.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_yes_green;
            this.pbReadOnly.Location = new System.Drawing.Point(493, 4);
            this.pbReadOnly.Name = "pbReadOnly";
            this.pbReadOnly.Size = new System.Drawing.Size(54, 25);
            this.pbReadOnly.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbReadOnly.TabIndex = 35;
            this.pbReadOnly.TabStop = false;
            this.pbReadOnly.Click += new System.EventHandler(this.pbReadOnly_Click);
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClose.ForeColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.lblClose.Location = new System.Drawing.Point(886, 7);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(18, 19);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // lbSetDb
            // 
            this.lbSetDb.AutoSize = true;
            this.lbSetDb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSetDb.Location = new System.Drawing.Point(376, 7);
            this.lbSetDb.Name = "lbSetDb";
            this.lbSetDb.Size = new System.Drawing.Size(111, 16);
            this.lbSetDb.TabIndex = 34;
            this.lbSetDb.Text = "Log my flights: ";
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTop.Location = new System.Drawing.Point(43, 6);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(88, 16);
            this.lblTop.TabIndex = 1;
            this.lblTop.Text = "Edit Logbook";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(27, 27);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.iBSaveNow);
            this.panel1.Controls.Add(this.buttonPanel);
            this.panel1.Controls.Add(this.dragPanel);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.dgvLogBook);
            this.panel1.Location = new System.Drawing.Point(1, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(915, 447);
            this.panel1.TabIndex = 27;
            // 
            // iBSaveNow
            // 
            this.iBSaveNow.BackColor = System.Drawing.Color.Gainsboro;
            this.iBSaveNow.BorderWidth = 2;
            this.iBSaveNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.iBSaveNow.FlatAppearance.BorderSize = 2;
            this.iBSaveNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.iBSaveNow.Location = new System.Drawing.Point(776, 23);
            this.iBSaveNow.Name = "iBSaveNow";
            this.iBSaveNow.Size = new System.Drawing.Size(70, 79);
            this.iBSaveNow.TabIndex = 43;
            this.iBSaveNow.Text = "Log\r\nflight\r\nnow";
            this.iBSaveNow.UseVisualStyleBackColor = false;
            this.iBSaveNow.Click += new System.EventHandler(this.iBSaveNow_Click);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.groupBox3);
            this.buttonPanel.Controls.Add(this.ibDeleteLandings);
            this.buttonPanel.Controls.Add(this.groupBox2);
            this.buttonPanel.Controls.Add(this.buttonNo);
            this.buttonPanel.Controls.Add(this.bExportRows);
            this.buttonPanel.Controls.Add(this.bDeleteRows);
            this.buttonPanel.Location = new System.Drawing.Point(13, 342);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(890, 88);
            this.buttonPanel.TabIndex = 8;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.rbArmBelow);
            this.groupBox3.Controls.Add(this.rbArmManually);
            this.groupBox3.Controls.Add(this.cbRecord);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.nudrecSec);
            this.groupBox3.Controls.Add(this.nudLandAlt);
            this.groupBox3.Location = new System.Drawing.Point(596, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(195, 81);
            this.groupBox3.TabIndex = 49;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Record landing (P3D only)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 61);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 13);
            this.label7.TabIndex = 55;
            this.label7.Text = "Arming:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(48, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 54;
            this.label4.Text = "when below";
            // 
            // rbArmBelow
            // 
            this.rbArmBelow.AutoSize = true;
            this.rbArmBelow.Checked = true;
            this.rbArmBelow.Location = new System.Drawing.Point(118, 59);
            this.rbArmBelow.Name = "rbArmBelow";
            this.rbArmBelow.Size = new System.Drawing.Size(71, 17);
            this.rbArmBelow.TabIndex = 53;
            this.rbArmBelow.TabStop = true;
            this.rbArmBelow.Text = "automatic";
            this.rbArmBelow.UseVisualStyleBackColor = true;
            this.rbArmBelow.CheckedChanged += new System.EventHandler(this.rbArmBelow_CheckedChanged);
            // 
            // rbArmManually
            // 
            this.rbArmManually.AutoSize = true;
            this.rbArmManually.Location = new System.Drawing.Point(53, 59);
            this.rbArmManually.Name = "rbArmManually";
            this.rbArmManually.Size = new System.Drawing.Size(59, 17);
            this.rbArmManually.TabIndex = 52;
            this.rbArmManually.Text = "manual";
            this.rbArmManually.UseVisualStyleBackColor = true;
            this.rbArmManually.CheckedChanged += new System.EventHandler(this.rbArmManually_CheckedChanged);
            // 
            // cbRecord
            // 
            this.cbRecord.AutoSize = true;
            this.cbRecord.Location = new System.Drawing.Point(14, 18);
            this.cbRecord.Name = "cbRecord";
            this.cbRecord.Size = new System.Drawing.Size(108, 17);
            this.cbRecord.TabIndex = 44;
            this.cbRecord.Text = "Record video for ";
            this.cbRecord.UseVisualStyleBackColor = true;
            this.cbRecord.CheckedChanged += new System.EventHandler(this.cbRecord_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(177, 18);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(12, 13);
            this.label8.TabIndex = 51;
            this.label8.Text = "s";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(176, 39);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(13, 13);
            this.label5.TabIndex = 47;
            this.label5.Text = "ft";
            // 
            // nudrecSec
            // 
            this.nudrecSec.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudrecSec.Location = new System.Drawing.Point(127, 16);
            this.nudrecSec.Margin = new System.Windows.Forms.Padding(2);
            this.nudrecSec.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.nudrecSec.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudrecSec.Name = "nudrecSec";
            this.nudrecSec.Size = new System.Drawing.Size(45, 20);
            this.nudrecSec.TabIndex = 49;
            this.nudrecSec.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudrecSec.ValueChanged += new System.EventHandler(this.nudrecSec_ValueChanged);
            // 
            // nudLandAlt
            // 
            this.nudLandAlt.Location = new System.Drawing.Point(117, 37);
            this.nudLandAlt.Margin = new System.Windows.Forms.Padding(2);
            this.nudLandAlt.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.nudLandAlt.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudLandAlt.Name = "nudLandAlt";
            this.nudLandAlt.Size = new System.Drawing.Size(55, 20);
            this.nudLandAlt.TabIndex = 46;
            this.nudLandAlt.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudLandAlt.ValueChanged += new System.EventHandler(this.nudLandAlt_ValueChanged);
            // 
            // ibDeleteLandings
            // 
            this.ibDeleteLandings.BackColor = System.Drawing.Color.Gainsboro;
            this.ibDeleteLandings.BorderWidth = 2;
            this.ibDeleteLandings.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.ibDeleteLandings.FlatAppearance.BorderSize = 2;
            this.ibDeleteLandings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ibDeleteLandings.Location = new System.Drawing.Point(247, 25);
            this.ibDeleteLandings.Name = "ibDeleteLandings";
            this.ibDeleteLandings.Size = new System.Drawing.Size(110, 40);
            this.ibDeleteLandings.TabIndex = 48;
            this.ibDeleteLandings.Text = "Delete landing from selected rows";
            this.ibDeleteLandings.UseVisualStyleBackColor = false;
            this.ibDeleteLandings.Click += new System.EventHandler(this.ibDeleteLandings_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbKeepOriginalScs);
            this.groupBox2.Controls.Add(this.cbCropScs);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.nudWaypointTimeout);
            this.groupBox2.Controls.Add(this.nudFlightDuration);
            this.groupBox2.Controls.Add(this.cbLogRoutes);
            this.groupBox2.Location = new System.Drawing.Point(365, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(227, 81);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings";
            // 
            // cbCropScs
            // 
            this.cbCropScs.AutoSize = true;
            this.cbCropScs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbCropScs.Location = new System.Drawing.Point(6, 62);
            this.cbCropScs.Name = "cbCropScs";
            this.cbCropScs.Size = new System.Drawing.Size(105, 17);
            this.cbCropScs.TabIndex = 52;
            this.cbCropScs.Text = "Crop screenshots";
            this.cbCropScs.UseVisualStyleBackColor = true;
            this.cbCropScs.CheckedChanged += new System.EventHandler(this.cbCropScs_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(725, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(13, 13);
            this.label6.TabIndex = 50;
            this.label6.Text = "ft";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(201, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 13);
            this.label3.TabIndex = 43;
            this.label3.Text = "min";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(201, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "sec";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 13);
            this.label1.TabIndex = 41;
            this.label1.Text = "Minimum duration of flight: ";
            // 
            // nudWaypointTimeout
            // 
            this.nudWaypointTimeout.Location = new System.Drawing.Point(152, 40);
            this.nudWaypointTimeout.Margin = new System.Windows.Forms.Padding(2);
            this.nudWaypointTimeout.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.nudWaypointTimeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWaypointTimeout.Name = "nudWaypointTimeout";
            this.nudWaypointTimeout.Size = new System.Drawing.Size(40, 20);
            this.nudWaypointTimeout.TabIndex = 40;
            this.nudWaypointTimeout.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudWaypointTimeout.ValueChanged += new System.EventHandler(this.nudWaypointTimeout_ValueChanged);
            // 
            // nudFlightDuration
            // 
            this.nudFlightDuration.Location = new System.Drawing.Point(152, 17);
            this.nudFlightDuration.Margin = new System.Windows.Forms.Padding(2);
            this.nudFlightDuration.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFlightDuration.Name = "nudFlightDuration";
            this.nudFlightDuration.Size = new System.Drawing.Size(40, 20);
            this.nudFlightDuration.TabIndex = 39;
            this.nudFlightDuration.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudFlightDuration.ValueChanged += new System.EventHandler(this.nudFlightDuration_ValueChanged);
            // 
            // cbLogRoutes
            // 
            this.cbLogRoutes.AutoSize = true;
            this.cbLogRoutes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbLogRoutes.Location = new System.Drawing.Point(6, 40);
            this.cbLogRoutes.Name = "cbLogRoutes";
            this.cbLogRoutes.Size = new System.Drawing.Size(150, 17);
            this.cbLogRoutes.TabIndex = 38;
            this.cbLogRoutes.Text = "Log route waypoints every ";
            this.cbLogRoutes.UseVisualStyleBackColor = true;
            this.cbLogRoutes.CheckedChanged += new System.EventHandler(this.cbLogRoutes_CheckedChanged);
            // 
            // buttonNo
            // 
            this.buttonNo.BackColor = System.Drawing.Color.Gainsboro;
            this.buttonNo.BorderWidth = 2;
            this.buttonNo.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.buttonNo.FlatAppearance.BorderSize = 2;
            this.buttonNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNo.Location = new System.Drawing.Point(795, 25);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(90, 40);
            this.buttonNo.TabIndex = 1;
            this.buttonNo.Text = "Close";
            this.buttonNo.UseVisualStyleBackColor = false;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // bExportRows
            // 
            this.bExportRows.BackColor = System.Drawing.Color.Gainsboro;
            this.bExportRows.BorderWidth = 2;
            this.bExportRows.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.bExportRows.FlatAppearance.BorderSize = 2;
            this.bExportRows.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bExportRows.Location = new System.Drawing.Point(9, 25);
            this.bExportRows.Name = "bExportRows";
            this.bExportRows.Size = new System.Drawing.Size(110, 40);
            this.bExportRows.TabIndex = 5;
            this.bExportRows.Text = "Export selected rows";
            this.bExportRows.UseVisualStyleBackColor = false;
            this.bExportRows.Click += new System.EventHandler(this.bExportRows_Click);
            // 
            // bDeleteRows
            // 
            this.bDeleteRows.BackColor = System.Drawing.Color.Gainsboro;
            this.bDeleteRows.BorderWidth = 2;
            this.bDeleteRows.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.bDeleteRows.FlatAppearance.BorderSize = 2;
            this.bDeleteRows.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bDeleteRows.Location = new System.Drawing.Point(128, 25);
            this.bDeleteRows.Name = "bDeleteRows";
            this.bDeleteRows.Size = new System.Drawing.Size(110, 40);
            this.bDeleteRows.TabIndex = 4;
            this.bDeleteRows.Text = "Delete selected rows";
            this.bDeleteRows.UseVisualStyleBackColor = false;
            this.bDeleteRows.Click += new System.EventHandler(this.bDeleteRows_Click);
            // 
            // dragPanel
            // 
            this.dragPanel.Location = new System.Drawing.Point(7, 431);
            this.dragPanel.Name = "dragPanel";
            this.dragPanel.Size = new System.Drawing.Size(899, 12);
            this.dragPanel.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbComment);
            this.groupBox1.Controls.Add(this.fComment);
            this.groupBox1.Controls.Add(this.cbAircraft);
            this.groupBox1.Controls.Add(this.cbDestination);
            this.groupBox1.Controls.Add(this.cbOrigin);
            this.groupBox1.Controls.Add(this.fDestination);
            this.groupBox1.Controls.Add(this.fOrigin);
            this.groupBox1.Controls.Add(this.fAircraft);
            this.groupBox1.Controls.Add(this.fDateTo);
            this.groupBox1.Controls.Add(this.fDateFrom);
            this.groupBox1.Controls.Add(this.dpiTo);
            this.groupBox1.Controls.Add(this.dpiFrom);
            this.groupBox1.Controls.Add(this.bLoad);
            this.groupBox1.Location = new System.Drawing.Point(22, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(697, 110);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter";
            // 
            // tbComment
            // 
            this.tbComment.Location = new System.Drawing.Point(414, 78);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(92, 20);
            this.tbComment.TabIndex = 44;
            // 
            // fComment
            // 
            this.fComment.AutoSize = true;
            this.fComment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fComment.Location = new System.Drawing.Point(329, 80);
            this.fComment.Name = "fComment";
            this.fComment.Size = new System.Drawing.Size(70, 17);
            this.fComment.TabIndex = 43;
            this.fComment.Text = "Comment:";
            this.fComment.UseVisualStyleBackColor = true;
            // 
            // cbAircraft
            // 
            this.cbAircraft.FilterRule = null;
            this.cbAircraft.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAircraft.FormattingEnabled = true;
            this.cbAircraft.Location = new System.Drawing.Point(114, 19);
            this.cbAircraft.Name = "cbAircraft";
            this.cbAircraft.PropertySelector = null;
            this.cbAircraft.Size = new System.Drawing.Size(200, 23);
            this.cbAircraft.SuggestBoxHeight = 96;
            this.cbAircraft.SuggestListOrderRule = null;
            this.cbAircraft.TabIndex = 41;
            // 
            // cbDestination
            // 
            this.cbDestination.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbDestination.FormattingEnabled = true;
            this.cbDestination.Location = new System.Drawing.Point(414, 49);
            this.cbDestination.Name = "cbDestination";
            this.cbDestination.Size = new System.Drawing.Size(92, 23);
            this.cbDestination.TabIndex = 40;
            // 
            // cbOrigin
            // 
            this.cbOrigin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbOrigin.FormattingEnabled = true;
            this.cbOrigin.Location = new System.Drawing.Point(414, 18);
            this.cbOrigin.Name = "cbOrigin";
            this.cbOrigin.Size = new System.Drawing.Size(92, 23);
            this.cbOrigin.TabIndex = 39;
            // 
            // fDestination
            // 
            this.fDestination.AutoSize = true;
            this.fDestination.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fDestination.Location = new System.Drawing.Point(329, 51);
            this.fDestination.Name = "fDestination";
            this.fDestination.Size = new System.Drawing.Size(79, 17);
            this.fDestination.TabIndex = 38;
            this.fDestination.Text = "Destination:";
            this.fDestination.UseVisualStyleBackColor = true;
            // 
            // fOrigin
            // 
            this.fOrigin.AutoSize = true;
            this.fOrigin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fOrigin.Location = new System.Drawing.Point(330, 21);
            this.fOrigin.Name = "fOrigin";
            this.fOrigin.Size = new System.Drawing.Size(53, 17);
            this.fOrigin.TabIndex = 37;
            this.fOrigin.Text = "Origin:";
            this.fOrigin.UseVisualStyleBackColor = true;
            // 
            // fAircraft
            // 
            this.fAircraft.AutoSize = true;
            this.fAircraft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fAircraft.Location = new System.Drawing.Point(23, 22);
            this.fAircraft.Name = "fAircraft";
            this.fAircraft.Size = new System.Drawing.Size(59, 17);
            this.fAircraft.TabIndex = 36;
            this.fAircraft.Text = "Aircraft:";
            this.fAircraft.UseVisualStyleBackColor = true;
            // 
            // fDateTo
            // 
            this.fDateTo.AutoSize = true;
            this.fDateTo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fDateTo.Location = new System.Drawing.Point(23, 81);
            this.fDateTo.Name = "fDateTo";
            this.fDateTo.Size = new System.Drawing.Size(63, 17);
            this.fDateTo.TabIndex = 35;
            this.fDateTo.Text = "To date:";
            this.fDateTo.UseVisualStyleBackColor = true;
            // 
            // fDateFrom
            // 
            this.fDateFrom.AutoSize = true;
            this.fDateFrom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fDateFrom.Location = new System.Drawing.Point(23, 53);
            this.fDateFrom.Name = "fDateFrom";
            this.fDateFrom.Size = new System.Drawing.Size(73, 17);
            this.fDateFrom.TabIndex = 34;
            this.fDateFrom.Text = "From date:";
            this.fDateFrom.UseVisualStyleBackColor = true;
            // 
            // dpiTo
            // 
            this.dpiTo.Location = new System.Drawing.Point(114, 78);
            this.dpiTo.Name = "dpiTo";
            this.dpiTo.Size = new System.Drawing.Size(200, 20);
            this.dpiTo.TabIndex = 33;
            // 
            // dpiFrom
            // 
            this.dpiFrom.Location = new System.Drawing.Point(114, 50);
            this.dpiFrom.Name = "dpiFrom";
            this.dpiFrom.Size = new System.Drawing.Size(200, 20);
            this.dpiFrom.TabIndex = 31;
            // 
            // bLoad
            // 
            this.bLoad.BackColor = System.Drawing.Color.Gainsboro;
            this.bLoad.BorderWidth = 2;
            this.bLoad.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.bLoad.FlatAppearance.BorderSize = 2;
            this.bLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bLoad.Location = new System.Drawing.Point(538, 37);
            this.bLoad.Name = "bLoad";
            this.bLoad.Size = new System.Drawing.Size(125, 47);
            this.bLoad.TabIndex = 1;
            this.bLoad.Text = "Load logs";
            this.bLoad.UseVisualStyleBackColor = false;
            this.bLoad.Click += new System.EventHandler(this.bLoad_Click);
            // 
            // dgvLogBook
            // 
            this.dgvLogBook.AllowUserToAddRows = false;
            this.dgvLogBook.AllowUserToDeleteRows = false;
            this.dgvLogBook.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLogBook.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GUID,
            this.Aircraft,
            this.Origin,
            this.Departure,
            this.Destination,
            this.Arrival,
            this.Timeaway,
            this.Milestraveled,
            this.Landing});
            this.dgvLogBook.Location = new System.Drawing.Point(21, 121);
            this.dgvLogBook.Name = "dgvLogBook";
            this.dgvLogBook.RowHeadersVisible = false;
            this.dgvLogBook.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvLogBook.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLogBook.Size = new System.Drawing.Size(882, 215);
            this.dgvLogBook.TabIndex = 2;
            // 
            // GUID
            // 
            this.GUID.HeaderText = "Column1";
            this.GUID.Name = "GUID";
            this.GUID.Visible = false;
            // 
            // Aircraft
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Aircraft.DefaultCellStyle = dataGridViewCellStyle1;
            this.Aircraft.HeaderText = "Aircraft";
            this.Aircraft.Name = "Aircraft";
            this.Aircraft.ReadOnly = true;
            this.Aircraft.Width = 200;
            // 
            // Origin
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Origin.DefaultCellStyle = dataGridViewCellStyle2;
            this.Origin.HeaderText = "Origin";
            this.Origin.Name = "Origin";
            this.Origin.ReadOnly = true;
            this.Origin.Width = 80;
            // 
            // Departure
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Departure.DefaultCellStyle = dataGridViewCellStyle3;
            this.Departure.HeaderText = "Departure";
            this.Departure.Name = "Departure";
            this.Departure.ReadOnly = true;
            this.Departure.Width = 120;
            // 
            // Destination
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Destination.DefaultCellStyle = dataGridViewCellStyle4;
            this.Destination.HeaderText = "Destination";
            this.Destination.Name = "Destination";
            this.Destination.ReadOnly = true;
            this.Destination.Width = 80;
            // 
            // Arrival
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Arrival.DefaultCellStyle = dataGridViewCellStyle5;
            this.Arrival.HeaderText = "Arrival";
            this.Arrival.Name = "Arrival";
            this.Arrival.ReadOnly = true;
            this.Arrival.Width = 120;
            // 
            // Timeaway
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Timeaway.DefaultCellStyle = dataGridViewCellStyle6;
            this.Timeaway.HeaderText = "Time away";
            this.Timeaway.Name = "Timeaway";
            this.Timeaway.ReadOnly = true;
            this.Timeaway.Width = 80;
            // 
            // Milestraveled
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Milestraveled.DefaultCellStyle = dataGridViewCellStyle7;
            this.Milestraveled.HeaderText = "Miles traveled";
            this.Milestraveled.Name = "Milestraveled";
            this.Milestraveled.ReadOnly = true;
            this.Milestraveled.Width = 79;
            // 
            // Landing
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.Blue;
            this.Landing.DefaultCellStyle = dataGridViewCellStyle8;
            this.Landing.HeaderText = "Landing";
            this.Landing.Name = "Landing";
            this.Landing.ReadOnly = true;
            this.Landing.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Landing.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            this.contextMenuStrip1.Click += new System.EventHandler(this.contextMenuStrip1_Click);
            // 
            // cbKeepOriginalScs
            // 
            this.cbKeepOriginalScs.AutoSize = true;
            this.cbKeepOriginalScs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbKeepOriginalScs.Location = new System.Drawing.Point(114, 62);
            this.cbKeepOriginalScs.Name = "cbKeepOriginalScs";
            this.cbKeepOriginalScs.Size = new System.Drawing.Size(84, 17);
            this.cbKeepOriginalScs.TabIndex = 53;
            this.cbKeepOriginalScs.Text = "Keep original";
            this.cbKeepOriginalScs.UseVisualStyleBackColor = true;
            this.cbKeepOriginalScs.Click += new System.EventHandler(this.cbKeepOriginalScs_Click);
            // 
            // EditLogBook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(917, 485);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditLogBook";
            this.Text = "Edit Logbook";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbReadOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudrecSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLandAlt)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaypointTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFlightDuration)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLogBook)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private ResizeIconButton buttonNo;
        private ResizeIconButton bLoad;
        private AmxDataGridView dgvLogBook;
        private ResizeIconButton bDeleteRows;
        private ResizeIconButton bExportRows;
        private System.Windows.Forms.DateTimePicker dpiTo;
        private System.Windows.Forms.DateTimePicker dpiFrom;
        private System.Windows.Forms.ComboBox cbDestination;
        private System.Windows.Forms.ComboBox cbOrigin;
        private System.Windows.Forms.CheckBox fDestination;
        private System.Windows.Forms.CheckBox fOrigin;
        private System.Windows.Forms.CheckBox fAircraft;
        private System.Windows.Forms.CheckBox fDateTo;
        private System.Windows.Forms.CheckBox fDateFrom;
        private System.Windows.Forms.PictureBox pbReadOnly;
        private System.Windows.Forms.Label lbSetDb;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbLogRoutes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudWaypointTimeout;
        private System.Windows.Forms.NumericUpDown nudFlightDuration;
        private SuggestComboBox cbAircraft;
        private System.Windows.Forms.Panel dragPanel;
        private System.Windows.Forms.Panel buttonPanel;
        private ResizeIconButton iBSaveNow;
        private System.Windows.Forms.CheckBox cbRecord;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudLandAlt;
        private System.Windows.Forms.DataGridViewTextBoxColumn GUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Aircraft;
        private System.Windows.Forms.DataGridViewTextBoxColumn Origin;
        private System.Windows.Forms.DataGridViewTextBoxColumn Departure;
        private System.Windows.Forms.DataGridViewTextBoxColumn Destination;
        private System.Windows.Forms.DataGridViewTextBoxColumn Arrival;
        private System.Windows.Forms.DataGridViewTextBoxColumn Timeaway;
        private System.Windows.Forms.DataGridViewTextBoxColumn Milestraveled;
        private System.Windows.Forms.DataGridViewButtonColumn Landing;
        private ResizeIconButton ibDeleteLandings;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudrecSec;
        private System.Windows.Forms.CheckBox cbCropScs;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbArmBelow;
        private System.Windows.Forms.RadioButton rbArmManually;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.CheckBox fComment;
        private System.Windows.Forms.CheckBox cbKeepOriginalScs;
    }
}
