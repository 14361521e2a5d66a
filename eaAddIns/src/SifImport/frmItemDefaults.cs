using System;
using System.Windows.Forms;

using DG.EA.UI;
using DG.Utils.UI;

namespace eaAddIns.SifImport
{
    /// <summary>
    /// The import's defaults: which documents the import creates and the values the new items, the
    /// sales documents, the service call, the POs and the job get. frmSIFMain keeps one instance for
    /// the session; sifUtils and every sifItem read the values the user set on it.
    /// </summary>
    public partial class frmItemDefaults : DGFormBase, IFormEx
    {
        private const string ME_NAME = "frmItemDefaults";
        clsFormEXInterface _oFormEx = null;

        public frmItemDefaults()
        {
            InitializeComponent();
            // Bound here, not on Load: the import reads the lookups even when the form was never shown.
            FormSetup();
        }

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

        private void FormSetup()
        {
            this.Ex.LookupsHelper.Init(this);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupUnit, "IC_UNITS", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupCategory, "IC_CATEGORIES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupInventoryCode, "IC_INVENTORY_CODES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupSalesCode, "IC_SALES_CODES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupOutCostGroup, "IC_OUTCOST_GROUPS", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupSalesRep, "SH_SALESREPS", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupSOOrderType, "SO_ORDER_TYPES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupTechnician, "SC_TECHNICIANS", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupPriority, "SC_PRIORITIES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupCallType, "SC_CALL_TYPES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupOnHoldCode, "SC_ONHOLD_CODES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupPOBranch, "GL_BRANCHES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupPOStatus, "PO_STATUSES", false);

            chkSOOrders.Checked = true;
            chkPOOrders.Checked = true;
            chkItemActive.Checked = true;
            chkCreateItemVendor.Checked = true;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The values stay on this instance, which the import reads.
            FormManager.FormHide(this, DialogResult.OK);
        }

        private void frmItemDefaults_KeyUp(object sender, KeyEventArgs e)
        {
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.CSF_SifImport);
        }
    }
}
