/*
 * A modal dialog that asks for one value of a lookup type. Init sets the caption and label,
 * registers lkupLookup with the lookups helper of the form's extended interface, and applies an
 * optional extra constraint. After the dialog ends, the caller reads LookupID and the code and
 * description fields straight from the control. OK closes the dialog only when CFieldRequired's
 * check of the lookup passes. Dispose clears the extended interface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.DB.Utils;
using DG.Utils.UI;

namespace DG.EA.UI
{
    /// <summary>Asks for one value of a lookup type (for example a meter method); read LookupID after OK.</summary>
    public class frmCoLookupSelect : DGFormBase, IFormEx
    {
        private const string ME_NAME = "frmCoLookupSelect";

        public Label lblLookup;
        public DGLookup lkupLookup;
        public Button cmdOK;
        public Button cmdCancel;
        private clsFormEXInterface _oFormEx;

        public frmCoLookupSelect()
        {
            lblLookup = new Label { Name = "lblLookup", Location = new Point(12, 15), Size = new Size(110, 20), TextAlign = ContentAlignment.MiddleLeft };
            lkupLookup = new DGLookup { Name = "lkupLookup", Location = new Point(125, 12), Size = new Size(260, 22) };
            cmdOK = new Button { Name = "cmdOK", Text = DG.Resources.Strings.StringGet(ME_NAME, "OK"), Location = new Point(230, 48), Size = new Size(75, 24) };
            cmdCancel = new Button { Name = "cmdCancel", Text = DG.Resources.Strings.StringGet(ME_NAME, "Cancel"), Location = new Point(310, 48), Size = new Size(75, 24) };
            cmdOK.Click += cmdOK_Click;
            cmdCancel.Click += (s, e) => FormManager.FormHide(this, DialogResult.Cancel);
            Controls.AddRange(new Control[] { lblLookup, lkupLookup, cmdOK, cmdCancel });
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new Size(400, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = ME_NAME;
        }

        /// <summary>
        /// Ex is created on first use with the NoDataNoAdd style, so its FormID stays Basic.IDNull.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(FormEx.Styles.NoDataNoAdd);
                }
                return _oFormEx;
            }
        }

        /// <param name="sTitle">Caption of the dialog.</param>
        /// <param name="sLabel">Label of the lookup.</param>
        /// <param name="sLookupCtrlType">The lookup control type to pick from.</param>
        /// <param name="sAdditionalConstraint">A further WHERE condition on the lookup, or "".</param>
        public void Init(string sTitle, string sLabel, string sLookupCtrlType, string sAdditionalConstraint)
        {
            Text = sTitle;
            lblLookup.Text = sLabel;
            // The helper is bound to the form before the control is added.
            // DoPostFormLoadFinalSetUp comes last, after the lookup and any constraint are
            // registered.
            Ex.LookupsHelper.Init(this);
            Ex.LookupsHelper.AddLookupControl(lkupLookup, sLookupCtrlType, false);
            // Only the empty string skips the constraint. A null sAdditionalConstraint is not
            // equal to "", so it is still passed to SetAdditionalConstraintEx.
            if (sAdditionalConstraint != "")
            {
                Ex.LookupsHelper.SetAdditionalConstraintEx(lkupLookup, sAdditionalConstraint);
            }
            Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
        }

        public int LookupID
        {
            // The value is read from the control as it stands, so after Cancel it still returns
            // whatever the control holds.
            get { return lkupLookup.ID; }
        }

        public string LookupCodeField
        {
            get { return lkupLookup.CodeField; }
        }

        public string LookupDescriptionField
        {
            get { return lkupLookup.DescriptionField; }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A fresh CFieldRequired is built on each click, with lkupLookup paired to
                // lblLookup. When the check fails, FormHide is not called and the dialog stays
                // open.
                CFieldRequired oRequired = new CFieldRequired();
                oRequired.AddControl(lkupLookup, lblLookup);
                if (oRequired.CheckRequiredControls())
                {
                    FormManager.FormHide(this, DialogResult.OK);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the check is shown to the user, and the dialog stays open.
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This runs only on a managed dispose, and only if Ex was ever created. Clear disposes
            // the lookups helper and clears the init parameters. Setting the field to null keeps a
            // second Dispose from repeating that work.
            if (disposing && _oFormEx != null)
            {
                _oFormEx.Clear();
                _oFormEx = null;
            }
            base.Dispose(disposing);
        }
    }
}
