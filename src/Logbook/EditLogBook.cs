/*
 * Shows the flight log in a grid that can be filtered, edits logging and landing-recording
 * settings, and exports the selected flights in several file formats. Settings controls write
 * straight into the shared Definitions instance as they change, and the constructor loads them
 * from it. bLoad_Click rebuilds the grid from profile.GetEntries and keeps each flight's guid in a
 * hidden first column. Every later action, such as delete, export, playback or the context menu,
 * reads that guid back and looks the entry up again with GetEntryFromLog. The borderless window is
 * moved by dragging its title strip and resized by dragging a thin panel below the buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WhereAreMyAircraft.Helpers;
using WhereAreMyAircraft.Properties;

namespace WhereAreMyAircraft.Logbook
{
    public partial class EditLogBook : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared settings and log store. Every settings handler below writes into it as soon as
        /// its control changes, so there is no separate save step in this form.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        private Random rnd = new Random();
        /// <summary>
        /// Entry under the last right-click, set in DgvLogBook_MouseDown and read by
        /// contextMenuStrip1_ItemClicked once a menu item is chosen.
        /// </summary>
        private LogEntry rightClickedEntry;
        /// <summary>
        /// Counter for generated waypoint ids, shared between FlightplanExport, which resets it to
        /// 0 for each file, and CreateATCWaypoint, which increments it.
        /// </summary>
        private int wpnum;

        // Moving this form
        private bool _Moving = false;
        /// <summary>
        /// Mouse position inside the pressed title control at the moment the drag starts, in that
        /// control's client coordinates.
        /// </summary>
        private Point _Offset;

        // Resizing this form
        private bool _Resizing = false;
        /// <summary>
        /// Heights of the form, the main panel and the grid taken when a resize drag starts; the
        /// drag adds its offset to these values and not to the live sizes.
        /// </summary>
        private int _SizeForm;
        private int _SizePanel;
        private int _SizeDGV;


        /// <summary>
        /// The order matters here: sizes first, then layout, then combo contents, then settings,
        /// and the grid load last, so that bLoad_Click sees filled controls.
        /// </summary>
        public EditLogBook()
        {
            InitializeComponent();
            // Restores the heights saved by the last resize drag (Resizing_MouseUp); the widths
            // keep their designer values.
            Size = new Size(Size.Width, profile.LbeSizeForm);
            panel1.Size = new Size(panel1.Size.Width, profile.LbeSizePanel);
            dgvLogBook.Size = new Size(dgvLogBook.Size.Width, profile.LbeSizeDGV);
            // Wired in code rather than in the designer. It handles landing playback on left-click
            // and the details menu on right-click.
            this.dgvLogBook.MouseDown += new MouseEventHandler(DgvLogBook_MouseDown);

            // The same layout rule Resizing_MouseUp applies: the button strip sits 6 px under the
            // grid and the drag strip 1 px under the buttons. With the designer values (grid at Y
            // 121, height 215) the buttons land at Y 342, which matches the designer location.
            buttonPanel.Location = new Point(buttonPanel.Location.X, dgvLogBook.Location.Y + dgvLogBook.Size.Height + 6);
            dragPanel.Location = new Point(dragPanel.Location.X, buttonPanel.Location.Y + buttonPanel.Size.Height + 1);

            // Replaces the designer's 2 px border for the Close button with a 1 px border in the
            // same orange.
            this.buttonNo.FlatAppearance.BorderColor = System.Drawing.ColorTranslator.FromHtml("#FF5A00");
            this.buttonNo.FlatAppearance.BorderSize = 1;

            //moving
            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            // The title strip and both labels on it share one set of drag handlers, so a drag that
            // starts on any of them moves the form.
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            // The labels cover parts of the title strip, so they need the same handlers or a press
            // on the text would not start a move.
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            this.lbSetDb.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lbSetDb.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lbSetDb.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);

            //resizing
            this.dragPanel.MouseDown += new MouseEventHandler(this.Resizing_MouseDown);
            // Press, move and release on the thin strip below the buttons drive a vertical resize;
            // the cursor shape hints at that.
            this.dragPanel.MouseMove += new MouseEventHandler(this.Resizing_MouseMove);
            this.dragPanel.MouseUp += new MouseEventHandler(this.Resizing_MouseUp);
            this.dragPanel.Cursor = Cursors.SizeNS;

            // Centres every column header; cell alignment comes from each column's own style in
            // the designer.
            foreach (System.Windows.Forms.DataGridViewColumn c in this.dgvLogBook.Columns)
            {
                c.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            }

            // fill airport lists
            foreach (string item in profile.GetAllDepartures())
            {
                // Origin choices come from every departure location known to the log, and
                // destinations (below) from every arrival location.
                cbOrigin.Items.Add(item);
            }
            foreach (string item in profile.GetAllArrivals())
            {
                cbDestination.Items.Add(item);
            }
            // Suggest mode with ListItems source offers only strings that already exist in the
            // lists filled above.
            cbOrigin.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbOrigin.AutoCompleteSource = AutoCompleteSource.ListItems;
            cbDestination.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbDestination.AutoCompleteSource = AutoCompleteSource.ListItems;

            // The aircraft list is filled from the log the same way, through LoadAircraftCombo.
            LoadAircraftCombo();
            cbAircraft.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbAircraft.AutoCompleteSource = AutoCompleteSource.ListItems;

            profile.LogFlights = !profile.LogFlights;       // workaround to get pbReadOnly set to proper value
            // pbReadOnly_Click flips LogFlights and sets the icon. Inverting the flag first means
            // the pair leaves LogFlights at its stored value with the matching green or red image.
            pbReadOnly_Click(null, null);
            // NumericUpDown throws when Value is outside Minimum..Maximum, so the stored values
            // must fit the designer ranges: 1..100 for duration, 1..600 for waypoint seconds. A
            // changed value also fires the ValueChanged handler, which writes the same number back
            // to the profile.
            nudFlightDuration.Value = Convert.ToDecimal(profile.MinDuration);
            nudWaypointTimeout.Value = Convert.ToDecimal(profile.WaypointSeconds);
            cbLogRoutes.Checked = profile.LogRoutes;
            // The designer leaves the box unchecked, so if the stored flag is also false no
            // CheckedChanged fires; the direct call makes sure the waypoint field is disabled in
            // that case.
            cbLogRoutes_CheckedChanged(null, null); // workaround to get enabled right

            // The first load therefore filters from midnight of the date shown in dpiFrom, so an
            // untouched picker limits the initial list to flights from today on.
            fDateFrom.Checked = true;

            cbRecord.Checked = profile.RecordLandings;
            nudLandAlt.Value = Convert.ToDecimal(profile.LandingAlt);
            nudrecSec.Value = Convert.ToDecimal(profile.RecordingTime);
            // Checking one radio button clears the other, and both handlers write ArmManually, so
            // the profile ends up with the same value either way.
            if (profile.ArmManually) rbArmManually.Checked = true; else rbArmBelow.Checked = true;
            cbCropScs.Checked = profile.CropScreenshots;
            // The keep-original box is handled on Click, which setting Checked in code does not
            // raise, so this line does not write back to the profile.
            cbKeepOriginalScs.Checked = profile.KeepOriginalScreenshots;

            // Fills the grid once on opening, using the filters set up above.
            bLoad_Click(null, null);
        }

        /// <summary>
        /// Starts a move. The offset is taken relative to whichever title control was pressed.
        /// </summary>
        private void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            _Moving = true;
            _Offset = new Point(e.X, e.Y);
        }

        private void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                // The pressed control moves with the form, so the pointer keeps returning to the
                // same client offset and each event adds only the latest delta. Pressing at (10,5)
                // and moving to (14,3) shifts the form by (+4,-2).
                Point newlocation = this.Location;
                newlocation.X += (e.X - _Offset.X);
                newlocation.Y += (e.Y - _Offset.Y);
                this.Location = newlocation;
            }
        }

        /// <summary>
        /// Ends the move; further MouseMove events are ignored until the next press.
        /// </summary>
        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        /// <summary>
        /// Takes the starting heights so MouseMove can apply the total drag distance, not a running
        /// sum.
        /// </summary>
        private void Resizing_MouseDown(object sender, MouseEventArgs e)
        {
            _Resizing = true;
            _SizeForm = Size.Height;
            _SizePanel = panel1.Size.Height;
            _SizeDGV = dgvLogBook.Size.Height;

            // hide control elements we don't want to see while resizing
            buttonPanel.Visible = false;
            // Both strips stay hidden during the drag and are placed again below the grid on
            // release.
            dragPanel.Visible = false;
        }

        private void Resizing_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Resizing)
            {
                // e.Y is measured from the top of the drag strip, which does not move during the
                // drag, so it is the whole distance dragged. Dragging 50 px down makes the form,
                // panel and grid each 50 px taller than at the press.
                Size = new Size(Size.Width, _SizeForm + e.Y);
                panel1.Size = new Size(panel1.Size.Width, _SizePanel + e.Y);
                dgvLogBook.Size = new Size(dgvLogBook.Size.Width, _SizeDGV + e.Y);
            }
        }

        private void Resizing_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Resizing)
            {
                // Saves the new heights so the constructor restores them the next time the form
                // opens.
                profile.LbeSizeDGV = dgvLogBook.Size.Height;
                profile.LbeSizeForm = Size.Height;
                profile.LbeSizePanel = panel1.Size.Height;

                // reposition control elements 
                buttonPanel.Location = new Point(buttonPanel.Location.X, dgvLogBook.Location.Y + dgvLogBook.Size.Height + 6);
                // The same 6 px and 1 px spacing the constructor uses, now measured from the
                // resized grid.
                dragPanel.Location = new Point(dragPanel.Location.X, buttonPanel.Location.Y + buttonPanel.Size.Height + 1);

                // show them again
                buttonPanel.Visible = true;
                dragPanel.Visible = true;

                // finish resizing
                _Resizing = false;
            }
        }


        //needed methods
        private void buttonNo_Click(object sender, EventArgs e)
        {
            // Closes the form; settings are already in the profile, so closing discards nothing.
            Close();
        }

        /// <summary>
        /// Clears the list before refilling, so calling this again shows only the aircraft
        /// currently in the log.
        /// </summary>
        private void LoadAircraftCombo()
        {
            cbAircraft.Items.Clear();
            foreach (String item in profile.GetAllAircraftInLog())
            {
                cbAircraft.Items.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch with the active filters. It runs at start-up, on the Load
        /// button, and after the delete and resume dialogs.
        /// </summary>
        private void bLoad_Click(object sender, EventArgs e)
        {
            dgvLogBook.Rows.Clear();
            // Defaults for an unchecked filter: null for text fields and the widest DateTime range
            // for dates. These are what GetEntries receives when a filter box is not ticked.
            string thisAircraft = null;
            DateTime thisFrom = DateTime.MinValue;
            DateTime thisTo = DateTime.MaxValue;
            String thisOrigin = null;
            String thisDestination = null;
            
            if (fAircraft.Checked)
            {
                // A ticked aircraft filter with nothing selected, or with an empty item, falls
                // back to no aircraft filter.
                if (cbAircraft.SelectedItem != null && cbAircraft.SelectedItem.ToString().Length > 0)
                {
                    thisAircraft = cbAircraft.SelectedItem.ToString();
                }
            }

            if (fDateFrom.Checked)
            {
                // The start date drops the picker's time of day, so the range begins at 00:00 of
                // the chosen day.
                thisFrom = dpiFrom.Value;
                System.TimeSpan t = new System.TimeSpan(0, 0, 0);
                thisFrom = thisFrom.Date + t;
            }
            if (fDateTo.Checked)
            {
                // The end date is set to 23:59:00 of the chosen day, so the range covers that day
                // up to its last minute.
                thisTo = dpiTo.Value;
                System.TimeSpan t = new System.TimeSpan(23, 59, 0);
                thisTo = thisTo.Date + t;
            }
            // Origin and destination filter only on a selected list item; text typed but not
            // matched to an item is ignored.
            if (fOrigin.Checked && cbOrigin.SelectedItem != null)
            {
                thisOrigin = cbOrigin.SelectedItem.ToString();
            }
            if (fDestination.Checked && cbDestination.SelectedItem != null)
            {
                thisDestination = cbDestination.SelectedItem.ToString();
            }

            // GetEntries applies the aircraft, date and airport filters. The comment filter is
            // applied afterwards, entry by entry, in the loop below.
            List<LogEntry> entries = profile.GetEntries(thisAircraft, thisFrom, thisTo, thisOrigin, thisDestination);
            foreach (LogEntry entry in entries)
            {
                // The comment filter is active only when its box is ticked and the text is not
                // empty. It matches when any comment of the entry contains the text, ignoring
                // case.
                if (fComment.Checked && tbComment.Text != null && tbComment.Text.Length > 0)
                {
                    List<LogComment> comments = profile.GetComments(entry);
                    // With the comment filter active, an entry that has no comments at all is
                    // always left out.
                    if (comments == null || comments.Count == 0) continue;
                    Boolean found = false;
                    foreach (LogComment comment in comments)
                    {
                        if (comment.comment.ToLower().Contains(tbComment.Text.ToLower()))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found) continue;
                }

                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgvLogBook);
                // The hidden GUID column holds the key that every later action reads back from
                // Cells[0] to find the entry in the log.
                row.Cells[0].Value = entry.guid;
                row.Cells[1].Value = entry.aircraft;
                row.Cells[2].Value = entry.departure.location;
                row.Cells[3].Value = entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm");
                row.Cells[4].Value = entry.arrival.location;
                row.Cells[5].Value = entry.arrival.timestamp.ToString("yyyy-MM-dd HH:mm");
                // A stored sim duration of 0 makes the column show arrival minus departure
                // instead. A non-zero duration of 5400 seconds gives Hours 1 and Minutes 30.
                if(entry.durationsim == 0)
                {
                    // workaround at the moment, because of previously not used duration property
                    TimeSpan t = new TimeSpan(entry.arrival.timestamp.Ticks - entry.departure.timestamp.Ticks);
                    row.Cells[6].Value = t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes);
                }
                else
                {
                    // durationsim is in seconds. It is converted to ticks by multiplying by
                    // TicksPerSecond and rounded to a whole tick count by Convert.ToInt64.
                    TimeSpan t = new TimeSpan(Convert.ToInt64(entry.durationsim * TimeSpan.TicksPerSecond));
                    row.Cells[6].Value = t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes);
                }
                // Distance is shown to one decimal place.
                row.Cells[7].Value = Math.Round(entry.milesTraveled, 1);
                // The playback link appears only when a landing path is stored and that file still
                // exists on disk.
                if (entry.RecordedLanding != null && System.IO.File.Exists(entry.RecordedLanding))
                {
                    row.Cells[8].Value = "Play back landing";
                } else
                {
                    // Otherwise the button cell is passed to the grid's DataGridViewCellVisibility
                    // with false and the column width.
                    dgvLogBook.DataGridViewCellVisibility(row.Cells[8], dgvLogBook.Columns[8].Width, false);
                }
                dgvLogBook.Rows.Add(row);
            }
            // Gives the grid focus after loading.
            dgvLogBook.Select();
        }

        /// <summary>
        /// Deleting goes through ConfirmDialog in LOGS mode, which receives the entries resolved
        /// from the selected rows' guids.
        /// </summary>
        private void bDeleteRows_Click(object sender, EventArgs e)
        {
            if (dgvLogBook.SelectedRows == null || dgvLogBook.SelectedRows.Count == 0)
            {
                TimedMessage tm = new TimedMessage("Nothing to delete!", 1);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
            }
            else
            {
                List<LogEntry> todelete = new List<LogEntry>();
                foreach (DataGridViewRow row in dgvLogBook.SelectedRows)
                {
                    // If a guid is no longer in the log, GetEntryFromLog's result is added to the
                    // list as returned.
                    todelete.Add(Definitions.Instance.GetEntryFromLog(row.Cells[0].Value.ToString()));
                }
                ConfirmDialog cd = new ConfirmDialog(todelete, ConfirmDialog.MODE.LOGS);
                cd.StartPosition = FormStartPosition.CenterParent;
                cd.ShowDialog(this);
                // Reloads after the dialog closes, whatever the user chose, so the grid matches
                // the log again.
                bLoad_Click(null, null);
            }
        }

        /// <summary>
        /// Exports the selected rows in the format chosen in the save dialog. Nothing is written
        /// unless the dialog returns OK.
        /// </summary>
        private void bExportRows_Click(object sender, EventArgs e)
        {
            if (dgvLogBook.SelectedRows == null || dgvLogBook.SelectedRows.Count == 0)
            {
                TimedMessage tm = new TimedMessage("Nothing to export!", 1);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // FilterIndex is 1-based and follows this order: 1 kmz, 2 HTML table, 3 csv, 4
                // pln, 5 HTML scrapbook. Two entries share *.html, so only the index tells a table
                // from a scrapbook.
                dialog.Filter = "Google Earth file (*.kmz)|*.kmz|HTML table (*.html)|*.html|Comma separated (*.csv)|*.csv|Flightplan (*.pln)|*.pln|HTML scrapbook (*.html)|*.html";
                dialog.FilterIndex = 1;
                // The default name carries the current date and time in year, month, day, hour,
                // minute, second order, each part after the year passed through make2Digits.
                dialog.FileName = "WAMA_Logbook_Export_" + DateTime.Now.Year.ToString() +
                    Definitions.make2Digits(DateTime.Now.Month) +
                    Definitions.make2Digits(DateTime.Now.Day) +
                    Definitions.make2Digits(DateTime.Now.Hour) +
                    Definitions.make2Digits(DateTime.Now.Minute) +
                    Definitions.make2Digits(DateTime.Now.Second);
                // Uses the configured export folder as the starting directory when one is set.
                if (profile.GeExportPath != null && profile.GeExportPath.Length > 0) dialog.InitialDirectory = profile.GeExportPath;
                dialog.RestoreDirectory = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    //Write to output stream
                    if (dialog.FilterIndex == 1)
                    {
                        KmlExport(dialog.FileName);
                        // After writing, the file is opened with its associated program. The
                        // flight plan export below is the only branch that does not do this.
                        System.Diagnostics.Process.Start(dialog.FileName);
                    }

                    if (dialog.FilterIndex == 3)
                    {
                        CSVExport(dialog.FileName);
                        System.Diagnostics.Process.Start(dialog.FileName);
                    }

                    if (dialog.FilterIndex == 2)
                    {
                        HTMLExport(dialog.FileName);
                        System.Diagnostics.Process.Start(dialog.FileName);
                    }

                    if (dialog.FilterIndex == 4)
                    {
                        // One .pln is written per selected row, and none is opened afterwards.
                        FlightplanExport(dialog.FileName);
                    }

                    if (dialog.FilterIndex == 5)
                    {
                        ScrapbookExport(dialog.FileName);
                        System.Diagnostics.Process.Start(dialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one CSV line per selected entry under a 23-column header. The columns must stay
        /// in the same order as the values added in the loop.
        /// </summary>
        private void CSVExport(string csvFileName)
        {
            if (File.Exists(csvFileName)) File.Delete(csvFileName);
            // append false together with the Delete above means each export starts a new file,
            // encoded as UTF-8.
            CsvFileWriter writer = new CsvFileWriter(csvFileName, false, Encoding.UTF8);
            CsvRow header = new CsvRow();
            header.Add("Aircraft");
            header.Add("Origin");
            header.Add("Departure");
            header.Add("Comment");
            header.Add("Destination");
            header.Add("Arrival");
            header.Add("Comment");
            header.Add("Time away");
            header.Add("Miles traveled");
            header.Add("Time in sim");
            header.Add("Payload lb");
            header.Add("Fuel burn lb");
            header.Add("Landing vertical speed fpm");
            header.Add("Landing lateral speed kn");
            header.Add("Landing longitudinal speed kn");
            header.Add("Landing pitch deg");
            header.Add("Landing bank deg");
            header.Add("Landing heading deg");
            header.Add("Wind");
            header.Add("Temperature");
            header.Add("Precipitation");
            header.Add("Visibility");
            header.Add("Pressure");
            writer.WriteRow(header);
            foreach (LogEntry entry in GetSelectedEntries())
            {
                List<LogComment> comments = profile.GetComments(entry);

                CsvRow row = new CsvRow();
                row.Add(entry.aircraft);
                row.Add(entry.departure.location);
                row.Add(entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm"));
                String commentDep = "";
                // A comment belongs to the departure column only if its timestamp equals the
                // departure timestamp exactly; the first match wins, and no match leaves the cell
                // empty.
                foreach (LogComment comment in comments)
                {
                    if (comment.scTimestamp.Equals(entry.departure.timestamp)) { commentDep = comment.comment; break; }
                }
                row.Add(commentDep);
                row.Add(entry.arrival.location);
                row.Add(entry.arrival.timestamp.ToString("yyyy-MM-dd HH:mm"));
                commentDep = "";
                foreach (LogComment comment in comments)
                {
                    if (comment.scTimestamp.Equals(entry.arrival.timestamp)) { commentDep = comment.comment; break; }
                }
                row.Add(commentDep);
                // Arrival minus departure in ticks. It is the fallback for the first time column
                // and the value of the second.
                Int64 tsim = entry.arrival.timestamp.Ticks - entry.departure.timestamp.Ticks;
                TimeSpan t = new TimeSpan(Convert.ToInt64(entry.durationsim * TimeSpan.TicksPerSecond));
                // If the stored sim duration has no whole minutes or hours, the column falls back
                // to the timestamp span. A durationsim of 45 seconds gives 0 hours and 0 minutes,
                // so the span is shown.
                if (t.Hours + t.Minutes == 0) t = new TimeSpan(tsim);
                row.Add(t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes));
                row.Add(Math.Round(entry.milesTraveled, 1).ToString());
                // The second time column always uses the departure-to-arrival span.
                t = new TimeSpan(tsim);
                row.Add(t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes));
                row.Add(Math.Round(entry.payload, 0).ToString());
                row.Add(Math.Round(entry.fuelburn, 0).ToString());
                // Each landing value is scaled and rounded to whole units for the unit named in
                // its header column: vertical speed times 60, the two horizontal speeds times
                // 0.592484.
                row.Add(Math.Round(entry.verticalspeed * 60, 0).ToString());
                row.Add(Math.Round(entry.lateralspeed * 0.592484, 0).ToString());
                row.Add(Math.Round(entry.longitudinalspeed * 0.592484, 0).ToString());
                // Angles are stored in radians and converted to degrees; pitch and bank keep two
                // decimals, heading none.
                row.Add(Math.Round(GeoCalc.RadiansToDegrees(entry.pitch), 2).ToString());
                row.Add(Math.Round(GeoCalc.RadiansToDegrees(entry.bank), 2).ToString());
                row.Add(Math.Round(GeoCalc.RadiansToDegrees(entry.heading), 0).ToString());
                row.Add(entry.wind);
                row.Add(entry.temperature);
                row.Add(entry.precipitation);
                row.Add(entry.visibility);
                row.Add(entry.pressure);
                writer.WriteRow(row);
            }
            writer.Close();
        }

        /// <summary>
        /// Page opening shared by the table and scrapbook exports. The ##CREA## token is replaced
        /// with the creation stamp when each line is written.
        /// </summary>
        private String[] htmlHeader = { "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">",
                                        "<HTML>",
                                        "<HEAD>",
                                        "<META HTTP-EQUIV=\"CONTENT-TYPE\" CONTENT=\"text/html; charset=utf-8\">",
                                        "<TITLE></TITLE>",
                                        "<META NAME=\"GENERATOR\" CONTENT=\"WAMA logbook\">",
                                        "<META NAME=\"AUTHOR\" CONTENT=\"Sample Author\">",
                                        "<META NAME=\"CREATED\" CONTENT=\"##CREA##\">",
                                        "<STYLE TYPE=\"text/css\">",
                                        "</STYLE>",
                                        "</HEAD>",
                                        "<BODY LANG=\"en-EN\" DIR=\"LTR\">" };

        /// <summary>
        /// Header row for the HTML table, with the same 23 headings in the same order as the CSV
        /// header; HTMLExport writes each entry's cells in this order.
        /// </summary>
        private String[] tableHeaderVertical = {   "<TABLE BORDER=1 BORDERCOLOR=\"#000000\" CELLPADDING=4 CELLSPACING=0>",
                                                    "\t<TR VALIGN=TOP>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Aircraft</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Origin</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Departure</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Comment</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Destination</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Arrival</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Comment</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD WIDTH=11%>",
                                                    "\t\t\t<P><B>Time away</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Miles traveled</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Time in sim</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Payload (lb)</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Fuel burn (lb)</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Landing vertical speed (fpm)</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Landing lateral speed (kn)</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Landing longitudinal speed (kn)</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Pitch deg</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Bank deg</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Heading deg</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Wind</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Temperature</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Precipitation</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Visibility</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD>",
                                                    "\t\t\t<P><B>Pressure</B></P>",
                                                    "\t\t</TD>",
                                                    "\t</TR>"  };

        /// <summary>
        /// Two-column table header written once per flight in the scrapbook, followed by one row
        /// per comment or screenshot.
        /// </summary>
        private String[] scrapbookTableHeader = { "<TABLE WIDTH=100% BORDER=1 BORDERCOLOR=\"#000000\" CELLPADDING=4 CELLSPACING=0>",
                                                    "\t<TR VALIGN=TOP>",
                                                    "\t\t<TD WIDTH=25%>",
                                                    "\t\t\t<P><B>Timestamp</B></P>",
                                                    "\t\t</TD>",
                                                    "\t\t<TD WIDTH=75% ALIGN=\"CENTER\">",
                                                    "\t\t\t<P><B>Screenshot</B></P>",
                                                    "\t\t</TD>",
                                                    "\t</TR>" };

        /// <summary>
        /// Writes the selected entries as a single HTML table with the same columns and formatting
        /// rules as CSVExport.
        /// </summary>
        private void HTMLExport(string htmlFileName)
        {
            if (File.Exists(htmlFileName)) File.Delete(htmlFileName);
            StreamWriter writer = new StreamWriter(htmlFileName);
            DateTime n = DateTime.Now;
            // Creation stamp for the header: year, month and day, a semicolon, then hour and
            // minute.
            String crea = n.Year.ToString() + Definitions.make2Digits(n.Month) + Definitions.make2Digits(n.Day) + ";" + Definitions.make2Digits(n.Hour) + Definitions.make2Digits(n.Minute);
            foreach (String h in htmlHeader)
            {
                writer.WriteLine(h.Replace("##CREA##", crea));
            }

            // The header rows contain no ##CREA## token, so the Replace leaves them unchanged.
            foreach (String h in tableHeaderVertical)
            {
                writer.WriteLine(h.Replace("##CREA##", crea));
            }

            // Each entry becomes one <TR> with cells in the order of tableHeaderVertical.
            foreach (LogEntry entry in GetSelectedEntries())
            {
                List<LogComment> comments = profile.GetComments(entry);

                writer.WriteLine("<TR VALIGN=TOP>");
                writer.WriteLine("<TD>" + entry.aircraft + "</TD>");
                writer.WriteLine("<TD>" + entry.departure.location + "</TD>");
                writer.WriteLine("<TD>" + entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm") + "</TD>");
                String commentDep = "";
                foreach (LogComment comment in comments)
                {
                    if (comment.scTimestamp.Equals(entry.departure.timestamp)) { commentDep = comment.comment;  break; }
                }
                writer.WriteLine("<TD>" + commentDep + "</TD>");
                writer.WriteLine("<TD>" + entry.arrival.location + "</TD>");
                writer.WriteLine("<TD>" + entry.arrival.timestamp.ToString("yyyy-MM-dd HH:mm") + "</TD>");
                commentDep = "";
                foreach (LogComment comment in comments)
                {
                    if (comment.scTimestamp.Equals(entry.arrival.timestamp)) { commentDep = comment.comment; break; }
                }
                writer.WriteLine("<TD>" + commentDep + "</TD>");
                // The time columns follow the same rules as in CSVExport: sim duration with a
                // fallback to the span, then the plain span.
                Int64 tsim = entry.arrival.timestamp.Ticks - entry.departure.timestamp.Ticks;
                TimeSpan t = new TimeSpan(Convert.ToInt64(entry.durationsim * TimeSpan.TicksPerSecond));
                if (t.Hours + t.Minutes == 0) t = new TimeSpan(tsim);
                writer.WriteLine("<TD>" + t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes) + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.milesTraveled, 1).ToString() + "</TD>");
                t = new TimeSpan(tsim);
                writer.WriteLine("<TD>" + t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes) + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.payload, 0).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.fuelburn, 0).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.verticalspeed * 60, 0).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.lateralspeed * 0.592484, 0).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(entry.longitudinalspeed * 0.592484, 0).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(GeoCalc.RadiansToDegrees(entry.pitch), 2).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(GeoCalc.RadiansToDegrees(entry.bank), 2).ToString() + "</TD>");
                writer.WriteLine("<TD>" + Math.Round(GeoCalc.RadiansToDegrees(entry.heading), 0).ToString() + "</TD>");
                // The degree sign in the wind text is written as the HTML entity &deg;.
                writer.WriteLine("<TD>" + entry.wind.Replace("°", "&deg;") + " </TD>");
                writer.WriteLine("<TD>" + entry.temperature + "</TD>");
                writer.WriteLine("<TD>" + entry.precipitation + "</TD>");
                writer.WriteLine("<TD>" + entry.visibility + "</TD>");
                writer.WriteLine("<TD>" + entry.pressure + "</TD>");
                writer.WriteLine("</TR>");
            }
            writer.WriteLine("</TABLE>");
            writer.WriteLine("</BODY>");
            writer.WriteLine("</HTML>");
            writer.Close();
        }

        /// <summary>
        /// Writes an HTML page with a summary block and a table of comments and screenshots for
        /// each selected flight, and copies the screenshots into a folder named after the page.
        /// </summary>
        private void ScrapbookExport(string htmlFileName)
        {
            // export path for this scrapbook, shots for each entry have their own subdirectory
            DirectoryInfo outputDi = new FileInfo(htmlFileName).Directory;
            // The page and its screenshot folder are both replaced. The folder is deleted with its
            // contents so that copies from an earlier export do not remain.
            if (File.Exists(htmlFileName)) File.Delete(htmlFileName);   // always overwrite
            // The folder name is the full page name plus _Screenshots: exporting trip.html creates
            // trip.html_Screenshots next to it.
            if (Directory.Exists(htmlFileName + "_Screenshots")) Directory.Delete(htmlFileName+ "_Screenshots", true); // clear the first
            DirectoryInfo screenshotFolder = Directory.CreateDirectory(htmlFileName + "_Screenshots");

            using (StreamWriter writer = new StreamWriter(htmlFileName))
            {
                DateTime n = DateTime.Now;
                String crea = n.Year.ToString() + Definitions.make2Digits(n.Month) + Definitions.make2Digits(n.Day) + ";" + Definitions.make2Digits(n.Hour) + Definitions.make2Digits(n.Minute);
                foreach (String h in htmlHeader)
                {
                    writer.WriteLine(h.Replace("##CREA##", crea));
                }

                // Each flight gets a paragraph with its summary lines, followed by its own table.
                foreach (LogEntry entry in GetSelectedEntries())
                {
                    writer.WriteLine("<p>");
                    writer.WriteLine("<B>Flight with " + entry.aircraft + "<br/></B>");
                    writer.WriteLine("<B>  from " + entry.departure.location + " to " + entry.arrival.location + "<br/></B>");
                    writer.WriteLine("<B>  Miles travelled " + Math.Round(entry.milesTraveled, 1).ToString() + "<br/></B>");
                    writer.WriteLine("<B>  Payload " + Math.Round(entry.payload, 1).ToString() + " lb<br/></B>");
                    writer.WriteLine("<B>  Fuel burn " + Math.Round(entry.fuelburn, 1).ToString() + " lb<br/></B>");
                    // Time away and time in sim use the same rules as the table and CSV exports.
                    Int64 tsim = entry.arrival.timestamp.Ticks - entry.departure.timestamp.Ticks;
                    TimeSpan t = new TimeSpan(Convert.ToInt64(entry.durationsim * TimeSpan.TicksPerSecond));
                    if (t.Hours + t.Minutes == 0) t = new TimeSpan(tsim);
                    writer.WriteLine("<B>  Time away " + t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes) + "<br/></B>");
                    t = new TimeSpan(tsim);
                    writer.WriteLine("<B>  Time in sim " + t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes) + "<br/></B>");
                    writer.WriteLine("<B>  Landing vertical speed " + Math.Round(entry.verticalspeed * 60, 0).ToString() + " fpm<br/></B>");

                    foreach (String h in scrapbookTableHeader)
                    {
                        writer.WriteLine(h);
                    }

                    // The comments of the entry are the base list; screenshots are merged into it
                    // below.
                    List<LogComment>comments = profile.GetComments(entry);
                    if (entry.screenshots != null)
                    {
                        // if comments are without screenshots then add them
                        foreach (ScreenShot s in entry.screenshots)
                        {
                            LogComment thisComment = null;
                            foreach (LogComment c in comments)
                            {
                                if (c.scTimestamp.Equals(s.timeStamp)) { thisComment = c; break; }
                            }
                            if(thisComment == null)
                            {
                                // A screenshot with no comment at its exact timestamp gets a new
                                // empty comment, so every screenshot still gets a row.
                                thisComment = new LogComment(entry.guid, s.timeStamp, "");
                                comments.Add(thisComment);
                            }
                            // Links the shot to its comment, so the row writer can tell shot rows
                            // from text-only rows by checking shot for null.
                            thisComment.shot = s;
                        }
                    }
                    comments.Sort();        // load comments with right order (departure at first, arrival at last)

                    foreach (LogComment comment in comments)
                    {
                        writer.WriteLine("<TR VALIGN=TOP>");
                        writer.WriteLine("<TD WIDTH=25%>");

                        // Rows with a shot show its time, position, altitude and distances, then
                        // the comment beside a thumbnail that links to the copied image.
                        if (comment.shot != null)
                        {
                            writer.WriteLine("<b>Photo taken at: " + comment.shot.timeStamp.ToString() + "</b><br/>");

                            if (entry.departure != null)
                            {
                                // Time since departure is written as hours:minutes:seconds without
                                // padding, for example 1:5:9.
                                Int64 ts = comment.shot.timeStamp.Ticks - entry.departure.timestamp.Ticks;
                                TimeSpan tpass = new TimeSpan(ts);
                                writer.WriteLine("Time passed: " + tpass.Hours.ToString() + ":" + tpass.Minutes.ToString() + ":" + tpass.Seconds.ToString() + "<br/>");
                            }
                            // Coordinates use ten decimals, formatted with the culture from
                            // Definitions.
                            writer.WriteLine("Latitude: " + Math.Round(comment.shot.latitude, 10).ToString("F10", Definitions.Instance.culture) + "<br/>");
                            writer.WriteLine("Longitude: " + Math.Round(comment.shot.longitude, 10).ToString("F10", Definitions.Instance.culture) + "<br/>");
                            writer.WriteLine("Altitude: " + Math.Round(comment.shot.altitude, 0).ToString("F0", Definitions.Instance.culture) + " ft<br/>");
                            GeoLocation shotLocation = new GeoLocation(comment.shot.latitude, comment.shot.longitude);
                            if (entry.departure != null)
                            {
                                // distanceFeet gives feet; dividing by NmInFeet converts to
                                // nautical miles, rounded to two decimals.
                                double d = GeoCalc.distanceFeet(shotLocation, new GeoLocation(entry.departure.latitude, entry.departure.longitude));
                                writer.WriteLine(Math.Round(d / Definitions.NmInFeet, 2).ToString("F2", Definitions.Instance.culture) + " nm from departure " + entry.departure.location + "<br/>");
                            }
                            if (entry.arrival != null)
                            {
                                double d = GeoCalc.distanceFeet(shotLocation, new GeoLocation(entry.arrival.latitude, entry.arrival.longitude));
                                writer.WriteLine(Math.Round(d / Definitions.NmInFeet, 2).ToString("F2", Definitions.Instance.culture) + " nm from arrival " + entry.arrival.location + "<br/>");
                            }

                            writer.WriteLine("</TD>");
                            // Each copy gets a fresh Guid name but keeps the original extension
                            // taken from the last dot, so two shots with the same file name do not
                            // collide.
                            FileInfo exportShotFile = new FileInfo(Path.Combine(screenshotFolder.FullName, Guid.NewGuid() + comment.shot.fileName.Substring(comment.shot.fileName.LastIndexOf("."))));
                            File.Copy(comment.shot.fileName, exportShotFile.FullName);
                            writer.WriteLine("<TD WIDTH=75%>");
                            writer.WriteLine("<TABLE>");
                            writer.WriteLine("<TR VALIGN=TOP><TD WIDTH=50% ALIGN=\"LEFT\">");
                            writer.WriteLine(comment.comment);
                            writer.WriteLine("</TD><TD WIDTH=50% ALIGN=\"CENTER\">");
                            // The link is relative, made of the folder name and the file name, so
                            // the page and its _Screenshots folder must stay side by side.
                            writer.WriteLine("<a href=\"" + exportShotFile.Directory.Name + Path.DirectorySeparatorChar + exportShotFile.Name +"\">");
                            writer.WriteLine("<IMG SRC=\"" + exportShotFile.Directory.Name + Path.DirectorySeparatorChar + exportShotFile.Name + "\" HEIGHT=256 BORDER=1>");
                            writer.WriteLine("</a>");
                            writer.WriteLine("</TD></TR>");
                            writer.WriteLine("</TABLE>");
                            writer.WriteLine("</TD>");
                        }
                        else
                        {
                            // Comments without a shot show only their timestamp and text.
                            writer.WriteLine("<b>" + comment.scTimestamp.ToString() + "</b>");
                            writer.WriteLine("</TD><TD>");
                            writer.WriteLine(comment.comment);
                            writer.WriteLine("</TD>");
                        }
                        writer.WriteLine("</TR>");
                    }
                    writer.WriteLine("</TABLE>");
                    writer.WriteLine("</p>");
                }
                writer.WriteLine("</BODY>");
                writer.WriteLine("</HTML>");
            }
        }

        //Log filecsv stream writer
        public class CsvRow : List<string>
        {
            /// <summary>
            /// Text of the row as last written by WriteRow, including separators and quoting.
            /// </summary>
            public string LineText { get; set; }
        }

        /// <summary>
        /// StreamWriter that turns each CsvRow into one line, separated by Definitions.CsvChar.
        /// </summary>
        public class CsvFileWriter : StreamWriter
        {
            public CsvFileWriter(Stream stream) : base(stream) { }

            public CsvFileWriter(string filename) : base(filename) { }

            /// <summary>
            /// Construct a CsvFileWriter object with the specified path string, append option, and file encoding.
            /// </summary>
            /// <param name="path"></param>
            /// <param name="append"></param>
            /// <param name="encoding"></param>
            public CsvFileWriter(string path, bool append, System.Text.Encoding encoding) : base(path, append, encoding) { }

            /// <summary>
            /// Writes a single row to a CSV file.
            /// </summary>
            /// <param name="row">The row to be written</param>
            public void WriteRow(CsvRow row)
            {
                // Builds the line in one pass: a separator before every value except the first,
                // then the value, quoted when needed.
                StringBuilder builder = new StringBuilder();
                bool firstColumn = true;
                foreach (string value in row)
                {
                    // Add separator if this isn't the first value
                    if (!firstColumn)
                        builder.Append(Definitions.CsvChar);

                    // Implement special handling for values that contain comma or quote
                    // Enclose in quotes and double up any double quotes
                    if (value.IndexOfAny(new char[] { '"', Definitions.CsvChar, '\r', '\n' }) != -1)
                        builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                    else
                        builder.Append(value);
                    // Quoting applies to values containing a quote, the separator, CR or LF. They
                    // are wrapped in quotes with inner quotes doubled, so a"b becomes "a""b".
                    firstColumn = false;
                }
                // WriteLine adds the newline, so each row ends up on its own line.
                row.LineText = builder.ToString();
                WriteLine(row.LineText);
            }
        }

        private void KmlExport(string kmzFileName)
        {
            // Hands the selected entries to LogKmlExport, which writes the .kmz file.
            if (dgvLogBook.SelectedRows == null) return;
            LogKmlExport logKml = new LogKmlExport();
            logKml.KmlExport(kmzFileName, GetSelectedEntries());
        }

      private void lblClose_Click(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Toggles flight logging and shows the green image when it is on and the red image when it
        /// is off. The constructor relies on this flip to set the starting icon.
        /// </summary>
        private void pbReadOnly_Click(object sender, EventArgs e)
        {
            profile.LogFlights = !profile.LogFlights;
            if (profile.LogFlights)
            {
                this.pbReadOnly.Image = Resources.WAMA_yes_green;
            }
            else
            {
                this.pbReadOnly.Image = Resources.WAMA_no_red;
            }
        }

        /// <summary>
        /// The waypoint interval can be edited only while route logging is on.
        /// </summary>
        private void cbLogRoutes_CheckedChanged(object sender, EventArgs e)
        {
            profile.LogRoutes = cbLogRoutes.Checked;
            if (profile.LogRoutes)
            {
                nudWaypointTimeout.Enabled = true;
            }
            else
            {
                nudWaypointTimeout.Enabled = false;
            }
        }

        /// <summary>
        /// Converted from decimal to double for the profile. The control keeps it within 1..600
        /// seconds.
        /// </summary>
        private void nudWaypointTimeout_ValueChanged(object sender, EventArgs e)
        {
            profile.WaypointSeconds = Convert.ToDouble(nudWaypointTimeout.Value);
        }

        /// <summary>
        /// Minimum flight duration in minutes, per the label next to it; the control keeps it at
        /// least 1.
        /// </summary>
        private void nudFlightDuration_ValueChanged(object sender, EventArgs e)
        {
            profile.MinDuration = Convert.ToDouble(nudFlightDuration.Value);
        }

        /// <summary>
        /// Writes an XML flight plan for each selected row, with the departure airport, the
        /// recorded route points as user waypoints, and the arrival airport.
        /// </summary>
        private void FlightplanExport(string plnFileName)
        {
            string thisFileName = plnFileName == null ? "" : plnFileName;
            int num = 1;
            Boolean multiple = false;
            // With more than one row, each file gets a number.
            if(dgvLogBook.SelectedRows.Count > 1) multiple = true;
            foreach (DataGridViewRow row in dgvLogBook.SelectedRows)
            {
                string guid = row.Cells[0].Value.ToString();
                LogEntry entry = profile.GetEntryFromLog(guid);
                // The last four characters, the .pln extension, are replaced by _n.pln: trip.pln
                // becomes trip_1.pln, trip_2.pln and so on, numbered in SelectedRows order.
                if (multiple) thisFileName = plnFileName.Substring(0, plnFileName.Length-4) + "_" + num++ + ".pln";
                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                // Root Element
                XmlElement root = doc.DocumentElement;
                // The new document has no root yet, so DocumentElement is null, and InsertBefore
                // with a null reference node appends the declaration as the first node.
                doc.InsertBefore(decl, root);
                // Root element SimBase.Document with Type AceXML and version "1,0", then Descr and
                // the FlightPlan.FlightPlan element that holds all plan data.
                XmlElement simbase_document = doc.CreateElement(string.Empty, "SimBase.Document", string.Empty);
                simbase_document.SetAttribute("Type", "AceXML");
                simbase_document.SetAttribute("version", "1,0");
                doc.AppendChild(simbase_document);
                XmlElement descr = CreateElement(doc, "Descr", "AceXML Document");
                simbase_document.AppendChild(descr);
                XmlElement flightplan = doc.CreateElement(string.Empty, "FlightPlan.FlightPlan", string.Empty);
                simbase_document.AppendChild(flightplan);
                flightplan.AppendChild(CreateElement(doc, "Title", entry.departure.location + " to " + entry.arrival.location));
                flightplan.AppendChild(CreateElement(doc, "FPType", "IFR"));
                // Cruise altitude is the maximum route altitude rounded to the nearest thousand:
                // Convert.ToInt32 rounds 12.6 to 13, giving 13000, while 12400 gives 12000.
                flightplan.AppendChild(CreateElement(doc, "CruisingAlt", (Convert.ToInt32(entry.GetMaxAltitude() / 1000)*1000).ToString()));
                flightplan.AppendChild(CreateElement(doc, "DepartureID", entry.departure.location));
                flightplan.AppendChild(CreateElement(doc, "DepartureLLA", getlatLonStr(entry.departure.latitude, entry.departure.longitude, entry.departure.altitude)));
                flightplan.AppendChild(CreateElement(doc, "DestinationID", entry.arrival.location));
                flightplan.AppendChild(CreateElement(doc, "DestinationLLA", getlatLonStr(entry.arrival.latitude, entry.arrival.longitude, entry.arrival.altitude)));
                flightplan.AppendChild(CreateElement(doc, "Descr", entry.departure.location + ", " + entry.arrival.location));
                flightplan.AppendChild(CreateElement(doc, "DepartureName", entry.departure.location));
                flightplan.AppendChild(CreateElement(doc, "DestinationName", entry.arrival.location));
                // Restarts user waypoint ids at WP 0 for every file.
                wpnum = 0;
                flightplan.AppendChild(CreateATCWaypoint(doc, "Airport", entry.departure.location,
                    entry.departure.latitude, entry.departure.longitude, entry.departure.altitude, entry.departure.location));
                // Route points exist only when waypoints were logged; without them the plan goes
                // from departure straight to arrival.
                if (entry.route != null)
                {
                    foreach (LogSet set in entry.route)
                    {
                        flightplan.AppendChild(CreateATCWaypoint(doc, "User", null,
                            set.latitude, set.longitude, set.altitude, null));
                    }
                }
                // The arrival airport is the last waypoint and, like the departure, uses its
                // location string as id and ICAO ident.
                flightplan.AppendChild(CreateATCWaypoint(doc, "Airport", entry.arrival.location,
                    entry.arrival.latitude, entry.arrival.longitude, entry.arrival.altitude, entry.arrival.location));
                // Saves to the numbered name when several rows are selected, otherwise to the
                // chosen name.
                doc.Save(thisFileName);
            }
        }

        /// <summary>
        /// Formats a position as hemisphere letter, degrees, whole minutes and truncated seconds,
        /// followed by an altitude padded to six digits with ".00" and a "+" prefix.
        /// </summary>
        private string getlatLonStr(double lat, double lon, double alt)
        {
            string latStr = "";
            string lonStr = "";
            string altStr = "";
            // The sign sets the hemisphere letter and the absolute value is used after that, so
            // -47.25 and 47.25 differ only in S or N.
            if (lat >= 0) latStr = "N"; else { lat = Math.Abs(lat); latStr = "S"; }
            // Fractions are truncated, not rounded: 47.25 gives 47 degrees and 15.0 minutes, so 15
            // whole minutes and 0 seconds.
            double degrees = Math.Truncate(lat);
            double minutes = 60.0 * (lat - degrees);
            double wholeMinutes = Math.Truncate(minutes);
            double seconds = Math.Truncate(60.0 * (minutes - wholeMinutes));
            latStr = latStr + degrees.ToString() + "° " + wholeMinutes.ToString() + "' " + seconds.ToString() + "\"";
            if (lon >= 0) lonStr = "E"; else { lon = Math.Abs(lon); lonStr = "W"; }
            degrees = Math.Truncate(lon);
            minutes = 60.0 * (lon - degrees);
            wholeMinutes = Math.Truncate(minutes);
            seconds = Math.Truncate(60.0 * (minutes - wholeMinutes));
            lonStr = lonStr + degrees.ToString() + "° " + wholeMinutes.ToString() + "' " + seconds.ToString() + "\"";
            // The altitude is truncated to whole feet, then zeros are added in front up to six
            // characters: 350.7 becomes 350 and then 000350.
            altStr = Math.Truncate(alt).ToString();
            while (altStr.Length < 6) altStr = "0" + altStr;
            altStr = altStr + ".00";
            // Example result for 47.25, -122.5, 350.7: N47° 15' 0",W122° 30' 0",+000350.00.
            return latStr + "," + lonStr + ",+" + altStr;
        }

        /// <summary>
        /// Creates an Element with the specified tag and value
        /// </summary>
        /// <param name="doc">The parent Document</param>
        /// <param name="tag">Tag of the Element</param>
        /// <param name="value">Value of the Element</param>
        /// <returns>Element with the specified tag and value</returns>
        private XmlElement CreateElement(XmlDocument doc, string tag, string value)
        {
            // Element without a namespace that holds a single text node with the value.
            XmlElement e = doc.CreateElement(string.Empty, tag, string.Empty);
            XmlText t = doc.CreateTextNode(value);
            e.AppendChild(t);
            return e;
        }

        private XmlElement CreateATCWaypoint(XmlDocument doc, string type, string id, double lat, double lon, double alt, string icao)
        {
            // Builds one ATCWaypoint with a type, a world position in getlatLonStr format, and an
            // ICAO block for airports.
            XmlElement e = doc.CreateElement(string.Empty, "ATCWaypoint", string.Empty);
            // Without an id the waypoint is named from the shared counter, which then increments:
            // WP 0, WP 1 and so on.
            e.SetAttribute("id", id != null && id.Length > 0 ? id : "WP " + (wpnum++).ToString());
            e.AppendChild(CreateElement(doc, "ATCWaypointType", type));
            e.AppendChild(CreateElement(doc, "WorldPosition", getlatLonStr(lat, lon, alt)));
            // The ICAO block is added only when an ident is given; route points pass null and get
            // none.
            if (icao != null && icao.Length > 0)
            {
                XmlElement icaoel = doc.CreateElement(string.Empty, "ICAO", string.Empty);
                icaoel.AppendChild(CreateElement(doc, "ICAOIdent", icao));
                e.AppendChild(icaoel);
            }
            return e;
        }

        private void iBSaveNow_Click(object sender, EventArgs e)
        {
            // Asks the main dialog to write the logbook right away.
            MainDialog.Instance.ForceLogbookSave();
        }

        private void cbRecord_CheckedChanged(object sender, EventArgs e)
        {
            // Stored directly; the designer group title says landing recording applies to P3D
            // only.
            profile.RecordLandings = cbRecord.Checked;
        }

        private void DgvLogBook_MouseDown(object sender, MouseEventArgs e)
        {
            // HitTest gives -1 for the row index on headers and empty space, so those clicks do
            // nothing below.
            var hti = dgvLogBook.HitTest(e.X, e.Y);
            var hitRow = hti.RowIndex;
            var hitcol = hti.ColumnIndex;
            if (hitRow >= 0)
            {
                // Reads the key from the hidden GUID column of the row under the pointer, not from
                // the selection.
                string guid = dgvLogBook.Rows[hitRow].Cells[0].Value.ToString();
                if (e.Button == MouseButtons.Left)
                {
                    // Column 8 is the Landing button column; a left-click on it starts playback of
                    // that row's landing.
                    if (hitcol == 8)
                    {
                        Cursor.Current = Cursors.Hand;
                        // Clears the selection before playback, with a hand cursor shown while the
                        // call runs.
                        dgvLogBook.ClearSelection();
                        MainDialog.Instance.PlaybackLandingFromLog(guid);
                        Cursor.Current = Cursors.Default;
                    }
                }

                if (e.Button == MouseButtons.Right)
                {
                    // Keeps the entry for the menu handler, which runs after this method has
                    // returned.
                    rightClickedEntry = profile.GetEntryFromLog(guid);
                    // The menu is rebuilt on every right-click to show this entry's payload,
                    // landing and weather values, using the same scaling as the exports.
                    contextMenuStrip1.Items.Clear();
                    contextMenuStrip1.Items.Add("Payload: " + Math.Round(rightClickedEntry.payload, 0).ToString() + " lb");
                    contextMenuStrip1.Items.Add("Fuel burn: " + Math.Round(rightClickedEntry.fuelburn, 0).ToString() + " lb");
                    contextMenuStrip1.Items.Add("Landing parameters: ");
                    contextMenuStrip1.Items.Add(" - Vertical speed: " + Math.Round(rightClickedEntry.verticalspeed * 60, 0).ToString() + " fpm");
                    contextMenuStrip1.Items.Add(" - Lateral speed: " + Math.Round(rightClickedEntry.lateralspeed * 0.592484, 0).ToString() + " kn");
                    contextMenuStrip1.Items.Add(" - Longitudinal speed: " + Math.Round(rightClickedEntry.longitudinalspeed * 0.592484, 0).ToString() + " kn");
                    contextMenuStrip1.Items.Add(" - Pitch: " + Math.Round(GeoCalc.RadiansToDegrees(rightClickedEntry.pitch), 2).ToString() + " deg");
                    contextMenuStrip1.Items.Add(" - Bank: " + Math.Round(GeoCalc.RadiansToDegrees(rightClickedEntry.bank), 2).ToString() + " deg");
                    contextMenuStrip1.Items.Add(" - Heading: " + Math.Round(GeoCalc.RadiansToDegrees(rightClickedEntry.heading), 0).ToString() + " deg");
                    contextMenuStrip1.Items.Add("Weather: ");
                    contextMenuStrip1.Items.Add(" - Wind: " + rightClickedEntry.wind);
                    contextMenuStrip1.Items.Add(" - Temperature: " + rightClickedEntry.temperature);
                    contextMenuStrip1.Items.Add(" - Precipitation: " + rightClickedEntry.precipitation);
                    contextMenuStrip1.Items.Add(" - Visibility: " + rightClickedEntry.visibility);
                    contextMenuStrip1.Items.Add(" - Pressure: " + rightClickedEntry.pressure);
                    // A "-" text makes the strip create a separator instead of a menu item.
                    contextMenuStrip1.Items.Add("-");
                    // These two texts are compared exactly in contextMenuStrip1_ItemClicked, so
                    // changing one means changing the other.
                    contextMenuStrip1.Items.Add(">Edit Comments<");
                    contextMenuStrip1.Items.Add(">Resume this flight<");

                    Point p = new Point(e.X, e.Y);
                    // Shows the menu at the click point in grid coordinates.
                    contextMenuStrip1.Show(dgvLogBook, p);
                }
            }
        }


        private void nudLandAlt_ValueChanged(object sender, EventArgs e)
        {
            // Altitude in feet for the landing settings, kept within 100..50000 by the control.
            profile.LandingAlt = Convert.ToDouble(nudLandAlt.Value);
        }

        private void nudrecSec_ValueChanged(object sender, EventArgs e)
        {
            // Recording length in seconds, kept within 10..300 in steps of 5 by the control.
            profile.RecordingTime = Convert.ToDouble(nudrecSec.Value);
        }

        private void ibDeleteLandings_Click(object sender, EventArgs e)
        {
            if (dgvLogBook.SelectedRows == null || dgvLogBook.SelectedRows.Count == 0)
            {
                TimedMessage tm = new TimedMessage("Nothing to delete!", 1);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
            }
            else
            {
                // Works like bDeleteRows_Click, but ConfirmDialog runs in LANDINGS mode.
                List<LogEntry> todelete = new List<LogEntry>();
                foreach (DataGridViewRow row in dgvLogBook.SelectedRows)
                {
                    todelete.Add(Definitions.Instance.GetEntryFromLog(row.Cells[0].Value.ToString()));
                }
                ConfirmDialog cd = new ConfirmDialog(todelete, ConfirmDialog.MODE.LANDINGS);
                cd.StartPosition = FormStartPosition.CenterParent;
                cd.ShowDialog(this);
                // The reload updates the playback links, which are shown only for landing files
                // that still exist.
                bLoad_Click(null, null);
            }
        }

        private void cbCropScs_CheckedChanged(object sender, EventArgs e)
        {
            // Written as soon as the box changes; the keep-original setting is stored separately.
            profile.CropScreenshots = cbCropScs.Checked;
        }

        private List<LogEntry> GetSelectedEntries()
        {
            // Turns the grid selection into log entries through the hidden guid, in SelectedRows
            // order. An empty selection gives an empty list.
            List<LogEntry> entrieList = new List<LogEntry>();
            if (dgvLogBook.SelectedRows != null)
            {
                foreach (DataGridViewRow row in dgvLogBook.SelectedRows)
                {
                    LogEntry entry = profile.GetEntryFromLog(row.Cells[0].Value.ToString());
                    // Rows whose guid is no longer in the log are skipped, so the exports get only
                    // entries that were found.
                    if(entry != null)
                    {
                        entrieList.Add(entry);
                    }
                }
            }
            return entrieList;
        }

        private void contextMenuStrip1_Click(object sender, EventArgs e)
        {
            // Any click on the menu closes it, including the info lines, which have no action.
            contextMenuStrip1.Close();
        }

        private void rbArmManually_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radio buttons fires both handlers; each derives the same ArmManually
            // value, so their order does not matter.
            profile.ArmManually = rbArmManually.Checked;
        }

        private void rbArmBelow_CheckedChanged(object sender, EventArgs e)
        {
            // Auto-arming below the altitude is the opposite of manual arming.
            profile.ArmManually = !rbArmBelow.Checked;
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Matches the exact item texts set in DgvLogBook_MouseDown; clicks on the info lines
            // match neither branch.
            if(e.ClickedItem.Text.Equals(">Edit Comments<"))
            {
                contextMenuStrip1.Close();
                LogComments lc = new Logbook.LogComments(rightClickedEntry);
                lc.StartPosition = FormStartPosition.CenterParent;
                lc.ShowDialog(this);
            }
            if(e.ClickedItem.Text.Equals(">Resume this flight<"))
            {
                contextMenuStrip1.Close();
                // Return code 0 means the flight was resumed; 1 and 2 are mapped to messages
                // below.
                int rc = MainDialog.Instance.ResumeLog(rightClickedEntry);
                if(rc == 0)
                {
                    // After a successful resume the entry's stored landing is removed from the log
                    // and its file deleted, then the editor closes.
                    Definitions.Instance.logBook.RemoveRecordingFromLog(rightClickedEntry.guid);
                    if (rightClickedEntry.RecordedLanding != null && File.Exists(rightClickedEntry.RecordedLanding)) File.Delete(rightClickedEntry.RecordedLanding);
                    Close(); 
                }
                else
                {
                    String err = "Failed to resume log - ";
                    // Codes other than 1 and 2 show only the generic prefix.
                    switch(rc)
                    {
                        case 1:
                            err = err + "not connected!";
                            break;
                        case 2:
                            err = err + "wrong aircraft!";
                            break;
                    }

                    // Shows the failure in a TimedMessage centred on this form; the form stays
                    // open.
                    TimedMessage tm = new TimedMessage(err, 1);
                    tm.StartPosition = FormStartPosition.CenterParent;
                    tm.ShowDialog(this);
                }
            }
        }

        private void cbKeepOriginalScs_Click(object sender, EventArgs e)
        {
            // Runs on Click, after the box has toggled, so Checked already holds the new state.
            profile.KeepOriginalScreenshots = cbKeepOriginalScs.Checked;
        }
    }
}
