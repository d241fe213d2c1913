/*
 * Extends the WinForms DataGridView with a vertical scrollbar that is shown again whenever it
 * hides, a padding trick that hides single cells, a descending bubble sort, and per-grid column
 * layouts kept in user settings. The layout is saved under the control's Name when the grid is
 * disposed and applied again in OnCreateControl. Storage goes through AmxDataGridViewSetting,
 * which holds a dictionary of ColumnOrderItem lists serialized as binary.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace WhereAreMyAircraft
{
    [ToolboxBitmap(typeof(DataGridView))]
    public class AmxDataGridView : DataGridView
    {
        public AmxDataGridView()
        {
            VerticalScrollBar.Visible = false;
            // Mono's grid hides the bar again on each layout, so showing it there would never end.
            if (Type.GetType("Mono.Runtime") == null)
                VerticalScrollBar.VisibleChanged += VerticalScrollBar_VisibleChanged;
            // This is set after subscribing, so the handler sees the change but does nothing,
            // because the bar is now visible.
            VerticalScrollBar.Visible = true;
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            // Shows the bar again against the right edge of the client area: with a 400×300 client
            // area and a bar 17 wide, it sits at (383, 1) with size 17×299.
            if (!VerticalScrollBar.Visible)
            {
                int barWidth = VerticalScrollBar.Width;
                VerticalScrollBar.Location = new Point(ClientRectangle.Width - barWidth, 1);
                VerticalScrollBar.Size = new Size(barWidth, ClientRectangle.Height - 1);
                VerticalScrollBar.Show();
            }
        }


        public void DataGridViewCellVisibility(DataGridViewCell cell, int width, bool visible)
        {
            // Hiding pushes the content right by width pixels of left padding and blocks editing;
            // the whole Style is replaced either way, so any other per-cell style settings are
            // lost.
            cell.Style = !visible ? new DataGridViewCellStyle { Padding = new Padding(width, 0, 0, 0) } : new DataGridViewCellStyle { Padding = new Padding(0, 0, 0, 0) };
            cell.ReadOnly = !visible;
        }

        /// <summary>
        /// Sorts a DataGrid view using an appropriate enumeration mechanism
        /// </summary>
        /// <param name="column">column to sort by</param>
        /// <param name="direction">ignored</param>
        public void MySort(DataGridViewColumn column, ListSortDirection direction, Definitions profile)
        {
            // A bubble sort that gives descending order whatever direction is; profile is not
            // used. For values 3, 5, 1, the first pass swaps to 5, 3, 1 and the second pass finds
            // no swap and stops. Equal neighbours are never swapped, so the loop ends; each value
            // in the column must be non-null and comparable with its neighbour.
            bool change = true;
            while (change)
            {
                change = false;
                for (int r = 0; r < Rows.Count - 1; r++)
                {
                    if (((IComparable)Rows[r].Cells[column.Index].Value).CompareTo((IComparable)Rows[r + 1].Cells[column.Index].Value) < 0)
                    {
                        change = true;
                        // Every cell is swapped, not only the sort column, so each row's values
                        // stay together while the row objects stay in place.
                        for (int i = 0; i < Rows[r].Cells.Count; i++)
                        {
                            object temp = Rows[r].Cells[i].Value;
                            Rows[r].Cells[i].Value = Rows[r + 1].Cells[i].Value;
                            Rows[r + 1].Cells[i].Value = temp;
                        }
                    }
                }
            }
        }

        //--------------------------------------------
        private void SetColumnOrder()
        {
            if (AmxDataGridViewSetting.Default.ColumnOrder == null || !AmxDataGridViewSetting.Default.ColumnOrder.ContainsKey(Name)) return;

            var sets = AmxDataGridViewSetting.Default.ColumnOrder[Name];

            if (sets != null)
            {
                // Applied in ascending DisplayIndex, so each assignment lands after the lower
                // positions are already placed; each saved ColumnIndex must still exist in
                // Columns, or the indexer throws.
                var orderedSet = sets.OrderBy(i => i.DisplayIndex);

                foreach (var item in orderedSet)
                {

                    Columns[item.ColumnIndex].DisplayIndex = item.DisplayIndex;
                    Columns[item.ColumnIndex].Visible = item.Visible;
                    Columns[item.ColumnIndex].Width = item.Width;
                }
            }
        }

        private void SaveColumnOrder()
        {
            // Nothing is saved when users cannot reorder columns, though SetColumnOrder still
            // applies a layout saved earlier.
            if (AllowUserToOrderColumns)
            {
                var colOrder = new System.Collections.Generic.List<ColumnOrderItem>();

                var cols = Columns;

                // Columns are recorded by collection position, which is how SetColumnOrder finds
                // them again.
                for (int i = 0; i < cols.Count; i++)
                {
                    colOrder.Add(new ColumnOrderItem
                    {
                        ColumnIndex = i,
                        DisplayIndex = cols[i].DisplayIndex,
                        Visible = cols[i].Visible,
                        Width = cols[i].Width
                    });
                }

                // Keyed by control Name, so two grids with the same Name share and overwrite one
                // saved layout. The first save starts the dictionary.
                if (AmxDataGridViewSetting.Default.ColumnOrder == null)
                    AmxDataGridViewSetting.Default.ColumnOrder = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ColumnOrderItem>>();
                AmxDataGridViewSetting.Default.ColumnOrder[Name] = colOrder;
                // Save writes the user-scoped settings, so the layout persists beyond this run.
                AmxDataGridViewSetting.Default.Save();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetColumnOrder();
        }

        protected override void Dispose(bool disposing)
        {
            // Saved on the first Dispose call, before the base releases the columns it reads; not
            // from the finalizer.
            if (disposing && !IsDisposed) SaveColumnOrder();
            base.Dispose(disposing);
        }
    }

    internal sealed class AmxDataGridViewSetting : global::System.Configuration.ApplicationSettingsBase
    {

        /// <summary>
        /// One shared instance, wrapped by Synchronized, so every grid reads and writes the same
        /// dictionary.
        /// </summary>
        private static AmxDataGridViewSetting _defaultInstace = ((AmxDataGridViewSetting)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AmxDataGridViewSetting())));

        public static AmxDataGridViewSetting Default
        {
            get
            {
                return _defaultInstace;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Binary)]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ColumnOrderItem>> ColumnOrder
        {
            get
            {
                // The as cast gives null for a missing or differently typed value; SetColumnOrder
                // and SaveColumnOrder both check for that.
                return this["ColumnOrder"] as System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ColumnOrderItem>>;
            }
            set
            {
                this["ColumnOrder"] = value;
            }
        }
    }

    /// <summary>
    /// Marked Serializable because ColumnOrder is stored with binary serialization.
    /// </summary>
    [Serializable]
    public sealed class ColumnOrderItem
    {
        /// <summary>
        /// The position the column is shown at; ColumnIndex is the column's position in the Columns
        /// collection.
        /// </summary>
        public int DisplayIndex { get; set; }

        public int Width { get; set; }

        public bool Visible { get; set; }

        public int ColumnIndex { get; set; }
    }
}
