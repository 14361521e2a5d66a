/*
 * A modal picker that lists the macros fitting a value's relation and column type and previews the
 * resolved text of the highlighted one. OK, Enter or a double-click stores the macro's key and
 * closes the form with OK. Init must run before the form is shown, because it fills the list and
 * sets the filter set that the preview uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.DB.Utils.ControlBL;

namespace DG.Controls.Filter
{
    /// <summary>Lets the user pick one of the macros that fit a filter value (its type and relation); SelectedMacro is its key.</summary>
    internal class frmMacros : Form
    {
        private readonly ListBox lstMacros = new ListBox();
        private readonly Label lblValue = new Label();
        private readonly Button cmdOK = new Button();
        private readonly Button cmdCancel = new Button();
        private CoListDialogFilterSet _oFilterSet;
        private CoListDialogFilterSet.enmRangeEnd _enmRangeEnd;

        /// <summary>
        /// Stays "" on Cancel, and also when OK is pressed with nothing selected, so an OK result
        /// can still carry an empty key.
        /// </summary>
        public string SelectedMacro = "";

        public frmMacros()
        {
            Text = "Macros";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 220);
            lstMacros.SetBounds(8, 8, 244, 150);
            lblValue.SetBounds(8, 162, 244, 20);
            cmdOK.SetBounds(96, 188, 75, 23);
            cmdCancel.SetBounds(177, 188, 75, 23);
            lstMacros.Name = "lstMacros";
            cmdOK.Text = "OK";
            cmdCancel.Text = "Cancel";
            cmdCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            lstMacros.SelectedIndexChanged += (s, e) => ShowValue();
            lstMacros.DoubleClick += (s, e) => Choose();
            cmdOK.Click += (s, e) => Choose();
            Controls.AddRange(new Control[] { lstMacros, lblValue, cmdOK, cmdCancel });
        }

        public void Init(CoListDialogFilterSet oFilterSet, CoListDialogFilterSet.enmRelationType enmRelation, CoListDialogFilterSet.enmColumnType enmType, CoListDialogFilterSet.enmRangeEnd enmRangeEnd)
        {
            _oFilterSet = oFilterSet;
            _enmRangeEnd = enmRangeEnd;
            lstMacros.Items.Clear();
            // The list holds the macro objects themselves and shows their DisplayKey. SyntaxKey
            // and Key are read back from the selected object.
            lstMacros.DisplayMember = "DisplayKey";
            foreach (CoListDialogFilterSet.FilterMacroType m in oFilterSet.GetCompatibleMacros(enmType, enmRelation))
                lstMacros.Items.Add(m);
        }

        private void ShowValue()
        {
            CoListDialogFilterSet.FilterMacroType m = lstMacros.SelectedItem as CoListDialogFilterSet.FilterMacroType;
            string s = m == null ? "" : m.SyntaxKey;
            // The label shows SyntaxKey after ResolveMacro has rewritten it for the range end
            // passed to Init.
            if (m != null)
                _oFilterSet.ResolveMacro(ref s, _enmRangeEnd);
            lblValue.Text = s;
        }

        private void Choose()
        {
            CoListDialogFilterSet.FilterMacroType m = lstMacros.SelectedItem as CoListDialogFilterSet.FilterMacroType;
            SelectedMacro = m == null ? "" : m.Key;
            // Setting DialogResult closes the modal form. The OK button carries no DialogResult of
            // its own, so this is what ends the dialog on OK.
            DialogResult = DialogResult.OK;
        }
    }
}
