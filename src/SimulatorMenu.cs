/*
 * Pages a list of text items into SimConnect menus, seven at a time, and records which ids were
 * shown so a choice can be mapped back to its id.
 */
using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace WhereAreMyAircraft
{
    public class SimulatorMenu
    {
        public MENU_TYPE type;

        private string title;
        private MainDialog.menuStruct menuText;
        private Int32 lastIndex;
        private System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.List<Object> ids = new System.Collections.Generic.List<Object>();

        private System.Collections.Generic.List<Object> idsInMenu = new System.Collections.Generic.List<Object>();

        public SimulatorMenu(MENU_TYPE type, string title)
        {
            this.type = type;
            this.title = title;
        }

        public void AddItem(string itemText, Object itemId)
        {
            items.Add(itemText);
            ids.Add(itemId);
        }

        public void ShowMenu(SimConnect simconnect)
        {
            // Entries are null-terminated in one string: the fixed WAMA X, title, Close and Next
            // entries come first, then up to seven items starting at lastIndex.
            menuText.text = "WAMA X\0" + title + "\0Close\0Next\0";
            idsInMenu.Clear();

            int idx;
            for (idx = 0; idx < 7; idx++)
            {
                int i = lastIndex + idx;
                if (i == items.Count)
                    break;
                menuText.text += items[i] + "\0";
                idsInMenu.Add(ids[i]);
            }
            // Advances to the next page and wraps after the last one. With 10 items, the first
            // call shows items 0-6 and sets lastIndex to 7; the second shows 7-9 and resets it to
            // 0.
            lastIndex += idx;
            if (lastIndex >= items.Count)
                lastIndex = 0;

            simconnect.Text(SIMCONNECT_TEXT_TYPE.MENU, 0, MainDialog.EVENTS.DISPLAY_MENU, menuText);
        }

        /// <summary>
        /// index is 0-based into the items shown by the latest ShowMenu call, not into all items.
        /// </summary>
        public Object GetIdAtIndex(int index)
        {
            return idsInMenu[index];
        }
    }
}
