using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// ComboBox that shows, while text is typed, a list under itself with every item that contains
    /// the text anywhere, not only at its start. A click on the list, or Enter after moving into it
    /// with the arrow keys, selects that item in the ComboBox.
    /// </summary>
    public class SuggestComboBox : ComboBox
    {
        private ListBox suggestList = new ListBox();
        private int suggestBoxHeight = 96;
        private bool picking = false;

        public SuggestComboBox()
        {
            suggestList.Visible = false;
            suggestList.TabStop = false;
            suggestList.IntegralHeight = false;
            suggestList.MouseClick += SuggestList_MouseClick;
            suggestList.LostFocus += SuggestList_LostFocus;
        }

        /// <summary>
        /// Decides whether an item text (first argument) matches the typed text (second). Null
        /// matches the typed text anywhere in the item text, ignoring case.
        /// </summary>
        public Func<string, string, bool> FilterRule { get; set; }

        /// <summary>
        /// Gives the text of an item. Null uses the item's ToString().
        /// </summary>
        public Func<object, string> PropertySelector { get; set; }

        /// <summary>
        /// Gives the sort key of a suggested text. Null keeps the order of Items.
        /// </summary>
        public Func<string, string> SuggestListOrderRule { get; set; }

        /// <summary>
        /// Height of the suggestion list in pixels.
        /// </summary>
        public int SuggestBoxHeight
        {
            get { return suggestBoxHeight; }
            set { suggestBoxHeight = value; }
        }

        private string SuggestText(object item)
        {
            return PropertySelector != null ? PropertySelector(item) : item.ToString();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Only typed text is answered; text set by code or by a pick from the list is not.
            Form form = FindForm();
            if (picking || !Focused || form == null || Parent == null)
                return;

            List<string> found = new List<string>();
            foreach (object item in Items)
            {
                string text = SuggestText(item);
                if (FilterRule != null ? FilterRule(text, Text) : text.IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0)
                    found.Add(text);
            }
            if (SuggestListOrderRule != null)
                found = found.OrderBy(SuggestListOrderRule).ToList();

            if (Text.Length == 0 || found.Count == 0 || (found.Count == 1 && found[0].Equals(Text)))
            {
                suggestList.Visible = false;
                return;
            }

            // The list lives on the form, so it can lie over the controls below this box.
            if (suggestList.Parent != form)
                form.Controls.Add(suggestList);
            suggestList.Items.Clear();
            suggestList.Items.AddRange(found.ToArray());
            Point location = form.PointToClient(Parent.PointToScreen(new Point(Left, Bottom)));
            suggestList.Bounds = new Rectangle(location.X, location.Y, Width, suggestBoxHeight);
            suggestList.BringToFront();
            suggestList.Visible = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (suggestList.Visible)
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    int index = suggestList.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    if (index >= 0 && index < suggestList.Items.Count)
                        suggestList.SelectedIndex = index;
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Enter && suggestList.SelectedIndex >= 0)
                {
                    PickSuggestion();
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Escape)
                {
                    suggestList.Visible = false;
                    e.Handled = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // A click on the list takes the focus first; the list is kept open for that click.
            if (!suggestList.ClientRectangle.Contains(suggestList.PointToClient(Cursor.Position)))
                suggestList.Visible = false;
        }

        protected override void OnDropDown(EventArgs e)
        {
            suggestList.Visible = false;
            base.OnDropDown(e);
        }

        private void SuggestList_MouseClick(object sender, MouseEventArgs e)
        {
            if (suggestList.SelectedIndex >= 0)
                PickSuggestion();
        }

        private void SuggestList_LostFocus(object sender, EventArgs e)
        {
            suggestList.Visible = false;
        }

        /// <summary>
        /// Selects the item whose text is chosen in the list, then hides the list and gives the
        /// focus back to this box.
        /// </summary>
        private void PickSuggestion()
        {
            string text = suggestList.SelectedItem.ToString();
            suggestList.Visible = false;
            picking = true;
            Focus();
            foreach (object item in Items)
            {
                if (SuggestText(item).Equals(text))
                {
                    SelectedItem = item;
                    break;
                }
            }
            picking = false;
            SelectionStart = Text.Length;
        }
    }
}
