using System.Collections.Generic;
using System.Windows.Forms;

namespace DG.Utils.UI
{
    /// <summary>Helpers that act on all the controls of a form.</summary>
    public static class Forms
    {
        public static void DisableControlsOnForm(Control frm)
        {
            DisableControlsOnForm(frm, false);
        }

        /// <summary>
        /// Sets Enabled on every input control of the form (labels keep their state, containers stay
        /// enabled so tabs can still be switched): false for view mode, true to enable them again.
        /// </summary>
        public static void DisableControlsOnForm(Control frm, bool bEnable)
        {
            foreach (Control ctl in frm.Controls)
            {
                if (ctl is Label)
                {
                    continue;
                }
                if (ctl.HasChildren && (ctl is Panel || ctl is GroupBox || ctl is TabControl || ctl is TabPage
                    || ctl is SplitContainer || ctl is SplitterPanel))
                {
                    DisableControlsOnForm(ctl, bEnable);
                }
                else
                {
                    ctl.Enabled = bEnable;
                }
            }
        }

        /// <summary>All controls of the form at any depth, keyed by name (unnamed or repeated names get a suffix).</summary>
        public static Dictionary<string, Control> GetNestedControlsOnForm(Control frm)
        {
            Dictionary<string, Control> colControls = new Dictionary<string, Control>();
            AddNestedControls(frm, colControls);
            return colControls;
        }

        private static void AddNestedControls(Control parent, Dictionary<string, Control> colControls)
        {
            foreach (Control ctl in parent.Controls)
            {
                string sKey = ctl.Name;
                for (int i = 1; sKey == "" || colControls.ContainsKey(sKey); i++)
                {
                    sKey = ctl.Name + "#" + i;
                }
                colControls.Add(sKey, ctl);
                if (ctl.HasChildren)
                {
                    AddNestedControls(ctl, colControls);
                }
            }
        }

        /// <summary>Selects the whole text of a text box when it gets the focus.</summary>
        public static void Co_AutoSelectText(TextBoxBase txt)
        {
            txt.SelectionStart = 0;
            txt.SelectionLength = txt.Text.Length;
        }

        /// <summary>Removes the mnemonic ampersands of a label.</summary>
        public static void StripMnemonic(Label lbl)
        {
            lbl.Text = lbl.Text.Replace("&&", "\u0001").Replace("&", "").Replace("\u0001", "&");
        }

        /// <summary>Keys every form handles on key down: Escape closes the form as cancelled.</summary>
        public static void OnAppKey(object sender, KeyEventArgs e, int iOptions)
        {
            Form frm = sender as Form;
            if (frm != null && e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                FormManager.FormHide(frm, DialogResult.Cancel);
            }
        }
    }
}
