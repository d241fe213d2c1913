/*
 * A borderless window whose property grid edits a chosen set of properties on the shared
 * Definitions.Instance. The grid gets a SettingsView. For each row of the settings table, that
 * view builds a Setting descriptor from the Definitions property of that name. Each Setting reads
 * and writes straight on Definitions.Instance, so a change lands in the profile as soon as the
 * grid commits it. Closing the window, by the Close button or the X label, writes the profile
 * file. Dragging the title panel or its label moves the window, using the shared _Offset and
 * _Moving fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Lets the user change the profile settings that have no control in the other windows. A
    /// property grid edits the Definitions properties listed below directly, and closing the
    /// window writes the settings file, so the changes are kept after a restart.
    /// </summary>
    public partial class AppSettings : Form
    {
        /// <summary>
        /// Definitions property, category and description of each setting shown.
        /// </summary>
        private static readonly string[,] settings =
        {
            { "AsObjects", "Saved aircraft", "Place saved aircraft as simulated objects instead of AI aircraft." },
            { "DefaultReplacement", "Saved aircraft", "Aircraft title placed instead of a saved aircraft whose model can't be created." },
            { "ShowDuplicates", "Saved aircraft", "Also place kept copies of aircraft that have a live position, and aircraft of your own type; warping then puts you beside them, not onto them." },
            { "AllowDuplicates", "Saved aircraft", "Keep every saved position of an aircraft instead of moving its one position." },
            { "Sortalpha", "Saved aircraft", "Sort the saved aircraft by name instead of newest first." },
            { "SaveAvatarPos", "Saved aircraft", "Also save the position of the default vehicle." },
            { "DisableSpeedCheck", "Saved aircraft", "Allow saving the position while the aircraft moves." },
            { "AlternateDataBasePath", "Files", "Folder that gets a copy of every saved flight (empty: none)." },
            { "AutoSaveFlight", "Files", "Save the flight regularly while flying." },
            { "AutoSaveFlightInterval", "Files", "Minutes between automatic flight saves." },
            { "SimObjectsDir", "Files", "Additional SimObjects folder searched for aircraft liveries (empty: none)." },
            { "GeExportPath", "Google Earth", "Folder the Google Earth export is moved to (empty: documents folder)." },
            { "GeLabelColor", "Google Earth", "Colour of the aircraft labels." },
            { "SelectedGeIcon", "Google Earth", "Icon of the saved aircraft: 0 airport, 1 pushpin, 2 WAMA icon." },
            { "GeRouteExtrude", "Google Earth", "Draw routes as walls down to the ground." },
            { "MaxAcceleration", "Time machine", "Highest simulation rate." },
            { "WaypointDistanceTo", "Time machine", "Slow down within this distance (nm) before a waypoint." },
            { "WaypointDistanceFrom", "Time machine", "Slow down within this distance (nm) after a waypoint." },
            { "AutostartDistanceDeparture", "Time machine", "Start accelerating beyond this distance (nm) from the departure." },
            { "AutostartDistanceArrival", "Time machine", "Stop accelerating within this distance (nm) of the arrival." },
            { "ShowAccelerationNotice", "Time machine", "Show \"Time machine active\" in the simulator." },
            { "MonitorCrossTrack", "Time machine", "Slow down when off track." },
            { "CrossTrackDistance", "Time machine", "Off track beyond this cross-track distance (m)." },
            { "CrossTrackDistanceMin", "Time machine", "Back on track within this cross-track distance (m)." },
            { "AutoPause", "Time machine", "Pause the simulator once near the arrival." },
            { "PauseDistance", "Time machine", "Pause within this distance (nm) of the arrival." },
        };

        /// <summary>
        /// Cursor position inside the pressed control at mouse-down; each move is measured from
        /// this point.
        /// </summary>
        private Point _Offset;
        /// <summary>
        /// True only between a mouse-down and mouse-up on the title panel or its label, so plain
        /// hovering never moves the window.
        /// </summary>
        private bool _Moving = false;

        public AppSettings()
        {
            InitializeComponent();
            // The grid is given a SettingsView rather than Definitions itself, so it shows only
            // the rows listed in settings, with their categories and descriptions.
            pgSettings.SelectedObject = new SettingsView();

            // The label covers part of the panel, so it needs the same handlers; otherwise a drag
            // started on the text would not move the window.
            this.pnlTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.pnlTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.pnlTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
            this.lblTop.MouseDown += new MouseEventHandler(this.MainDialog_MouseDown);
            this.lblTop.MouseMove += new MouseEventHandler(this.MainDialog_MouseMove);
            this.lblTop.MouseUp += new MouseEventHandler(this.MainDialog_MouseUp);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AppSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed runs however the window closes, so the profile is written after every
            // session in this window, with or without edits.
            Definitions.Instance.WriteXML();
        }

        private void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            _Moving = true;
            // The offset is in the pressed control's own coordinates, and later moves arrive from
            // that same control because it holds the mouse capture.
            _Offset = new Point(e.X, e.Y);
        }

        private void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                // Example: pressed at (50, 10), now at (60, 8), so the window shifts by (+10, -2).
                // The control moves with it, so the cursor is back near (50, 10) and each event
                // adds only the new motion.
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

        /// <summary>
        /// What the property grid shows: only the listed settings, each with its category and
        /// description.
        /// </summary>
        private class SettingsView : CustomTypeDescriptor
        {
            /// <summary>
            /// Forwards to the filtered overload with null, so both calls return the same list.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // The attributes filter is ignored. Each name in the first column of settings must
                // match a public property of Definitions.
                PropertyDescriptorCollection all = TypeDescriptor.GetProperties(typeof(Definitions));
                // Descriptors follow the row order of settings; the grid then groups them by the
                // category in the second column.
                PropertyDescriptor[] shown = new PropertyDescriptor[settings.GetLength(0)];
                for (int i = 0; i < shown.Length; i++)
                {
                    shown[i] = new Setting(all[settings[i, 0]], settings[i, 1], settings[i, 2]);
                }
                return new PropertyDescriptorCollection(shown);
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                // The view stands in as owner. Setting ignores the component it is passed, so this
                // object never holds the values.
                return this;
            }
        }

        /// <summary>
        /// One Definitions property, read and written on the profile whatever object the grid
        /// passes.
        /// </summary>
        private class Setting : PropertyDescriptor
        {
            /// <summary>
            /// The wrapped Definitions property; every read and write goes through it against the
            /// shared instance.
            /// </summary>
            private PropertyDescriptor property;

            public Setting(PropertyDescriptor property, string category, string description)
                : base(property, new Attribute[] { new CategoryAttribute(category), new DescriptionAttribute(description) })
            {
                this.property = property;
            }

            public override Type ComponentType
            {
                // Reports SettingsView, the object the grid actually holds, instead of the wrapped
                // property's own type.
                get { return typeof(SettingsView); }
            }

            public override bool IsReadOnly
            {
                // Every row is editable, whatever the wrapped property reports.
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return property.PropertyType; }
            }

            public override object GetValue(object component)
            {
                // The component argument is ignored; the value always comes from the shared
                // profile.
                return property.GetValue(Definitions.Instance);
            }

            public override void SetValue(object component, object value)
            {
                property.SetValue(Definitions.Instance, value);
                // Raises ValueChanged for handlers added to this descriptor, after the profile
                // already holds the new value.
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool CanResetValue(object component)
            {
                // Resetting is not offered, so ResetValue below is never meant to do anything.
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                // The grid draws values in bold when this returns true. False keeps every row in
                // regular type.
                return false;
            }
        }
    }
}
