using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using DG.EA.UI;
using DG.Environment;
using DG.DB.Utils;
using DG.Resources;
using DG.Utils.Exceptions;
using DG.Utils.Net;
using DG.Utils.Threading;
using DG.Utils.UI;
using DG.Utils;
using solvoFen;
using eaUserManagement;

namespace eaAddIns
{
    public partial class MainForm : DGFormBase
    {
        /// <summary>
        /// Used both as the form's Name and as the first argument to Strings.StringGet.
        /// </summary>
        private const string ME_NAME = "MainForm";

        /// <summary>
        /// Keyed by factory Name, which is also the text shown in the combo box and passed to
        /// ShowScreen.
        /// </summary>
        private Dictionary<string, IAddinFactory> _dynamicAddinFactories = new Dictionary<string, IAddinFactory>();
        private bool _bShowAllAddIns;

        public MainForm()
        {
            this.InitializeComponent();
            // This must run before FormSetup, which lists the registered factory names.
            // InitAndShow calls FormSetup, so the factories are in place by then.
            RegisterDynamicAddins();
        }

        private void RegisterDynamicAddins()
        {
            // Only files ending in "Addin.dll" in the executable's own folder are scanned.
            // Subfolders are not searched.
            foreach (var path in System.IO.Directory.EnumerateFiles(GetAddinsPath(), "*Addin.dll"))
            {
                RegisterAssemblyIfAddin(path);
            }
        }

        private string GetAddinsPath()
        {
            // This is the folder of the entry executable, not the working directory.
            return System.IO.Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName;
        }

