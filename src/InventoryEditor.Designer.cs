namespace WhereAreMyAircraft
{
    partial class InventoryEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InventoryEditor));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lbSetDb = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.rb247p5 = new System.Windows.Forms.RadioButton();
            this.ibRemoveObject = new ResizeIconButton();
            this.rb202p5 = new System.Windows.Forms.RadioButton();
            this.rb157p5 = new System.Windows.Forms.RadioButton();
            this.rb112p5 = new System.Windows.Forms.RadioButton();
            this.rb67p5 = new System.Windows.Forms.RadioButton();
            this.rb22p5 = new System.Windows.Forms.RadioButton();
            this.rb337p5 = new System.Windows.Forms.RadioButton();
            this.rb292p5 = new System.Windows.Forms.RadioButton();
            this.rb225 = new System.Windows.Forms.RadioButton();
            this.rb135 = new System.Windows.Forms.RadioButton();
            this.rb45 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rb315 = new System.Windows.Forms.RadioButton();
            this.rb90 = new System.Windows.Forms.RadioButton();
            this.nudDistance = new System.Windows.Forms.NumericUpDown();
            this.rb180 = new System.Windows.Forms.RadioButton();
            this.rb0 = new System.Windows.Forms.RadioButton();
            this.rb270 = new System.Windows.Forms.RadioButton();
            this.ibAddObject = new ResizeIconButton();
            this.buttonClose = new ResizeIconButton();
            this.lbLoadableObjects = new System.Windows.Forms.ListBox();
            this.tvPayloadStations = new System.Windows.Forms.TreeView();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.lbSetDb);
            this.pnlTop.Controls.Add(this.lblClose);
            this.pnlTop.Controls.Add(this.lblTop);
            this.pnlTop.Controls.Add(this.pictureBox1);
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1203, 45);
            this.pnlTop.TabIndex = 25;
            // 
            // lbSetDb
            // 
            this.lbSetDb.AutoSize = true;
            this.lbSetDb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSetDb.Location = new System.Drawing.Point(521, 9);
            this.lbSetDb.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbSetDb.Name = "lbSetDb";
            this.lbSetDb.Size = new System.Drawing.Size(107, 25);
            this.lbSetDb.TabIndex = 3;
            this.lbSetDb.Text = "Inventory ";
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClose.ForeColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.lblClose.Location = new System.Drawing.Point(1162, 7);
            this.lblClose.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(25, 28);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTop.Location = new System.Drawing.Point(64, 9);
            this.lblTop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(64, 25);
            this.lblTop.TabIndex = 1;
            this.lblTop.Text = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WhereAreMyAircraft.Properties.Resources.wamaicon;
            this.pictureBox1.Location = new System.Drawing.Point(8, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(40, 42);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.ibAddObject);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.lbLoadableObjects);
            this.panel1.Controls.Add(this.tvPayloadStations);
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1203, 557);
            this.panel1.TabIndex = 26;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.rb247p5);
            this.groupBox1.Controls.Add(this.ibRemoveObject);
            this.groupBox1.Controls.Add(this.rb202p5);
            this.groupBox1.Controls.Add(this.rb157p5);
            this.groupBox1.Controls.Add(this.rb112p5);
            this.groupBox1.Controls.Add(this.rb67p5);
            this.groupBox1.Controls.Add(this.rb22p5);
            this.groupBox1.Controls.Add(this.rb337p5);
            this.groupBox1.Controls.Add(this.rb292p5);
            this.groupBox1.Controls.Add(this.rb225);
            this.groupBox1.Controls.Add(this.rb135);
            this.groupBox1.Controls.Add(this.rb45);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.rb315);
            this.groupBox1.Controls.Add(this.rb90);
            this.groupBox1.Controls.Add(this.nudDistance);
            this.groupBox1.Controls.Add(this.rb180);
            this.groupBox1.Controls.Add(this.rb0);
            this.groupBox1.Controls.Add(this.rb270);
            this.groupBox1.Location = new System.Drawing.Point(463, 136);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(258, 346);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Unload object";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::WhereAreMyAircraft.Properties.Resources.airports;
            this.pictureBox2.Location = new System.Drawing.Point(87, 73);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(82, 83);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            // 
            // rb247p5
            // 
            this.rb247p5.AutoSize = true;
            this.rb247p5.Location = new System.Drawing.Point(93, 37);
            this.rb247p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb247p5.Name = "rb247p5";
            this.rb247p5.Size = new System.Drawing.Size(21, 20);
            this.rb247p5.TabIndex = 20;
            this.rb247p5.UseVisualStyleBackColor = true;
            // 
            // ibRemoveObject
            // 
            this.ibRemoveObject.BackColor = System.Drawing.Color.Gainsboro;
            this.ibRemoveObject.BorderWidth = 2;
            this.ibRemoveObject.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.ibRemoveObject.FlatAppearance.BorderSize = 2;
            this.ibRemoveObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ibRemoveObject.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_ArrowL;
            this.ibRemoveObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ibRemoveObject.Location = new System.Drawing.Point(47, 284);
            this.ibRemoveObject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ibRemoveObject.Name = "ibRemoveObject";
            this.ibRemoveObject.Size = new System.Drawing.Size(170, 52);
            this.ibRemoveObject.TabIndex = 21;
            this.ibRemoveObject.Text = "Unload";
            this.ibRemoveObject.UseVisualStyleBackColor = false;
            this.ibRemoveObject.Click += new System.EventHandler(this.ibRemoveObject_Click);
            // 
            // rb202p5
            // 
            this.rb202p5.AutoSize = true;
            this.rb202p5.Location = new System.Drawing.Point(51, 77);
            this.rb202p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb202p5.Name = "rb202p5";
            this.rb202p5.Size = new System.Drawing.Size(21, 20);
            this.rb202p5.TabIndex = 19;
            this.rb202p5.UseVisualStyleBackColor = true;
            // 
            // rb157p5
            // 
            this.rb157p5.AutoSize = true;
            this.rb157p5.Location = new System.Drawing.Point(49, 135);
            this.rb157p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb157p5.Name = "rb157p5";
            this.rb157p5.Size = new System.Drawing.Size(21, 20);
            this.rb157p5.TabIndex = 18;
            this.rb157p5.UseVisualStyleBackColor = true;
            // 
            // rb112p5
            // 
            this.rb112p5.AutoSize = true;
            this.rb112p5.Location = new System.Drawing.Point(91, 182);
            this.rb112p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb112p5.Name = "rb112p5";
            this.rb112p5.Size = new System.Drawing.Size(21, 20);
            this.rb112p5.TabIndex = 17;
            this.rb112p5.UseVisualStyleBackColor = true;
            // 
            // rb67p5
            // 
            this.rb67p5.AutoSize = true;
            this.rb67p5.Location = new System.Drawing.Point(145, 182);
            this.rb67p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb67p5.Name = "rb67p5";
            this.rb67p5.Size = new System.Drawing.Size(21, 20);
            this.rb67p5.TabIndex = 16;
            this.rb67p5.UseVisualStyleBackColor = true;
            // 
            // rb22p5
            // 
            this.rb22p5.AutoSize = true;
            this.rb22p5.Location = new System.Drawing.Point(187, 134);
            this.rb22p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb22p5.Name = "rb22p5";
            this.rb22p5.Size = new System.Drawing.Size(21, 20);
            this.rb22p5.TabIndex = 15;
            this.rb22p5.UseVisualStyleBackColor = true;
            // 
            // rb337p5
            // 
            this.rb337p5.AutoSize = true;
            this.rb337p5.Location = new System.Drawing.Point(187, 77);
            this.rb337p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb337p5.Name = "rb337p5";
            this.rb337p5.Size = new System.Drawing.Size(21, 20);
            this.rb337p5.TabIndex = 14;
            this.rb337p5.UseVisualStyleBackColor = true;
            // 
            // rb292p5
            // 
            this.rb292p5.AutoSize = true;
            this.rb292p5.Location = new System.Drawing.Point(143, 37);
            this.rb292p5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb292p5.Name = "rb292p5";
            this.rb292p5.Size = new System.Drawing.Size(21, 20);
            this.rb292p5.TabIndex = 13;
            this.rb292p5.UseVisualStyleBackColor = true;
            // 
            // rb225
            // 
            this.rb225.AutoSize = true;
            this.rb225.Location = new System.Drawing.Point(69, 51);
            this.rb225.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb225.Name = "rb225";
            this.rb225.Size = new System.Drawing.Size(21, 20);
            this.rb225.TabIndex = 12;
            this.rb225.UseVisualStyleBackColor = true;
            // 
            // rb135
            // 
            this.rb135.AutoSize = true;
            this.rb135.Location = new System.Drawing.Point(69, 162);
            this.rb135.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb135.Name = "rb135";
            this.rb135.Size = new System.Drawing.Size(21, 20);
            this.rb135.TabIndex = 11;
            this.rb135.UseVisualStyleBackColor = true;
            // 
            // rb45
            // 
            this.rb45.AutoSize = true;
            this.rb45.Location = new System.Drawing.Point(168, 162);
            this.rb45.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb45.Name = "rb45";
            this.rb45.Size = new System.Drawing.Size(21, 20);
            this.rb45.TabIndex = 10;
            this.rb45.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 233);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Distance (feet)";
            // 
            // rb315
            // 
            this.rb315.AutoSize = true;
            this.rb315.Location = new System.Drawing.Point(167, 51);
            this.rb315.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb315.Name = "rb315";
            this.rb315.Size = new System.Drawing.Size(21, 20);
            this.rb315.TabIndex = 9;
            this.rb315.UseVisualStyleBackColor = true;
            // 
            // rb90
            // 
            this.rb90.AutoSize = true;
            this.rb90.Location = new System.Drawing.Point(119, 189);
            this.rb90.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb90.Name = "rb90";
            this.rb90.Size = new System.Drawing.Size(21, 20);
            this.rb90.TabIndex = 8;
            this.rb90.UseVisualStyleBackColor = true;
            // 
            // nudDistance
            // 
            this.nudDistance.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudDistance.Location = new System.Drawing.Point(139, 230);
            this.nudDistance.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.nudDistance.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.nudDistance.Name = "nudDistance";
            this.nudDistance.Size = new System.Drawing.Size(98, 26);
            this.nudDistance.TabIndex = 1;
            this.nudDistance.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // rb180
            // 
            this.rb180.AutoSize = true;
            this.rb180.Location = new System.Drawing.Point(43, 105);
            this.rb180.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb180.Name = "rb180";
            this.rb180.Size = new System.Drawing.Size(21, 20);
            this.rb180.TabIndex = 7;
            this.rb180.UseVisualStyleBackColor = true;
            // 
            // rb0
            // 
            this.rb0.AutoSize = true;
            this.rb0.Location = new System.Drawing.Point(195, 105);
            this.rb0.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb0.Name = "rb0";
            this.rb0.Size = new System.Drawing.Size(21, 20);
            this.rb0.TabIndex = 6;
            this.rb0.UseVisualStyleBackColor = true;
            // 
            // rb270
            // 
            this.rb270.AutoSize = true;
            this.rb270.Checked = true;
            this.rb270.Location = new System.Drawing.Point(119, 29);
            this.rb270.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb270.Name = "rb270";
            this.rb270.Size = new System.Drawing.Size(21, 20);
            this.rb270.TabIndex = 5;
            this.rb270.TabStop = true;
            this.rb270.UseVisualStyleBackColor = true;
            // 
            // ibAddObject
            // 
            this.ibAddObject.BackColor = System.Drawing.Color.Gainsboro;
            this.ibAddObject.BorderWidth = 2;
            this.ibAddObject.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.ibAddObject.FlatAppearance.BorderSize = 2;
            this.ibAddObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ibAddObject.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_ArrowR;
            this.ibAddObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ibAddObject.Location = new System.Drawing.Point(510, 49);
            this.ibAddObject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ibAddObject.Name = "ibAddObject";
            this.ibAddObject.Size = new System.Drawing.Size(170, 52);
            this.ibAddObject.TabIndex = 20;
            this.ibAddObject.Text = "Load";
            this.ibAddObject.UseVisualStyleBackColor = false;
            this.ibAddObject.Click += new System.EventHandler(this.ibAddObject_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.Gainsboro;
            this.buttonClose.BorderWidth = 2;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 90, 0);
            this.buttonClose.FlatAppearance.BorderSize = 2;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_close;
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(510, 492);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(170, 52);
            this.buttonClose.TabIndex = 19;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // lbLoadableObjects
            // 
            this.lbLoadableObjects.FormattingEnabled = true;
            this.lbLoadableObjects.ItemHeight = 20;
            this.lbLoadableObjects.Location = new System.Drawing.Point(11, 20);
            this.lbLoadableObjects.Name = "lbLoadableObjects";
            this.lbLoadableObjects.Size = new System.Drawing.Size(425, 524);
            this.lbLoadableObjects.TabIndex = 17;
            this.lbLoadableObjects.SelectedIndexChanged += new System.EventHandler(this.lbLoadableObjects_SelectedIndexChanged);
            // 
            // tvPayloadStations
            // 
            this.tvPayloadStations.Location = new System.Drawing.Point(749, 20);
            this.tvPayloadStations.Name = "tvPayloadStations";
            this.tvPayloadStations.Size = new System.Drawing.Size(438, 524);
            this.tvPayloadStations.TabIndex = 18;
            // 
            // InventoryEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1207, 606);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InventoryEditor";
            this.Text = "Inventory Editor";
            this.TopMost = true;
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbSetDb;
        private System.Windows.Forms.ListBox lbLoadableObjects;
        private System.Windows.Forms.TreeView tvPayloadStations;
        private ResizeIconButton ibRemoveObject;
        private ResizeIconButton ibAddObject;
        private ResizeIconButton buttonClose;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rb247p5;
        private System.Windows.Forms.RadioButton rb202p5;
        private System.Windows.Forms.RadioButton rb157p5;
        private System.Windows.Forms.RadioButton rb112p5;
        private System.Windows.Forms.RadioButton rb67p5;
        private System.Windows.Forms.RadioButton rb22p5;
        private System.Windows.Forms.RadioButton rb337p5;
        private System.Windows.Forms.RadioButton rb292p5;
        private System.Windows.Forms.RadioButton rb225;
        private System.Windows.Forms.RadioButton rb135;
        private System.Windows.Forms.RadioButton rb45;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rb315;
        private System.Windows.Forms.RadioButton rb90;
        private System.Windows.Forms.NumericUpDown nudDistance;
        private System.Windows.Forms.RadioButton rb180;
        private System.Windows.Forms.RadioButton rb0;
        private System.Windows.Forms.RadioButton rb270;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
