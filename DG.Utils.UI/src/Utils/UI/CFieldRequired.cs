using System.Collections.Generic;
using System.Windows.Forms;
using DG.Controls;
using DG.DB.Utils;
using DG.Resources;

namespace DG.Utils.UI
{
    /// <summary>
    /// Checks that required fields have a value. Each field is given with the label that names it;
    /// the first empty field is reported by its label's text and gets the focus.
    /// </summary>
    public class CFieldRequired
    {
        private const string ME_NAME = "CFieldRequired";

        private readonly List<KeyValuePair<Control, Control>> _colControls = new List<KeyValuePair<Control, Control>>();

        /// <summary>When false, a calculator holding 0 counts as empty.</summary>
        public bool ZeroValidValue = true;

        public void AddControl(Control ctlField, Control ctlLabel)
        {
            _colControls.Add(new KeyValuePair<Control, Control>(ctlField, ctlLabel));
        }

        /// <returns>False (after telling the user) when a field is empty.</returns>
        public bool CheckRequiredControls()
        {
            foreach (KeyValuePair<Control, Control> oPair in _colControls)
            {
                if (IsEmpty(oPair.Key) || (!ZeroValidValue && oPair.Key is DGCalc && ((DGCalc)oPair.Key).NumericValue == 0))
                {
                    string sName = oPair.Value == null ? oPair.Key.Name : oPair.Value.Text.Replace("&", "").TrimEnd(':', ' ');
                    DGMessagebox.Show(oPair.Key.FindForm(), Strings.MessageStringGet(ME_NAME, "AValueIsRequiredFor") + " " + sName,
                        DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    if (oPair.Key.CanFocus)
                    {
                        oPair.Key.Focus();
                    }
                    return false;
                }
            }
            return true;
        }

        private static bool IsEmpty(Control ctl)
        {
            if (ctl is DGLookup)
            {
                return ((DGLookup)ctl).ID == Basic.IDNull;
            }
            if (ctl is DGDateTimePicker)
            {
                return Basic.IsDateNull(((DGDateTimePicker)ctl).GetDatePickerValue());
            }
            if (ctl is DGCalc)
            {
                // The calculator's own Text stays empty; its value is shown in the inner box.
                return ((DGCalc)ctl).TextDisplayValue.Trim() == "";
            }
            if (ctl is ComboBox)
            {
                ComboBox cbo = (ComboBox)ctl;
                return cbo.SelectedIndex < 0 && cbo.Text.Trim() == "";
            }
            return ctl.Text.Trim() == "";
        }
    }
}
