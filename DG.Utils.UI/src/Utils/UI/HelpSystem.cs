using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;

namespace DG.Utils.UI
{
    /// <summary>
    /// Context help: F1 on a form opens the help topic of the form's context ID. Topics are pages
    /// "&lt;id&gt;.htm" under the help location named by the setting "HelpURL" (default: the Help folder
    /// next to the program).
    /// </summary>
    public static class HelpSystem
    {
        /// <summary>Help context IDs of the screens.</summary>
        public static class ContextIDs
        {
            public const int Classes = 1000;
            public const int dcidContracts = 2000;
            public const int idContract_Equipment_General = 2001;
            public const int hidSCQContractDetailEdit = 2002;
            public const int HLP_SCQ_METER_EDIT = 2003;
            public const int SCQContractMeterGroupAdvancedAdd = 2004;
            public const int cidGLBudgetEdit = 3000;
            public const int cidFormGLBudgetEdit = 3001;
            public const int frmGLBudgetSetup = 3002;
            public const int ARSalesTaxOptions = 4000;
            public const int frmARSalesTaxCreateQueue = 4001;
            public const int DGSalesTaxTerminatorCreatePayables = 4002;
            public const int contextID_AP_Quick_Tax_DLG = 4003;
            public const int PrintReports = 4004;
            public const int CSF_SifImport = 5000;
            public const int SIFMCMapping = 5001;
            public const int INVEN_UTL_ITM_CATALOG_IMP = 5002;
            public const int frmSecurity = 6000;
            public const int eadmin_frmUserProperties = 6001;
            public const int cntx_Security_Group_Permissions = 6002;
            public const int ciTemplateProperties = 6003;
            public const int frmImport = 6004;
            public const int CO_COPYSYSTEMTEMPL = 6005;
        }

        /// <summary>The address of the help topic for a context ID.</summary>
        public static string GetHelpLink(int iContextID)
        {
            string sBase = ConfigurationManager.AppSettings["HelpURL"];
            if (string.IsNullOrEmpty(sBase))
            {
                sBase = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
            }
            return sBase.TrimEnd('/', '\\') + "/" + iContextID + ".htm";
        }

        /// <summary>On F1, opens the help topic of the context ID.</summary>
        public static void CaptureAppKeys(object sender, KeyEventArgs e, int iContextID)
        {
            if (e.KeyCode == Keys.F1 && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                try
                {
                    Process.Start(GetHelpLink(iContextID));
                }
                catch (Exception ex)
                {
                    ErrMod.DisplayError(ex);
                }
            }
        }
    }
}
