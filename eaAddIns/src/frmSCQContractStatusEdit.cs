/*
 * A single add, edit or view dialog for one quoted-contract status record, built on the
 * DGFormEntity hooks. ObjectLoad creates _oStatus, and every other hook reads or writes it, so
 * ObjectLoad must run before them. ObjectToScreen copies the record into the controls and sets the
 * title and enabled state for the open mode. ScreenToObject checks the required field and copies
 * the controls back. ObjectSave, ObjectPostSave and EntityDelete persist the record or remove it.
 * OK closes the dialog once the save succeeds, while Apply saves and leaves it open for the next
 * entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Resources;
using static DG.Utils.Consts;
using DG.Utils.UI;

namespace eaAddIns
{
    /// <summary>
    /// Add/edit/view of one quoted-contract status (form 100007, list SC_QCONTRACTSTATUSES) over CoSCQContractStatus.
    /// </summary>
    public class frmSCQContractStatusEdit : DGFormEntity, IFormEx
    {
        private const string ME_NAME = "frmSCQContractStatusEdit";
        /// <summary>
        /// Created lazily by Ex and then kept for the form's lifetime.
        /// </summary>
        private clsFormEXInterface _oFormEx;
        private CoSCQContractStatus _oStatus;

        public frmSCQContractStatusEdit()
        {
            InitializeComponent();
        }

        public override DGFormBase NewInstance { get { return new frmSCQContractStatusEdit(); } }
        public override bool SupportsReuse { get { return true; } }

        public clsFormEXInterface Ex
        {
            get
            {
                // Built and initialised once, but OpenMode is set again on every read, so a reused
                // form reports its current mode and not the mode it was first opened in.
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(CoConsts.SH_IO_frmSCQContractStatusEdit);
                }
                _oFormEx.OpenMode = _enmOpenMode;
                return _oFormEx;
            }
        }

        public static int GetFormCaps() { return 39; }

        /// <summary>
        /// Copies the mask from GetFormCaps into objOtherFormCaps and returns that same value for
        /// every form mode.
        /// </summary>
        public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
        {
            CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
            return GetFormCaps();
        }

        protected override int GetFormCapsNonStatic() { return GetFormCaps(); }

        protected override string[] SecuredObjectGet() { return new string[] { "SCQContractStatuses" }; }

        protected override void ObjectLoad()
        {
            // A fresh object is created on every load, so a reused form carries nothing over. With
            // IDNull it stays at its defaults for an add, and any other ID loads that record.
            _oStatus = new CoSCQContractStatus();
            if (_iID != Basic.IDNull)
                _oStatus.Load(_iID);
        }

        protected override void ObjectToScreen()
        {
            // This runs with true on every show, and only view mode calls it again without true.
            // Because the form can be reused, the per-mode control state is set each time it is
            // shown.
            Forms.DisableControlsOnForm(this, true);
            // Apply shows only in add mode with multi-add on. Edit and view modes always hide it.
            cmdApply.Visible = _enmOpenMode == DialogOpenMode.enmModeAdd && _bMultiAdd;
            txtStatus.Text = _oStatus.QContractStatus;
            txtDescription.Text = _oStatus.Description;
            chkActive.Checked = _oStatus.Active;
            switch (_enmOpenMode)
            {
                case DialogOpenMode.enmModeAdd:
                    Text = Strings.StringGet(ME_NAME, "AddQuotedContractStatus");
                    break;
                case DialogOpenMode.enmModeView:
                    Text = Strings.StringGet(ME_NAME, "ViewQuotedContractStatus");
                    Forms.DisableControlsOnForm(this);
                    break;
                // Edit mode and any other mode that is not add or view get the edit title.
                default:
                    Text = Strings.StringGet(ME_NAME, "EditQuotedContractStatus");
                    break;
            }
        }

        protected override bool ScreenToObject()
        {
            CFieldRequired oFieldReq = new CFieldRequired();
            oFieldReq.AddControl(txtStatus, lblStatus);
            // When txtStatus is empty, this returns false before any field is copied, so _oStatus
            // keeps its previous values.
            if (!oFieldReq.CheckRequiredControls())
                return false;
            _oStatus.QContractStatus = txtStatus.Text;
            _oStatus.Description = txtDescription.Text;
            _oStatus.Active = chkActive.Checked;
            return true;
        }

        protected override bool ObjectSave()
        {
            // Save errors are not caught here; they propagate to the catch in cmdOK_Click or
            // cmdApply_Click.
            _oStatus.Save();
            return true;
        }

        protected override void ObjectPostSave()
        {
            // Records the saved record's ID as the last one added, including after an Apply that
            // leaves the form open.
            _iIDLastAdded = _oStatus.QContractStatusID;
        }

        protected override bool EntityDelete()
        {
            // Any answer other than Yes returns false and nothing is deleted. The message names
            // the record by its QContractStatus text.
            if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", Strings.StringGet(ME_NAME, "Record"), _oStatus.QContractStatus),
                    Strings.StringGet(ME_NAME, "AreYouSure"), MessageBoxButtons.YesNo) != DialogResult.Yes)
                return false;
            _oStatus.Delete(_iID);
            return true;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // OK saves with false and hides the form only when the save reports success. Apply
                // passes true and keeps the form showing.
                if (ScreenValidateAndSave(false))
                    FormManager.FormHide(this, DialogResult.OK);
            }
            catch (Exception ex) { DG.Utils.ErrMod.DisplayError(ex); }
        }

        private void cmdApply_Click(object sender, EventArgs e)
        {
            try { ScreenValidateAndSave(true); }
            catch (Exception ex) { DG.Utils.ErrMod.DisplayError(ex); }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Clears any ID that ObjectPostSave recorded, for example after an earlier Apply,
            // before the form is hidden.
            _iIDLastAdded = Basic.IDNull;
            FormManager.FormHide(this, DialogResult.Cancel);
        }

        private DG.Controls.DGLabel lblStatus, lblDescription;
        private DG.Controls.DGTextbox txtStatus, txtDescription;
        private DG.Controls.DGCheckBox chkActive;
        private Button cmdOK, cmdApply, cmdCancel;

        /// <summary>
        /// Lays the form out in code. pnlButtons flows right to left, so Cancel, Apply and OK,
        /// added in that order, appear left to right as OK, Apply, Cancel. The two MaxLength values
        /// cap the text at 50 and 255 characters.
        /// </summary>
        private void InitializeComponent()
        {
            var tbl = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Location = new Point(12, 12) };
            var pnlButtons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            lblStatus = new DG.Controls.DGLabel { Name = "lblStatus", Text = "Status:", AutoSize = true, Required = true, Anchor = AnchorStyles.Left };
            lblDescription = new DG.Controls.DGLabel { Name = "lblDescription", Text = "Description:", AutoSize = true, Anchor = AnchorStyles.Left };
            txtStatus = new DG.Controls.DGTextbox { Name = "txtStatus", Width = 200, MaxLength = 50 };
            txtDescription = new DG.Controls.DGTextbox { Name = "txtDescription", Width = 300, MaxLength = 255 };
            chkActive = new DG.Controls.DGCheckBox { Name = "chkActive", Text = "Active", AutoSize = true };
            cmdOK = new Button { Name = "cmdOK", Text = "OK" };
            cmdApply = new Button { Name = "cmdApply", Text = "Apply" };
            cmdCancel = new Button { Name = "cmdCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            cmdOK.Click += cmdOK_Click;
            cmdApply.Click += cmdApply_Click;
            cmdCancel.Click += cmdCancel_Click;
            pnlButtons.Controls.AddRange(new Control[] { cmdCancel, cmdApply, cmdOK });
            tbl.Controls.Add(lblStatus, 0, 0);
            tbl.Controls.Add(txtStatus, 1, 0);
            tbl.Controls.Add(lblDescription, 0, 1);
            tbl.Controls.Add(txtDescription, 1, 1);
            tbl.Controls.Add(chkActive, 1, 2);
            tbl.Controls.Add(pnlButtons, 0, 3);
            tbl.SetColumnSpan(pnlButtons, 2);
            Controls.Add(tbl);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ME_NAME;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
