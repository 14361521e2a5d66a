/*
 * Lets the user view and edit which vendor each manufacturer code maps to, stored in the
 * SIFManufacturerMap table. On load, the two lookups are registered and the list is bound to a
 * list dialog. Selecting a list row pushes its ID into the manufacturer-code lookup, whose
 * LookupID handler reads the mapped vendor and enables the vendor lookup. Choosing a vendor
 * updates that code's row, and a right-click menu deletes it. _bRefreshingList is raised around
 * every list refresh so that lookup events fired by the refresh do not write to the database.
 */
using DG.Controls;
using DG.DB.Utils.ControlBL;
using DG.Utils.UI;

namespace eaAddIns.SifImport
{
    public partial class frmMCMap : DG.Utils.UI.DGFormBase, DG.EA.UI.IFormEx
    {
        private const string ME_NAME = "frmMCMap";
        private DG.EA.UI.clsFormEXInterface _oFormEx;
        /// <summary>
        /// True only while lstMCMap refreshes; both LookupID handlers return early while it is set.
        /// </summary>
        private bool _bRefreshingList;
        /// <summary>
        /// Set by the manufacturer-code lookup's menu and cleared by the next lkupMC_LookupID after
        /// it refreshes the list once.
        /// </summary>
        private bool _bMenuClicked;
        public frmMCMap() 
        {
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Created and initialised with Init(0) on first access, which happens in frmMCMap_Load.
        /// </summary>
        public DG.EA.UI.clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new DG.EA.UI.clsFormEXInterface();
                    _oFormEx.Init(0);
                }
                return _oFormEx;
            }
        }

        private void cmdDone_Click(object sender, System.EventArgs e)
        {
            FormManager.FormHide(this, System.Windows.Forms.DialogResult.OK);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                // The finally block makes sure LocalizeCommit runs even if fetching a string
                // throws.
                DG.Resources.Global.LocalizeInit(ME_NAME, this);

                Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ManageMcMapping", this, DG.Resources.Ops.UsePrefix);
                cmdDone.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Done", cmdDone);
                lblMC.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ManufacturerCode", lblMC);
                lblVendor.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Vendor", lblVendor);
            }
            finally
            {
                DG.Resources.Global.LocalizeCommit(this);
            }
        }

        private void RefreshList()
        {
            _bRefreshingList = true;
            lstMCMap.Refresh();
            _bRefreshingList = false;
        }

        private void RefreshList(int iSelectID)
        {
            _bRefreshingList = true;
            lstMCMap.Refresh(iSelectID);
            _bRefreshingList = false;
        }
        private void frmMCMap_Load(object sender, System.EventArgs e)
        {
            Ex.LookupsHelper.Init(this);
            Ex.LookupsHelper.AddLookupControl(lkupMC, "SIF_MANUFACTURER_CODES", true);
            Ex.LookupsHelper.AddLookupControl(lkupVendor, "AP_VENDOR_ACTIVE", false);

            // Stays disabled until lkupMC_LookupID sees a manufacturer code.
            lkupVendor.Enabled = false;

            lstMCMap.SetListInfo(new CoListDialog("SIF_MANCODE_MAPPINGS"));
            lstMCMap.SortKey = 0;

            RefreshList();
        }

        private void lstMCMap_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Firing LookupID makes lkupMC_LookupID load the vendor mapped to the selected row.
            lkupMC.SetIDFireLookupID(lstMCMap.GetSelectedID());
        }

        private void lkupVendor_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
        {
            if (_bRefreshingList) return;

            // Runs only when both a code and a vendor are chosen, so clearing either lookup writes
            // nothing.
            if (lkupMC.ID != DG.DB.Utils.Basic.IDNull && lkupVendor.ID != DG.DB.Utils.Basic.IDNull)
            {
                // This is an UPDATE setting VendorID on the rows whose ManCodeID matches; no row
                // is inserted here.
                var s = new DG.DB.SQLStatement("SIFManufacturerMap");
                s.addInt("VendorID", lkupVendor.ID);

                s.Where.Append("ManCodeID = [@ManCodeID]");
                s.Where.addInt("@ManCodeID", lkupMC.ID);

                DG.DB.Connection.ExecuteStatement(s, DG.DB.SQLStatement.StatementType.Update, false);
                RefreshList();
            }
        }

        private void lkupMC_MenuSelected(object sender, DGLookup.DGLookupMenuSelectedEventArgs e)
        {
            _bMenuClicked = true;
        }

        private void lkupMC_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
        {
            if (_bRefreshingList) return;

            if (lkupMC.ID != DG.DB.Utils.Basic.IDNull)
            {
                // Reads the vendor already mapped to this code into the vendor lookup.
                lkupVendor.ID = DG.DB.Connection.GetSingleDBValueNZInt("VendorID", "SIFManufacturerMap", "ManCodeID = " + lkupMC.ID);
                lkupVendor.Enabled = true;

                // Skips reselecting when the list already shows this code, for example when this
                // call came from lstMCMap_SelectedIndexChanged.
                if (lstMCMap.GetSelectedID() != lkupMC.ID)
                    lstMCMap.SelectRowByID(lkupMC.ID);

                if (_bMenuClicked)
                {
                    RefreshList();
                    _bMenuClicked = false;
                }
            }
            else
            {
                // With no code chosen, the vendor is cleared and disabled, so no update can run.
                lkupVendor.ID = DG.DB.Utils.Basic.IDNull;
                lkupVendor.Enabled = false;
            }
        }

        private void lstMCMap_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The menu is offered only for a right click with exactly one selected row.
            if (e.Button == System.Windows.Forms.MouseButtons.Right && lstMCMap.SelectedRows.Count == 1)
            {
                var m = new DG.Utils.UI.PopupMenu();
                m.Init(lstMCMap, 0);

                m.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "Delete"), "Delete");
                var strKey = m.ShowPopupMenuAndReturnKey(e.X, e.Y);

                if (strKey == "Delete")
                {
                    // The row's Name is turned into the ManCodeID, and the refresh with IDNull
                    // leaves no row selected.
                    DeleteMC(DG.Utils.Conversion.General.KeyToID(lstMCMap.SelectedRows[0].Name));
                    RefreshList(DG.DB.Utils.Basic.IDNull);
                }
            }
        }

        /// <summary>
        /// Deletes every SIFManufacturerMap row whose ManCodeID equals iMCID.
        /// </summary>
        public void DeleteMC(int iMCID)
        {
            var s = new DG.DB.SQLStatement("SIFManufacturerMap");
            s.Where.Append("ManCodeID = [@ManCodeID]");
            s.Where.addInt("@ManCodeID", iMCID);

            DG.DB.Connection.ExecuteStatement(s, DG.DB.SQLStatement.StatementType.Delete, false);
        }

        private void frmMCMap_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on, so form-wide keys go to the help system under the SIF MC mapping
            // context.
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.SIFMCMapping);
        }       
    }
}
