/*
 * A small modal dialog that asks for one number. The caller sets the caption and lblLabel, shows
 * the form, and reads calcControl afterwards. OK and Cancel only pass their DialogResult to
 * FormManager.FormHide and never check the value, so the caller decides what an empty or zero
 * entry means.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Utils.UI;

namespace DG.EA.UI
{
    /// <summary>Asks for one number: the caller sets lblLabel and the caption, reads calcControl after OK.</summary>
    public class frmCoNumeric : DGFormBase
    {
        private const string ME_NAME = "frmCoNumeric";

        public Label lblLabel;
        public DGCalc calcControl;
        public Button cmdOK;
        public Button cmdCancel;

        public frmCoNumeric()
        {
            lblLabel = new Label { Name = "lblLabel", Location = new Point(12, 15), Size = new Size(150, 20), TextAlign = ContentAlignment.MiddleLeft };
            calcControl = new DGCalc { Name = "calcControl", Location = new Point(165, 12), Size = new Size(120, 22) };
            cmdOK = new Button { Name = "cmdOK", Text = DG.Resources.Strings.StringGet(ME_NAME, "OK"), Location = new Point(130, 48), Size = new Size(75, 24) };
            cmdCancel = new Button { Name = "cmdCancel", Text = DG.Resources.Strings.StringGet(ME_NAME, "Cancel"), Location = new Point(210, 48), Size = new Size(75, 24) };
            cmdOK.Click += (s, e) => FormManager.FormHide(this, DialogResult.OK);
            cmdCancel.Click += (s, e) => FormManager.FormHide(this, DialogResult.Cancel);
            Controls.AddRange(new Control[] { lblLabel, calcControl, cmdOK, cmdCancel });
            // Enter clicks cmdOK and Escape clicks cmdCancel, so keyboard exits take the same
            // FormHide path as the buttons.
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            // The 300-wide client area fits the layout: calcControl ends at x 285 (165 + 120), and
            // Cancel also ends at x 285 (210 + 75).
            ClientSize = new Size(300, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = ME_NAME;
        }
    }
}
