/*
 * Shows a borderless dialog that lists add-on scenery areas from the simulator's scenery
 * configuration, lets the user tick which ones to scan, and rebuilds the add-on airport list from
 * the BGL files in the ticked areas. The constructor has SceneryFinder read the configs and
 * resolves each area's local folder. It keeps only areas outside the simulator's own scenery
 * folder, registers them with profile.gateinfo, and then restores their saved check states.
 * Scanning collects airports by ICAO, replaces gateinfo's add-on airports and adds runways for
 * airports with none stored. Closing the form in any way writes every item's check state back to
 * gateinfo.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Pairs a scenery area title with its inclusion flag; the constructor reads a list of these
    /// from gateinfo to set each list item's check state by matching title.
    /// </summary>
    public class SceneryArea
    {
        public String title;
        public Boolean included;
        public SceneryArea() { }
    }

    public class SceneryScanner : Form
    {
        /// <summary>
        /// Areas shown in clbSceneryAreas; the scan links each one to its list item by comparing
        /// titles, not positions.
        /// </summary>
        private List<SceneryElement> sections;
        /// <summary>
        /// Simulator root folder, used to resolve relative area paths and to recognise the stock
        /// scenery folder.
        /// </summary>
        private string PathToSimulator;
        /// <summary>
        /// Pointer position inside the pressed control at mouse down; MouseMove measures movement
        /// from it.
        /// </summary>
        private Point _Offset;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panel1;
        private ResizeIconButton bSubmit;
        private ResizeIconButton ibScanScenery;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox clbSceneryAreas;
        private Definitions profile = Definitions.Instance;
        /// <summary>
        /// True only between a mouse down and mouse up on the title strip.
        /// </summary>
        private Boolean _Moving = false;
        private System.ComponentModel.IContainer components = null;

        public SceneryScanner()
        {
            InitializeComponent();

            // The form has no border (FormBorderStyle.None), so these handlers on the top strip
            // and its caption let the user drag the window.
            this.pnlTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);

            sections = new List<SceneryElement>();
            SceneryFinder sceneryFinder = new SceneryFinder();
            // ReadSceneryCfgs must run before PathToSimulator and sections are read from the
            // finder.
            sceneryFinder.ReadSceneryCfgs();
            PathToSimulator = sceneryFinder.PathToSimulator;

            List<GeoLocation> coords = new List<GeoLocation>();
            foreach (SceneryElement simElem in sceneryFinder.sections)
            {
                // Entries without a local path are ignored and never appear in the list.
                if (simElem.Local != null)
                {
                    String sTemp = simElem.Local;
                    // Relative paths are made absolute so the prefix test below compares full
                    // paths.
                    if (!Path.IsPathRooted(sTemp))
                    {
                        if (simElem.parent == PARENT.ADDONXML) // packages have paths relative to the package folder
                        {
                            sTemp = Path.Combine(simElem.packageRef.Path, sTemp);
                        }
                        else // other paths are relative to the simulator's root folder
                        {
                            sTemp = Path.Combine(sceneryFinder.PathToSimulator, sTemp);
                        }
                    }

                    // Case-insensitive prefix test: with a root of C:\Sim, C:\Sim\Scenery\World is
                    // treated as stock scenery and left out, while C:\Addons\KSEA is listed.
                    if (!sTemp.ToLower().StartsWith(Path.Combine(sceneryFinder.PathToSimulator.ToLower(),
                        "scenery")))
                    {
                        sections.Add(simElem);
                        // Each listed area starts checked and is registered with gateinfo; the
                        // loop below then overrides the check from stored settings.
                        this.clbSceneryAreas.Items.Add(simElem.Title, true);
                        profile.gateinfo.AddSceneryArea(simElem.Title);
                    }
                }
            }

            // For each stored area, the first list item whose title equals it takes its stored
            // included flag; stored titles with no list item are ignored.
            List<SceneryArea> sa = profile.gateinfo.GetSceneryAreas();
            foreach (SceneryArea s in sa)
            {
                for (int i=0;i < this.clbSceneryAreas.Items.Count; i++)
                { 
                    if(this.clbSceneryAreas.Items[i].Equals(s.title))
                    {
                        clbSceneryAreas.SetItemChecked(i, s.included);
                        break;
                    }
                }
            }
            // Hooked last so the check states saved at closing are the ones set above or changed
            // later.
            FormClosing += LocalFormClosing;
        }

        /// <summary>
        /// Saves every item's checked state under its title, whether the form closes through the X
        /// label, the Close button or the end of a scan.
        /// </summary>
        private void LocalFormClosing(object sender,FormClosingEventArgs e)
        {
            for (int i = 0; i < this.clbSceneryAreas.Items.Count; i++)
            {
                profile.gateinfo.UpdateSceneryArea(this.clbSceneryAreas.Items[i].ToString(),
                    this.clbSceneryAreas.CheckedIndices.Contains(i));
            }
        }
       
        private void lblClose_Click(object sender, EventArgs e)
        {
            this.Close();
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
                // Shifts the form by the pointer's movement since mouse down. For example, pressed
                // at (10,5) and now at (25,3), the form moves 15 right and 2 up. Because the
                // control moves with the form, the offset stays valid.
                var temp = Location;
                temp.X += (e.X - _Offset.X);
                temp.Y += (e.Y - _Offset.Y);
                Location = temp;
            }
        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        /// <summary>
        /// Scans the bgl files of every checked area, merges the airports found, writes them to
        /// gateinfo and closes the form.
        /// </summary>
        private void ibScanScenery_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Airports found across all checked areas, keyed by ICAO; areas are visited in the
            // order of sections.
            Dictionary<String, Database.AirportInformation> addons = new Dictionary<String, Database.AirportInformation>();
            foreach (SceneryElement simElem in sections)
            {
                // Finds this area's list item by title and scans only if that item is checked; the
                // break stops at the first matching item.
                for (int i=0;i< this.clbSceneryAreas.Items.Count; i++)
                {
                    if (this.clbSceneryAreas.Items[i].Equals(simElem.Title) && this.clbSceneryAreas.CheckedIndices.Contains(i))
                    {
                        String sTemp = simElem.Local;
                        List<System.IO.FileInfo> bglList = new List<System.IO.FileInfo>();
                        // scan the directory for bgl files
                        if (!Path.IsPathRooted(sTemp))
                        {
                            if (simElem.parent == PARENT.ADDONXML) // packages have paths relative to the package folder
                            {
                                sTemp = Path.Combine(simElem.packageRef.Path, sTemp);
                            }
                            else // other paths are relative to the simulator's root folder
                            {
                                sTemp = Path.Combine(PathToSimulator, sTemp);
                            }
                        }

                        // Folders outside the simulator's scenery folder get a scenery subfolder
                        // appended unless they already end in one. For example, C:\Addons\KSEA
                        // becomes C:\Addons\KSEA\scenery.
                        if (!sTemp.ToLower().StartsWith(Path.Combine(PathToSimulator.ToLower(),
                            "scenery")))
                        {
                            if (!sTemp.ToLower().EndsWith("" + Path.DirectorySeparatorChar + "scenery"))
                                sTemp = Path.Combine(sTemp, "scenery");
                        }
                        System.IO.DirectoryInfo section_local = new System.IO.DirectoryInfo(sTemp);

                        // Only .bgl files directly in that folder are read; a missing folder
                        // leaves the list empty, so the area finds nothing.
                        if (section_local.Exists)
                            bglList.AddRange(section_local.GetFiles("*.bgl"));
                        Boolean update = false;
                        foreach (System.IO.FileInfo fi in bglList)
                        {
                            // Empty files are skipped before the header parser reads them.
                            if (fi.Length == 0)
                            {
                                continue;
                            }

                            using (System.IO.FileStream file = new System.IO.FileStream(fi.FullName,
                                System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                Bgl.Header header = new Bgl.Header(file);
                                foreach (Bgl.Section section in header.sections)
                                {
                                    foreach (Bgl.SubSection subSection in section.subSections)
                                    {
                                        foreach (Bgl.AirportSubSection airportSubSection in subSection.subSectionData)
                                        {
                                            Database.AirportInformation data;
                                            // An airport stored with no runways is dropped when a
                                            // later record for it has runways, so the fuller
                                            // record can take its place.
                                            if (addons.TryGetValue(airportSubSection.icao, out data)) {
                                                if (data.runways.Count == 0 && airportSubSection.numRunways > 0)
                                                {
                                                        addons.Remove(airportSubSection.icao);
                                                }
                                            }
                                            // An airport is kept only if it has at least one
                                            // runway or start record and no entry for it exists
                                            // yet.
                                            if (!addons.ContainsKey(airportSubSection.icao) &&
                                                (airportSubSection.numRunways > 0 || airportSubSection.numStart > 0))
                                            {
                                                // Marks that this area contributed at least one new
                                                // airport.
                                                update = true;
                                                Database.AirportInformation airportInfo = new Database.AirportInformation();
                                                airportInfo.icao = airportSubSection.icao;
                                                // The description always starts with a space and is
                                                // just a single space when the record has no name.
                                                airportInfo.description = " " + ((airportSubSection.nameRec != null && airportSubSection.nameRec.name != null &&
                                                    airportSubSection.nameRec.name.Length > 0) ? airportSubSection.nameRec.name : "");
                                                airportInfo.latitude = airportSubSection.latitude;
                                                airportInfo.longitude = airportSubSection.longitude;
                                                airportInfo.runways = new List<Database.RunwayInformation>();
                                                foreach (Bgl.RunwaySubSection rww in airportSubSection.runways)
                                                {
                                                    Database.RunwayInformation runway = new Database.RunwayInformation();
                                                    runway.icao = airportSubSection.icao; 
                                                    runway.rwnum = rww.rwnum;
                                                    runway.rwid = rww.rwid;
                                                    runway.latitude = rww.startPoint.Latitude;
                                                    runway.longitude = rww.startPoint.Longitude;
                                                    runway.altitude = rww.startPoint.Altitude;
                                                    // Heading is the bearing from the runway's start
                                                    // point to its end point; length and width are
                                                    // rounded to whole units.
                                                    runway.heading = GeoCalc.degreeBearing(rww.startPoint, rww.endPoint);
                                                    runway.length = Math.Round(rww.length);
                                                    runway.width = Math.Round(rww.width);
                                                    airportInfo.runways.Add(runway);
                                                }
                                                addons.Add(airportSubSection.icao.ToUpper(), airportInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // An area that added no new airport is unchecked, and LocalFormClosing
                        // saves that cleared state when the form closes below.
                        if (!update)
                        { 
                            this.clbSceneryAreas.SetItemChecked(i,false);
                        }
                        break;
                    }
                }
            }
            // The stored add-on list is replaced, not merged. Runways are added only for ICAOs
            // with no stored runways, so airports that already have runways are not given a second
            // set.
            profile.gateinfo.ClearAddonAirports();
            foreach (Database.AirportInformation a in addons.Values)
            {
                profile.gateinfo.AddAddonAirport(a);
                if (profile.gateinfo.GetRwunwayCount(a.icao) == 0)
                {
                    foreach (Database.RunwayInformation runway in a.runways)
                        profile.gateinfo.AddRunway(runway);
                }
            }
            this.Cursor = Cursors.Default;
            // Closing runs LocalFormClosing, which saves the check states, including those cleared
            // during this scan.
            this.Close();
        }

        private void bSubmit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region private methods
        /// <summary>
        /// Adds .bgl files from dinf and all of its subfolders, visiting subfolders before the
        /// folder's own files. It skips any file whose full path contains "AIRAC" (a case-sensitive
        /// match).
        /// </summary>
        private void ScanForBGLsRecursively(DirectoryInfo dinf, List<FileInfo> bgls)
        {
            foreach(DirectoryInfo dinf2 in dinf.GetDirectories())
            {
                ScanForBGLsRecursively(dinf2, bgls);
            }

            foreach (FileInfo f in dinf.GetFiles("*.bgl"))
            {
                if (!f.FullName.Contains("AIRAC"))
                    bgls.Add(f);
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// form release its controls.
        /// </summary>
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
        /// Builds the layout: a 30-pixel white top strip with icon, caption and an X label that
        /// closes the form, above a bordered panel holding the checked list, the scan button and
        /// the Close button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SceneryScanner));
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.clbSceneryAreas = new System.Windows.Forms.CheckedListBox();
            this.ibScanScenery = new ResizeIconButton();
            this.bSubmit = new ResizeIconButton();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.lblClose);
            this.pnlTop.Controls.Add(this.lblTop);
            this.pnlTop.Controls.Add(this.pictureBox3);
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(429, 30);
            this.pnlTop.TabIndex = 26;
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(90)))), ((int)(((byte)(0)))));
            this.lblClose.Location = new System.Drawing.Point(402, 4);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(18, 19);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTop.Location = new System.Drawing.Point(43, 6);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(197, 16);
            this.lblTop.TabIndex = 1;
            this.lblTop.Text = "Scan scenery library for addons";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_settings;
            this.pictureBox3.Location = new System.Drawing.Point(5, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(27, 27);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.clbSceneryAreas);
            this.panel1.Controls.Add(this.ibScanScenery);
            this.panel1.Controls.Add(this.bSubmit);
            this.panel1.Location = new System.Drawing.Point(0, 29);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(429, 402);
            this.panel1.TabIndex = 27;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 13);
            this.label1.TabIndex = 57;
            this.label1.Text = "Included scenery areas";
            // 
            // clbSceneryAreas
            // 
            this.clbSceneryAreas.CheckOnClick = true;
            this.clbSceneryAreas.FormattingEnabled = true;
            this.clbSceneryAreas.Location = new System.Drawing.Point(16, 29);
            this.clbSceneryAreas.Name = "clbSceneryAreas";
            this.clbSceneryAreas.Size = new System.Drawing.Size(396, 229);
            this.clbSceneryAreas.TabIndex = 56;
            // 
            // ibScanScenery
            // 
            this.ibScanScenery.BackColor = System.Drawing.Color.Gainsboro;
            this.ibScanScenery.BorderWidth = 2;
            this.ibScanScenery.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(90)))), ((int)(((byte)(0)))));
            this.ibScanScenery.FlatAppearance.BorderSize = 2;
            this.ibScanScenery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ibScanScenery.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ibScanScenery.Location = new System.Drawing.Point(119, 264);
            this.ibScanScenery.Name = "ibScanScenery";
            this.ibScanScenery.Size = new System.Drawing.Size(201, 58);
            this.ibScanScenery.TabIndex = 55;
            this.ibScanScenery.Text = "Scan library";
            this.ibScanScenery.UseVisualStyleBackColor = false;
            this.ibScanScenery.Click += new System.EventHandler(this.ibScanScenery_Click);
            // 
            // bSubmit
            // 
            this.bSubmit.BackColor = System.Drawing.Color.Gainsboro;
            this.bSubmit.BorderWidth = 2;
            this.bSubmit.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(90)))), ((int)(((byte)(0)))));
            this.bSubmit.FlatAppearance.BorderSize = 2;
            this.bSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSubmit.Location = new System.Drawing.Point(168, 358);
            this.bSubmit.Name = "bSubmit";
            this.bSubmit.Size = new System.Drawing.Size(104, 31);
            this.bSubmit.TabIndex = 53;
            this.bSubmit.Text = "Close";
            this.bSubmit.UseVisualStyleBackColor = false;
            this.bSubmit.Click += new System.EventHandler(this.bSubmit_Click);
            // 
            // SceneryScanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 431);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SceneryScanner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wama Settings";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
