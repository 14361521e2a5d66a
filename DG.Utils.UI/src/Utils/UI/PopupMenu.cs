using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static DG.Utils.Consts;

namespace DG.Utils.UI
{
    /// <summary>An entry of a PopupMenu.</summary>
    public class PopupMenuItem
    {
        public string DisplayName = string.Empty;
        /// <summary>Key returned when the entry is chosen; "-" for a separator.</summary>
        public string Key = string.Empty;
        public bool Checked;
        public bool Enabled = true;
        /// <summary>What must be selected in the list for the entry to be enabled.</summary>
        public ToolbarButtonReqs SelectionDependency;

        public bool IsSeparator
        {
            get { return Key == "-"; }
        }
    }

    /// <summary>
    /// A context menu built entry by entry and shown modally: ShowPopupMenuAndReturnKey waits until
    /// the menu closes and returns the key of the chosen entry, or "" when none was chosen.
    /// </summary>
    public class PopupMenu
    {
        private Control _ctlOwner;
        private readonly List<PopupMenuItem> _colItems = new List<PopupMenuItem>();

        public void Init(Control ctlOwner)
        {
            Init(ctlOwner, 0);
        }

        public void Init(Control ctlOwner, int iOptions)
        {
            _ctlOwner = ctlOwner;
            _colItems.Clear();
        }

        public int Count
        {
            get { return _colItems.Count; }
        }

        public PopupMenuItem this[int i]
        {
            get { return _colItems[i]; }
        }

        public void AddPopUpItem(string sDisplayName, string sKey)
        {
            AddPopUpItem(sDisplayName, sKey, false, ToolbarButtonReqs.None);
        }

        public void AddPopUpItem(string sDisplayName, string sKey, bool bChecked)
        {
            AddPopUpItem(sDisplayName, sKey, bChecked, ToolbarButtonReqs.None);
        }

        public void AddPopUpItem(string sDisplayName, string sKey, bool bChecked, ToolbarButtonReqs enmSelectionDependency)
        {
            PopupMenuItem oItem = new PopupMenuItem();
            oItem.DisplayName = sDisplayName;
            oItem.Key = sKey;
            oItem.Checked = bChecked;
            oItem.SelectionDependency = enmSelectionDependency;
            _colItems.Add(oItem);
        }

        public void AddSeparator()
        {
            PopupMenuItem oItem = new PopupMenuItem();
            oItem.Key = "-";
            _colItems.Add(oItem);
        }

        public string ShowPopupMenuAndReturnKey(int x, int y)
        {
            return ShowPopupMenuAndReturnKey(x, y, _ctlOwner);
        }

        /// <summary>Shows the menu at (x, y) in the owner's coordinates and returns the chosen key.</summary>
        public string ShowPopupMenuAndReturnKey(int x, int y, Control ctlOwner)
        {
            string sChosen = string.Empty;
            using (ContextMenuStrip mnu = BuildMenu())
            {
                bool bClosed = false;
                mnu.ItemClicked += (s, e) => { sChosen = (string)e.ClickedItem.Tag; };
                mnu.Closed += (s, e) => { bClosed = true; };
                if (ctlOwner != null)
                {
                    mnu.Show(ctlOwner, new Point(x, y));
                }
                else
                {
                    mnu.Show(Cursor.Position);
                }
                while (!bClosed && mnu.Visible)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            return sChosen ?? string.Empty;
        }

        /// <summary>The menu as a ContextMenuStrip whose item tags hold the keys.</summary>
        public ContextMenuStrip BuildMenu()
        {
            ContextMenuStrip mnu = new ContextMenuStrip();
            foreach (PopupMenuItem oItem in _colItems)
            {
                if (oItem.IsSeparator)
                {
                    mnu.Items.Add(new ToolStripSeparator());
                }
                else
                {
                    ToolStripMenuItem mi = new ToolStripMenuItem(oItem.DisplayName);
                    mi.Name = oItem.Key;
                    mi.Tag = oItem.Key;
                    mi.Checked = oItem.Checked;
                    mi.Enabled = oItem.Enabled;
                    mnu.Items.Add(mi);
                }
            }
            return mnu;
        }
    }
}