        private void RegisterAssemblyIfAddin(string path)
        {
            // Any exception from loading a DLL or creating its factories is swallowed. One
            // unloadable file does not stop the form from opening; its add-ins just never appear.
            try
            {
                var newFactories = AssemblyLoader.LoadTypeInstances<IAddinFactory>(path);
                foreach (var factory in newFactories)
                {
                    // When two factories share a Name, the first one registered is kept and later
                    // ones are ignored. File enumeration order is not specified, so which DLL wins
                    // can vary.
                    if (!_dynamicAddinFactories.ContainsKey(factory.Name))
                    { _dynamicAddinFactories.Add(factory.Name, factory); }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The flag must be set before FormSetup, which reads it to decide which add-ins to list.
        /// ShowDialog blocks until this form closes.
        /// </summary>
        public void InitAndShow(bool bShowAllAddIns)
        {
            _bShowAllAddIns = bShowAllAddIns;
            this.FormSetup();
            this.ShowDialog();
        }

        private void FormSetup()
        {
            // This replaces the entries set in the designer, so the designer's list never reaches
            // the user.
            this.cboAddIn.Items.Clear();
            this.cboAddIn.Items.Add("eaUserManagement");

            // Without the flag only eaUserManagement is offered, and dynamic add-ins are not
            // listed at all.
            if (_bShowAllAddIns)
            {
                this.cboAddIn.Items.Add("Analytics");
                this.cboAddIn.Items.Add("CCVaultTool");
                this.cboAddIn.Items.Add("SCCallProcedures");
                this.cboAddIn.Items.Add("SCContractAmortizations");
                this.cboAddIn.Items.Add("SCQContracts");
                this.cboAddIn.Items.Add("SCQContractStatuses");
                this.cboAddIn.Items.Add("GLBudgets");
                this.cboAddIn.Items.Add("ARSalesTax");
                this.cboAddIn.Items.Add("SIFImportTool");
                this.cboAddIn.Items.Add("ItemCatalogImport");
                this.cboAddIn.Items.Add("ICWarehouseSequencingRules");
                this.cboAddIn.Items.Add("ICWarehouseSequencingRuleAssignments");
                this.cboAddIn.Items.Add("AccessoryTransfer");
                this.cboAddIn.Items.Add("PSNImport");

                foreach (var addin in _dynamicAddinFactories.Keys.OrderBy(x => x))
                {
                    // Names already in the fixed list are not added twice, but a dynamic factory
                    // with such a name still wins in ShowScreen.
                    if(!this.cboAddIn.Items.Contains(addin))
                    {
                        this.cboAddIn.Items.Add(addin);
                    }
                }
            }



            // These defaults apply when nothing is saved for this machine under "eaAddInsTest":
            // add-in "ItemContractRates" and record ID "1".
            AuProperties props = new AuProperties();
            props.AddString("AddIn", "ItemContractRates");
            props.AddString("AddInRecordID", "1");
            MachineSettings.ReadSettings("eaAddInsTest", props);
            // An empty saved name leaves the combo box selection unchanged.
            if (props.ValueString("AddIn") != "")
                this.cboAddIn.Text = props.ValueString("AddIn");
            this.txtRecordID.Text = props.ValueString("AddInRecordID");
            props = null;

        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only empty text is rejected here. Letters or spaces get through to the
                // conversion below.
                if (this.txtRecordID.Text == "")
                {
                    DGMessagebox.Show("Please input a record ID.", "Missing field", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                AuProperties props = null;
                props = new AuProperties();
                // The selection is saved before the ID is parsed. A non-numeric or out-of-range ID
                // is therefore saved, and then Convert.ToInt32 throws, which the catch below
                // reports.
                props.AddString("AddIn", this.cboAddIn.Text);
                props.AddString("AddInRecordID", this.txtRecordID.Text);
                MachineSettings.WriteSettings("eaAddInsTest", props);
                props = null;

                int iSourceRecordID = 0;
                if (this.txtRecordID.Text.Length > 0)
                    iSourceRecordID = Convert.ToInt32(this.txtRecordID.Text);
                ShowScreen(this.cboAddIn.Text, 0, iSourceRecordID, 0, "");
            }
            catch (Exception ex)
            {
                // ex.ToString shows the exception type and stack trace as well as the message.
                DGMessagebox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the screen named by sAddIn for iSourceRecordID. An unknown name does nothing. The
        /// return value is always false, since bMainMenu is never changed.
        /// </summary>
        public bool ShowScreen(string sAddIn, int iAddInID, int iSourceRecordID, int iFormID, string sAddInName, string[] args = null)
        {

            bool bMainMenu = false;

            // Dynamic factories are checked before the built-in cases. A DLL factory whose Name
            // matches a built-in entry such as "GLBudgets" opens in place of that case, and that
            // case's rights and licence checks are skipped.
            if (_dynamicAddinFactories.ContainsKey(sAddIn))
            {
                // The factory receives the record ID and args. The form it creates is shown modal
                // with this form as owner.
                _dynamicAddinFactories[sAddIn].CreateAddin(iSourceRecordID, args).ShowDialog(this);
            }
            else
            {

                switch (sAddIn)
                {

                    case "SCQContracts":

                        frmListModalEz frmSCContracts = new frmListModalEz();

                        frmSCContracts.HelpIndex = 19000;
                        frmSCContracts.RefreshListOnLoad = true;
                        frmSCContracts.ShowInTaskbar = true;
                        frmSCContracts.ShowExtendedFormCaps = true;

                        String sVersionForDb = DG.Environment.Common.ExecutingAppVersionString(4);
                        frmSCContracts.Init(this, "SC_QCONTRACTS", DG.Environment.Common.Company
                                        + " - Contract Import Utility " + sVersionForDb);
                        frmSCContracts.ShowDialog(this);

                        FormManager.FormUnload(frmSCContracts);


                        break;

                    case "SCQContractStatuses":

                        frmListModalEz frmSCContractStatuses = new frmListModalEz();

                        frmSCContractStatuses.RefreshListOnLoad = true;
                        frmSCContractStatuses.ShowInTaskbar = true;
                        frmSCContractStatuses.ShowExtendedFormCaps = true;

                        frmSCContractStatuses.Init(this, "SC_QCONTRACTSTATUSES", "");
                        frmSCContractStatuses.ShowDialog(this);

                        FormManager.FormUnload(frmSCContractStatuses);


                        break;



                    case "eaUserManagement":

                        if (DG.DB.Utils.Core.HasRights("CoUsers", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW))
                        {
                            eadmin.frmSecurity frmSec = new eadmin.frmSecurity();
                            // The finally unloads the form even if Init or ShowDialog throws.
                            try
                            {
                                frmSec.Init(this);
                                frmSec.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSec);
                                frmSec = null;
                            }
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to System Users", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

#if ANALYTICS // frmAnalyticsAdmin is missing
                    case "Analytics":
                        if (DG.DB.Utils.Core.HasRights("SA", DG.DB.Utils.Core.CO_RIGHTS_ENUM.CREATE))
                        {
                            frmAnalyticsAdmin frmScr = new frmAnalyticsAdmin();
                            try
                            {
                                frmScr.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmScr);
                                frmScr = null;
                            }
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need Create rights to System Admin", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
#endif
#if USFLEETTRACKING // USFleetTracking.frmUSFleetTrackingMap is missing
                    // This name is never put in the combo box, so this case is reached only when a
                    // caller passes it directly.
                    case "USFleetTracking":
                        if (DG.DB.Utils.Core.HasRights("SCCalls", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW, DG.Environment.Common.AppUserName))
                        {
                            eaAddIns.USFleetTracking.frmUSFleetTrackingMap map = new eaAddIns.USFleetTracking.frmUSFleetTrackingMap();
                            try
                            {
                                map.Init(DG.Environment.Common.AppUserName);
                                System.Windows.Forms.Application.Run(map);
                            }
                            finally
                            {
                                FormManager.FormUnload(map);
                                map = null;
                            }

                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Service Calls", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

#endif
#if CCVAULTTOOL // CCVaultTool.frmCCVaultCharge is missing
                    case "CCVaultTool":
                        if (DG.DB.Utils.Core.HasRights("ARCustomers", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW, DG.Environment.Common.AppUserName))
                        {
                            eaAddIns.CCVaultTool.frmCCVaultCharge frmSCCall = new eaAddIns.CCVaultTool.frmCCVaultCharge();

                            try
                            {
                                frmSCCall.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSCCall);
                                frmSCCall = null;
                            }
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Service Calls", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

#endif
                    case "SCContractAmortizations":
                        if (DG.DB.Utils.Core.HasRights("SCContracts", DG.DB.Utils.Core.CO_RIGHTS_ENUM.APPROVE, DG.Environment.Common.AppUserName))
                        {
                            eaAddIns.SCContractAccrualAmortizations.frmSCContractAccrualAmortizationEdit frmSCContract = new eaAddIns.SCContractAccrualAmortizations.frmSCContractAccrualAmortizationEdit();
                            try
                            {
                                // Among the built-in cases, only this one and SCCallProcedures use
                                // the record ID entered in the launcher.
                                frmSCContract.Init(iSourceRecordID);
                                frmSCContract.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSCContract);
                                frmSCContract = null;
                            }
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Service Calls", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case "SCCallProcedures":
                        if (DG.DB.Utils.Core.HasRights("SCCalls", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW, DG.Environment.Common.AppUserName))
                        {
                            eaAddIns.SCCallProcedures.frmSCCallProceduresSelect frmSCCall = new eaAddIns.SCCallProcedures.frmSCCallProceduresSelect();
                            try
                            {
                                frmSCCall.Init(iSourceRecordID, args);
                                frmSCCall.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSCCall);
                                frmSCCall = null;
                            }
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Service Calls", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;



                    case "GLBudgets":

                        if (DG.DB.Utils.Core.HasRights("GLBudgets", (DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW), DG.Environment.Common.AppUserName))
                        {
                            // Rights are checked first, so a user without View rights sees the
                            // rights message even when the licence is also missing.
                            if (DGClient.Instance.Connection.ConnectSubFeature(514))
                            {
                                frmListModalEz frmGlBudgets = new frmListModalEz();

                                frmGlBudgets.HelpIndex = 18990;
                                frmGlBudgets.RefreshListOnLoad = true;
                                frmGlBudgets.ShowInTaskbar = true;
                                frmGlBudgets.ShowExtendedFormCaps = true;
                                frmGlBudgets.MaximizeBox = true;

                                frmGlBudgets.Init(this, "GL_BUDGETS", "");
                                frmGlBudgets.ShowDialog(this);

                                FormManager.FormUnload(frmGlBudgets);
                            }
                            else
                                DGMessagebox.Show(this, "The license to use this feature has not been acquired.  Contact your account manager to purchase a license at sales@vendor.example.", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        } 
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to G/L Budgets", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                    case "ARSalesTax":
                        // This case checks only the licence; there is no rights check.
                        if (DGClient.Instance.Connection.ConnectSubFeature(513))
                        {
                            frmListModalEz frmArsTx = new frmListModalEz();

                            frmArsTx.HelpIndex = 19020;
                            frmArsTx.RefreshListOnLoad = true;
                            frmArsTx.ShowInTaskbar = true;
                            frmArsTx.ShowExtendedFormCaps = true;
                            frmArsTx.MaximizeBox = true;

                            CoMain.g_rptrpf.Init(frmArsTx);

                            frmArsTx.Init(this, "AP_QUEUE_VOUCHERS_TAXES", Strings.StringGet(ME_NAME, "SalesTaxUtility"));

                            frmArsTx.ShowDialog(this);

                            FormManager.FormUnload(frmArsTx);
                            frmArsTx = null;
                        }
                        else
                            DGMessagebox.Show(this, "The license to use this feature has not been acquired.  Contact your account manager to purchase a license at sales@vendor.example.", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                    // This case, ItemCatalogImport, AccessoryTransfer and PSNImport open without
                    // any rights or licence check.
                    case "SIFImportTool":
                        {
                            eaAddIns.SifImport.frmSIFMain frmSif = new eaAddIns.SifImport.frmSIFMain();
                            try
                            {
                                frmSif.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSif);
                                frmSif = null;
                            }
                        }
                        break;

                    case "ItemCatalogImport":
                        {
                            eaAddIns.ItemCatalogImport.frmItemCatalogImport frmSif = new eaAddIns.ItemCatalogImport.frmItemCatalogImport();
                            try
                            {
                                frmSif.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmSif);
                                frmSif = null;
                            }
                        }
                        break;
                    case "ICWarehouseSequencingRules":

                        if (DG.DB.Utils.Core.HasRights("ICWarehouseSequencingRules", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW, DG.Environment.Common.AppUserName))
                        {
                            frmListModalEz frmWhseSeq = new frmListModalEz();

                            frmWhseSeq.RefreshListOnLoad = true;
                            frmWhseSeq.ShowInTaskbar = true;
                            frmWhseSeq.ShowExtendedFormCaps = true;
                            frmWhseSeq.MaximizeBox = true;
                            frmWhseSeq.MinimizeBox = true;

                            frmWhseSeq.Init(this, "IC_WAREHOUSE_SEQ_RULES", "");
                            frmWhseSeq.ShowDialog(this);

                            FormManager.FormUnload(frmWhseSeq);
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Inventory Warehouse Sequencing Rules", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                    case "ICWarehouseSequencingRuleAssignments":
                        if (DG.DB.Utils.Core.HasRights("ICWarehouseSeqRuleAssignments", DG.DB.Utils.Core.CO_RIGHTS_ENUM.VIEW, DG.Environment.Common.AppUserName))
                        {
                            frmListModalEz frmWhseSeq = new frmListModalEz();

                            frmWhseSeq.RefreshListOnLoad = true;
                            frmWhseSeq.ShowInTaskbar = true;
                            frmWhseSeq.ShowExtendedFormCaps = true;
                            frmWhseSeq.MaximizeBox = true;
                            frmWhseSeq.MinimizeBox = true;

                            frmWhseSeq.Init(this, "IC_WAREHOUSE_SEQ_RULES_ASSGN", "");
                            frmWhseSeq.ShowDialog(this);

                            FormManager.FormUnload(frmWhseSeq);
                        }
                        else
                            DG.Utils.UI.DGMessagebox.Show(this, "You do not have sufficient rights to use this feature.  Your need View rights to Inventory Warehouse Sequencing Rule Assignments", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                        
                    case "AccessoryTransfer":

                            frmListModalEz frmAccTran = new frmListModalEz();

                            frmAccTran.HelpIndex = 18980;
                            frmAccTran.RefreshListOnLoad = true;
                            frmAccTran.ShowInTaskbar = true;
                            frmAccTran.ShowExtendedFormCaps = true;
                            frmAccTran.MaximizeBox = true;

                            frmAccTran.Init(this, "IC_WAREHOUSES_ACCTRAN", Strings.StringGet(ME_NAME, "AccessoryTransferWarehouses"));
                            frmAccTran.ShowDialog(this);

                            FormManager.FormUnload(frmAccTran);
                            frmAccTran = null;
                        break;
                    case "PSNImport":
                        {
                            eaAddIns.PSNImport.frmPSNImportMain frmPSN = new eaAddIns.PSNImport.frmPSNImportMain();
                            try
                            {
                                frmPSN.ShowDialog(this);
                            }
                            finally
                            {
                                FormManager.FormUnload(frmPSN);
                                frmPSN = null;
                            }
                        }
                        break;
                }
            }
            return bMainMenu;
        }

    }
}
