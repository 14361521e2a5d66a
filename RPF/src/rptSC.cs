/*
 * Builds and outputs service-contract reports (contract invoices, proposals and previews, billing
 * and prebill audits, estimated meter readings, service invoices, call tickets and authorization
 * letters) through one CoRPReportDirect held in an instance field. Each printing method creates a
 * fresh report object, initializes it with Init or InitDefinition, fills its named parameters
 * (often through a private SetParams helper), then calls GenerateReport. Printer-bound paths first
 * show frmPrint, copy the chosen printer, copies, driver, port and duplex into CoMain globals, and
 * loop through previews until the user prints or cancels. The printing methods show errors when a
 * parent form exists and rethrow them otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;
using DG.DB.Utils;
using DG.DB;

namespace RPF
{
	/// <summary>
	/// Holds no state across calls except the working report object and the ExParams list, so
	/// callers just create an instance and call one of the public report methods.
	/// </summary>
	public class rptSC
	{
		/// <summary>
		/// Used as the section key for every Strings.StringGet lookup of captions and document
		/// names in this class.
		/// </summary>
		const string ME_NAME = "rptSC";
		/// <summary>
		/// Working report for the current call. Each printing method replaces it at the start, and
		/// the finally blocks set it back to null. The ReturnCrystal methods hand it to the caller
		/// instead. Because it is one shared field, a second report started on the same instance
		/// during a call would overwrite it.
		/// </summary>
		private CoRPReportDirect _objReport;

        /// <summary>
        /// Prints a batch of contract documents, where each id in lInvoiceIDs gets its own report
        /// definition and its own GenerateReport call. All ids share one print dialog and one print
        /// ID.
        /// </summary>
        public void ContractInvoicePrintDefinitions(Form frmParent, System.Collections.Generic.List<int> lInvoiceIDs
        , int iProposal, bool bShowPrintDialog)
        {
            try
            {
                //Check rights - Should be done on app startup.
                Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);
                // Created before the dialog so the later loop can reuse one report object for
                // every id in the batch.
                _objReport = new CoRPReportDirect();

                // Get Print ID from COMMON.PrintBilling
                int lPrintID = 0;
                // Only real invoices (iProposal 0) consume a print ID from the shared sequence.
                // Proposals and previews pass 0 to the report's @vi_PrintID.
                if (iProposal == 0)
                {
                    lPrintID = CoUtilities.GetNextPrintID();
                }

                AuProperties auProperties = null;
                frmPrint ofrmPrint = null;
                ofrmPrint = new frmPrint();
                auProperties = new AuProperties();
                // Defaults are registered before ReadSettings so a machine with no saved printer
                // gets an empty device name and one copy.
                auProperties.AddString("SC_ContractInvoicePrinter", "");
                auProperties.AddInt("SC_ContractInvoiceCopies", 1);
                MachineSettings.ReadSettings("Printers", auProperties);
                // iProposal picks the caption shown on the dialog: 1 gives the proposal text, 2
                // the preview text, and any other value, including 0, the invoice text.
                switch (iProposal)
                {
                    case 1 :
                      ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractProposal");
                      break;
                    case 2 :
                        ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractPreview");
                        break;
                    default :
                        ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractInvoice");
                        break;
                }

                ofrmPrint.DeviceName = auProperties.ValueString("SC_ContractInvoicePrinter");
                // A copy count already left in CoMain.g_intCopies by an earlier print wins when it
                // is above 1. Otherwise the saved setting is used with a floor of 1. For example,
                // a global of 1 and a saved 0 gives 1 copy, and a saved 3 gives 3.
                if (CoMain.g_intCopies > 1)
                {
                    ofrmPrint.Copies = CoMain.g_intCopies;
                }
                else
                {
                    ofrmPrint.Copies = (int)auProperties.Property("SC_ContractInvoiceCopies").Value > 0 ? (int)auProperties.Property("SC_ContractInvoiceCopies").Value : 1;
                }

                ofrmPrint.cmdPreview.Visible = true;
                // The default cursor is restored while the modal dialog waits for the user, and
                // the wait cursor is set again for the report work. The finally block puts the
                // default cursor back on every exit.
                Cursor.Current = Cursors.Default;
                ofrmPrint.ShowDialog(frmParent);
                Cursor.Current = Cursors.WaitCursor;


                if (!FormManager.FormIsCanceled(ofrmPrint))
                {

                    // Each preview shows the viewer and then shows the dialog again, so this
                    // condition is re-checked after every preview. Cancelling the re-shown dialog
                    // ends the loop without printing. Choosing print runs the else branch once and
                    // breaks.
                    while (!FormManager.FormIsCanceled(ofrmPrint))
                    {
                        if (ofrmPrint.Preview)
                        {
                            CoMain.g_bPreview = ofrmPrint.Preview;
                            CoMain.g_strPrinter = ofrmPrint.ctlPrinter.Text;
                            CoMain.g_intCopies = ofrmPrint.Copies;
                            frmReportViewerDefinition ofrmReportViewerDefinitions = new frmReportViewerDefinition();
                            // Preview hands the whole id list to the definition viewer rather than
                            // generating the reports here, so nothing is sent to the printer on
                            // this pass.
                            ofrmReportViewerDefinitions.ShowByDefinitions(lInvoiceIDs, iProposal, false, frmParent, string.Empty, true, "");
                            Cursor.Current = Cursors.Default;
                            ofrmPrint.ShowDialog(frmParent);
                            Cursor.Current = Cursors.WaitCursor;
                        }
                        else
                        {
                            // These globals carry the user's final printer choice to the report
                            // generation that follows.
                            CoMain.g_intCopies = ofrmPrint.Copies;
                            CoMain.g_strDriver = ofrmPrint.DriverName;
                            CoMain.g_strPrinter = ofrmPrint.DeviceName;
                            CoMain.g_strPort = ofrmPrint.Port;
                            CoMain.g_intDuplex = ofrmPrint.Duplex;


                            for (int i = 0; i < lInvoiceIDs.Count; i++)
                            {
                              CoSHReportDefinition oDefinitionObject = new CoSHReportDefinition();

                              // A proposal's definition comes from its definition group.
                              // SCProposals is joined to RPReportDefinitionGroups, and the group's
                              // PrimaryReportDefinitionID is loaded. Every other document type
                              // loads the primary definition keyed by the id itself.
                              if (iProposal != 1)
                              {
                                oDefinitionObject.LoadPrimaryDefinition(lInvoiceIDs[i]);
                              }
                              else
                              {
                                SQLString sqlToGetReportGroup = new SQLString();
                                sqlToGetReportGroup.Append("SELECT rg.PrimaryReportDefinitionID from SCProposals p INNER JOIN RPReportDefinitionGroups rg ON rg.ReportDefinitionGroupID = p.ReportDefinitionGroupID WHERE p.ProposalID = [@ProposalID]");
                                // The id is bound through the @ProposalID placeholder of SQLString
                                // rather than pasted into the text.
                                sqlToGetReportGroup.addID("@ProposalID", lInvoiceIDs[i]);
                                int iReportDefinitionID = Connection.GetSingleDBValueInt(sqlToGetReportGroup.getSQLString());
                                sqlToGetReportGroup = null;
                                oDefinitionObject.Load(iReportDefinitionID);
                              }

                              string strFileName = string.Empty;
                              // Batch filtering is not used here, so every id is printed with an
                              // empty @vs_Batch_Where.
                              string strBatchWhere = string.Empty;
                              this.ContractInvoiceSetParamsDefinition(lInvoiceIDs[i], oDefinitionObject, iProposal, lPrintID, strBatchWhere, oDefinitionObject.UseCustomReportFolder, oDefinitionObject.IsSystem);
                              // The report object is reinitialized by the SetParams call for each
                              // id, so one instance serves the whole loop.
                              _objReport.GenerateReport(frmParent, CoRPReportDirect.ReportDestination.RPT_TO_PRINTER, ref strFileName, "Invoice", true, true);
                            }
                            
                            // Called once after the whole batch, not per id, so every document in
                            // the batch goes to the same printer settings.
                            _objReport.ResetPrinterSettings();

                            FormManager.FormUnload(ofrmPrint);
                            ofrmPrint = null;
                            break;
                        }

                    }
                }
                else
                {
                    // Cancelling the first dialog returns without printing anything. The finally
                    // block still runs and restores the cursor.
                    _objReport = null;
                    ofrmPrint = null;
                    Cursor.Current = Cursors.Default;
                    return;
                }

                auProperties = null;
                return;
            }
            catch (System.Exception ex)
            {
                // With a parent form the error is displayed and the method returns normally.
                // Without one, such as when called from a non-UI path, the exception is rethrown
                // through DG.Exceptions.Utils.ReissuedException.
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                _objReport = null;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Prints, previews or exports one contract document using an explicitly chosen report
        /// definition. The print dialog is shown only when the destination is the printer and
        /// bShowPrintDialog is true. Every other combination generates straight to enmDestination
        /// with crystalExportFormat.
        /// </summary>
        public void ContractInvoiceDefinition(object ofrmParent, int lInvoiceID
        , int lReportDefintionID, DG.Utils.Consts.ReportExportFormatType crystalExportFormat, int iProposal, string strBatchWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bShowPrintDialog, bool bUseCustomReportFolder, bool IsSystemDefinition)
        {
            // The parent arrives as object. A value that is not a Form becomes null, which also
            // decides whether errors are displayed or rethrown.
            Form frmParent = ofrmParent as Form;
            try
            {
                //Check rights - Should be done on app startup.
                Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);
                _objReport = new CoRPReportDirect();

                // Get Print ID from COMMON.PrintBilling
                int lPrintID = 0;
                if (iProposal == 0)
                {
                    lPrintID = CoUtilities.GetNextPrintID();
                }

                CoSHReportDefinition oDefinitionObject = new CoSHReportDefinition();
                // Loaded by definition ID once, before any dialog, and reused for every generate
                // call in this method.
                oDefinitionObject.Load(lReportDefintionID);

               	// The dialog branch below repeats the preview/print loop of
               	// ContractInvoicePrintDefinitions, but it prints a single id with the caller's
               	// where clause and definition flags.
               	if (enmDestination == CoRPReportDirect.ReportDestination.RPT_TO_PRINTER && bShowPrintDialog)
                {
                    AuProperties auProperties = null;
                    frmPrint ofrmPrint = null;
                    ofrmPrint = new frmPrint();
                	auProperties = new AuProperties();
                	auProperties.AddString("SC_ContractInvoicePrinter", "");
                	auProperties.AddInt("SC_ContractInvoiceCopies", 1);
                	MachineSettings.ReadSettings("Printers", auProperties);
              	    switch (iProposal)
              	    {
              	        case 1 :
              	          ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractProposal");
              	          break;
              	        case 2 :
              	            ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractPreview");
              	            break;
              	        default :
              	            ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ContractInvoice");
              	            break;
              	    }

                	ofrmPrint.DeviceName = auProperties.ValueString("SC_ContractInvoicePrinter");
                	if (CoMain.g_intCopies > 1)
                	{
                	    ofrmPrint.Copies = CoMain.g_intCopies;
                	}
                	else
                	{
                	    ofrmPrint.Copies = (int)auProperties.Property("SC_ContractInvoiceCopies").Value > 0 ? (int)auProperties.Property("SC_ContractInvoiceCopies").Value : 1;
                	}

                    ofrmPrint.cmdPreview.Visible = true;
                    Cursor.Current = Cursors.Default;
                    ofrmPrint.ShowDialog(frmParent);
                    Cursor.Current = Cursors.WaitCursor;

                    if (!FormManager.FormIsCanceled(ofrmPrint))
                    {

                        while (!FormManager.FormIsCanceled(ofrmPrint))
                        {
                            if (ofrmPrint.Preview)
                            {
                                CoMain.g_bPreview = ofrmPrint.Preview;
                                CoMain.g_strPrinter = ofrmPrint.ctlPrinter.Text;
                                CoMain.g_intCopies = ofrmPrint.Copies;
                                frmReportViewerDefinition ofrmReportViewerDefinitions = new frmReportViewerDefinition();
                                // The viewer gets this single id and a caption string with its
                                // ampersand removed by Ops.RemoveAmpersand.
                                ofrmReportViewerDefinitions.ShowByDefinitions(lInvoiceID, iProposal, false, frmParent, Strings.StringGet(ME_NAME, "ViewContractInvoices", Ops.RemoveAmpersand), true, "");
                                Cursor.Current = Cursors.Default;
                                ofrmPrint.ShowDialog(frmParent);
                                Cursor.Current = Cursors.WaitCursor;
                            }
                            else
                            {
                                CoMain.g_intCopies = ofrmPrint.Copies;
                                CoMain.g_strDriver = ofrmPrint.DriverName;
                                CoMain.g_strPrinter = ofrmPrint.DeviceName;
                                CoMain.g_strPort = ofrmPrint.Port;
                                CoMain.g_intDuplex = ofrmPrint.Duplex;
                                ContractInvoiceSetParamsDefinition(lInvoiceID, oDefinitionObject, iProposal, lPrintID, strBatchWhere, bUseCustomReportFolder, IsSystemDefinition);

                                // This printer path does not pass the export format. Only the
                                // direct branch below passes crystalExportFormat.
                                _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "Invoice", false);

                                FormManager.FormUnload(ofrmPrint);
                                ofrmPrint = null;
                                break;
                            }

                        }
                    }
                    else
                    {
                        _objReport = null;
                        ofrmPrint = null;
                        Cursor.Current = Cursors.Default;
                        return;
                    }

                    // Reached only after a print, because the cancel branch returns early.
                    auProperties = null;
                }
                else
                {
                    ContractInvoiceSetParamsDefinition(lInvoiceID, oDefinitionObject, iProposal, lPrintID, strBatchWhere, bUseCustomReportFolder, IsSystemDefinition);
                    // The last argument is !bShowPrintDialog, so a caller that set
                    // bShowPrintDialog true but chose a non-printer destination passes false here.
                    _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "Invoice", crystalExportFormat, !bShowPrintDialog);
                }

                return;
            }
            catch (System.Exception ex)
            {
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                _objReport = null;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Prepares a contract report with all parameters set but never generates it, and returns
        /// the configured CoRPReportDirect for the caller to run. The returned object is not
        /// cleared afterwards, so the caller owns it.
        /// </summary>
        public CoRPReportDirect ContractInvoiceReturnCrystalRptDefinition(int lInvoiceID, CoSHReportDefinition oDefinitionObject, int iProposal, bool bUseCustomReportFolder , bool isSystemDefinition)
        {
            string strBatchWhere = string.Empty;

            // Get Print ID from COMMON.PrintBilling
            int lPrintID = 0;
            // As in the printing methods, a print ID is consumed only for iProposal 0.
            if (iProposal == 0)
            {
                lPrintID = CoUtilities.GetNextPrintID();
            }

            AuProperties auProperties = new AuProperties();

            Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);

            _objReport = new CoRPReportDirect();
            ContractInvoiceSetParamsDefinition(lInvoiceID, oDefinitionObject, iProposal, lPrintID, strBatchWhere, bUseCustomReportFolder, isSystemDefinition);
            return _objReport;
        }

		/// <summary>
		/// Initializes the report from the definition's file and fills its parameters in a fixed
		/// order: definition details first, then the fixed filter and date parameters, then
		/// ExParams. A later step overwrites any same-named parameter set by an earlier one.
		/// </summary>
		private void ContractInvoiceSetParamsDefinition(int lInvoiceID,CoSHReportDefinition oDefinitionObject
            , int iProposal, int lPrintID, string strBatchWhere, bool bUseCustomReportFolder, bool IsSystemDefinition)
        {
            string strDocName = string.Empty;
            string strWhere = string.Empty;
            // With an id of 0 or less, no where clause or document name is built, and both
            // parameters are set to empty strings. For example, iProposal 2 with id 57 yields "
            // WHERE b.BillingID = 57", while iProposal 1 filters on q.ProposalID and any other
            // value on a.InvoiceID.
            if (lInvoiceID > 0)
            {
                switch (iProposal)
                {
                    case 1 :
                      strWhere = " WHERE q.ProposalID = " + lInvoiceID.ToString();
                      // The proposal document name comes from the profile registry value
                      // ProposalName, whereas the other two types use localized strings.
                      strDocName = Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.PROFILE, "ProposalName");
                      break;
                    case 2 :
                        strWhere = " WHERE b.BillingID = " + lInvoiceID.ToString();
                        strDocName = Strings.StringGet(ME_NAME, "Preview", Ops.None);
                        break;
                    default:
                        strWhere = " WHERE a.InvoiceID = " + lInvoiceID.ToString();
                        strDocName = Strings.StringGet(ME_NAME, "ContractInvoice", Ops.None);
                        break;
                }
            }
            // Must run before any parameter is set, because the Parameters collection is only
            // populated after initialization.
            _objReport.InitDefinition(oDefinitionObject.ReportFileName, bUseCustomReportFolder);

            // A report without parameters skips both the definition details and the fixed values,
            // but ExParams below are still applied.
            if (_objReport.Parameters.Count > 0)
            {

                for (int i = 0; i < oDefinitionObject.Details.Count; i++)
                {
                    try
                    {
                    switch (oDefinitionObject.Details[i].ParamTypeID)
                    {
                        case 1:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = oDefinitionObject.Details[i].ParamTypeValue == "1" ? 1 : 0;
                            break;
                        case 2:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = Convert.ToDouble(oDefinitionObject.Details[i].ParamTypeValue);
                            break;
                        case 3:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = DateTime.Parse(oDefinitionObject.Details[i].ParamTypeValue);
                            break;
                        case 4:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = DateTime.Parse(oDefinitionObject.Details[i].ParamTypeValue);
                            break;
                        case 5:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = Convert.ToDouble(oDefinitionObject.Details[i].ParamTypeValue);
                            break;
                        case 6:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = oDefinitionObject.Details[i].ParamTypeValue;
                            break;
                        default:
                            _objReport.Parameters.Item(oDefinitionObject.Details[i].ParamName).Value = oDefinitionObject.Details[i].ParamTypeValue;
                            break;
                    }
                    }
                    catch{}
                }

                // These fixed assignments come after the definition details, so a detail that
                // names one of these parameters is overwritten here. The customer, contract and
                // invoice filters are always cleared, and the dates span the library's report
                // minimum and maximum.
                _objReport.Parameters.Item("ShowTaxDetails").Value = Core.GetRegValue(0, @"Config\S/O", "PrintTax");
                _objReport.Parameters.Item("@vs_Where").Value = strWhere;
                _objReport.Parameters.Item("@vs_Contract_Where").Value = "";
                _objReport.Parameters.Item("@vs_Customer_Where").Value = "";
                _objReport.Parameters.Item("@vs_Invoice_Where").Value = "";
                _objReport.Parameters.Item("@vs_Batch_Where").Value = strBatchWhere;
                _objReport.Parameters.Item("@vd_DateFrom").Value = DG.Utils.Consts.REPORT_MIN_DATE;
                _objReport.Parameters.Item("@vd_DateTo").Value = DG.Utils.Consts.REPORT_MAX_DATE;
                _objReport.Parameters.Item("@vb_Proposal").Value = iProposal;
                _objReport.Parameters.Item("DocName").Value = strDocName;
                _objReport.Parameters.Item("@vi_PrintID").Value = lPrintID;
            }

            // ExParams is a public list on the instance and is never cleared here. Whatever a
            // caller added is applied to every later contract report from this instance, and it
            // overrides all earlier values.
            for (int i = 0; i < this.ExParams.Count; i++)
            {
                _objReport.Parameters.Item(this.ExParams[i].GetName).Value = this.ExParams[i].GetValue;
            }
        }

        /// <summary>
        /// Runs the prebill audit with destination INVALID_TARGET and a file name the caller never
        /// sees.
        /// </summary>
        public void ContractPrebillAudit(object frmParent)
        {
            string strFileName = string.Empty;
            this.ContractPrebillAudit(frmParent, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFileName);
        }
        /// <summary>
        /// Runs the prebill audit report for an explicit destination. Unlike the other report
        /// methods, this method performs no rights check.
        /// </summary>
        public void ContractPrebillAudit(object frmParent, CoRPReportDirect.ReportDestination enmDestination, ref string strFileName)
        {
            try
            {
                _objReport = new CoRPReportDirect();

                // Initialized by report name with an empty first argument, the same form used by
                // AuthorizationLetterSetParams.
                _objReport.Init("", "SCContractPreaccrualAudit");
                if (_objReport.Parameters.Count > 0)
                {
                    _objReport.Parameters.Item("CompanyName").Value = DG.Environment.Common.CompanyName;
                    _objReport.Parameters.Item("CashOpVersion").Value = "";
                    _objReport.Parameters.Item("Operator").Value = DG.Environment.Common.AppUserName;
                    // The filter text is read from the registry under Config\S/C and converted to
                    // a string before assignment.
                    _objReport.Parameters.Item("FilterCriteria1").Value = Core.GetRegValue(0,@"Config\S/C", "ContractAccrualRpt1").ToString(); ;
                }
                // The cast throws for a non-Form parent. That exception is caught below and
                // displayed, because the parent is not null.
                _objReport.GenerateReport((Form)frmParent, enmDestination, ref strFileName, "Audit Billing");

                return;
            }
            catch (System.Exception ex)
            {
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                _objReport = null;
                Cursor.Current = Cursors.Default;
            }
        }
        #region AuditBilling
        /// <summary>
        /// These two overloads supply INVALID_TARGET and/or a local empty file name, then delegate
        /// to the full AuditBilling.
        /// </summary>
        public void AuditBilling(Form frmParent, string strWhere)
        {
            string strFilename = "";
            this.AuditBilling(frmParent, strWhere, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename);
        }

        public void AuditBilling(Form frmParent, string strWhere, CoRPReportDirect.ReportDestination enmDestination)
        {
            string strFilename = "";
            this.AuditBilling(frmParent, strWhere, enmDestination, ref strFilename);
        }

        /// <summary>
        /// Routine to print the billing audit report.
        /// </summary>
        /// <param name="frmParent">Form calling the report routine.</param>
        /// <param name="strWhere">Where clause passed to the report.</param>
        public void AuditBilling(Form frmParent, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
        {
            try
            {
                // The report object is created before the rights check, so a failed check still
                // leaves the finally block clearing it.
                _objReport = new CoRPReportDirect();
                Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);

                _objReport.Init("SCQAuditReport");
                if (_objReport.Parameters.Count > 0)
                {
                    // The profile flag is inverted here. HideMeterDetailOnContractInvoices set to
                    // true gives ShowMeterDetail 0, and false gives 1. GroupMtrToEquip copies
                    // AllocateGroupMeterToEquipment directly as 1 or 0.
                    _objReport.Parameters.Item("ShowMeterDetail").Value = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.PROFILE, "HideMeterDetailOnContractInvoices") == true ? 0 : 1;
                    _objReport.Parameters.Item("GroupMtrToEquip").Value = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.PROFILE, "AllocateGroupMeterToEquipment") == true ? 1: 0;
                    _objReport.Parameters.Item("ShowGroupInfo").Value = 1;
                    _objReport.Parameters.Item("@UserID").Value = "";
                    // strWhere reaches the report unchanged, so the caller is responsible for its
                    // content and syntax.
                    _objReport.Parameters.Item("@vs_Where").Value = strWhere;
                }
                _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "Audit Billing");

                return;
            }
            catch (System.Exception ex)
            {
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                _objReport = null;
            }
        }
        #endregion

        #region BillingQueueEstimatedMeterReadings

        /// <summary>
        /// Routine to print the estimated meter readings report.
        /// </summary>
        /// <param name="frmParent">Form calling the report routine.</param>
        public void BillingQueueEstimatedMeterReadings(Form frmParent, int lMeterSourceID, int nNumberOfAllowedEstimatesInARow, double nMinDaysOfHistory, double nPrefDaysOfHistory, double nMaxDaysOfHistory, int nMaxDaysBetweenBillingDateAndLastReading, string strWhere)
        {
            string strFilename = "";
            this.BillingQueueEstimatedMeterReadings(frmParent, lMeterSourceID, nNumberOfAllowedEstimatesInARow, nMinDaysOfHistory, nPrefDaysOfHistory, nMaxDaysOfHistory, nMaxDaysBetweenBillingDateAndLastReading, strWhere, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename);
        }

        public void BillingQueueEstimatedMeterReadings(Form frmParent, int lMeterSourceID, int nNumberOfAllowedEstimatesInARow, double nMinDaysOfHistory, double nPrefDaysOfHistory, double nMaxDaysOfHistory, int nMaxDaysBetweenBillingDateAndLastReading, string strWhere, CoRPReportDirect.ReportDestination enmDestination)
        {
            string strFilename = "";
            this.BillingQueueEstimatedMeterReadings(frmParent, lMeterSourceID, nNumberOfAllowedEstimatesInARow, nMinDaysOfHistory, nPrefDaysOfHistory, nMaxDaysOfHistory, nMaxDaysBetweenBillingDateAndLastReading, strWhere, enmDestination, ref strFilename);
        }

        /// <summary>
        /// Runs the estimated meter readings report. The estimation limits are passed straight into
        /// the report's parameters, with the day-of-history values as doubles and the remaining
        /// limits as ints.
        /// </summary>
        public void BillingQueueEstimatedMeterReadings(Form frmParent, int lMeterSourceID, int nNumberOfAllowedEstimatesInARow, double nMinDaysOfHistory, double nPrefDaysOfHistory, double nMaxDaysOfHistory, int nMaxDaysBetweenBillingDateAndLastReading, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
        {
            try
            {
                _objReport = new CoRPReportDirect();
                Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);
                _objReport.Init("SCEstimatedMeters", "SCEstimatedMeters");
                if (_objReport.Parameters.Count > 0)
                {
                    _objReport.Parameters.Item("@vs_UserID").Value = DG.Environment.Common.AppUserName;
                    _objReport.Parameters.Item("CompanyName").Value = DG.Environment.Common.CompanyName;
                    _objReport.Parameters.Item("@vi_MeterSourceID").Value = lMeterSourceID;
                    _objReport.Parameters.Item("@vi_NumberOfAllowedEstimatesInARow").Value = nNumberOfAllowedEstimatesInARow;
                    _objReport.Parameters.Item("@vi_MinDaysOfHistory").Value = nMinDaysOfHistory;
                    _objReport.Parameters.Item("@vi_PrefDaysOfHistory").Value = nPrefDaysOfHistory;
                    _objReport.Parameters.Item("@vi_MaxDaysOfHistory").Value = nMaxDaysOfHistory;
                    _objReport.Parameters.Item("@vi_MaxDaysBetweenBillingDateAndLastReading").Value = nMaxDaysBetweenBillingDateAndLastReading;
                	_objReport.Parameters.Item("HideDetails").Value = false;
                    _objReport.Parameters.Item("@vs_QBillingMetersWhere").Value = strWhere;
                }

                // The preview flag is forced on only for this generate call. It is cleared again
                // afterwards and in the finally block, so an exception during generation does not
                // leave the global set.
                CoMain.g_bPreview = true;
                _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "Estimated Meter Readings");
                CoMain.g_bPreview = false;

                return;
            }
            catch (System.Exception ex)
            {
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                CoMain.g_bPreview = false;
                _objReport = null;
            }
        }

        #endregion

        /// <summary>
        /// Reads the PrintDetail flag saved under Service\Service Invoices\ServiceInvoice. When
        /// nothing is stored, the registered default of false is returned.
        /// </summary>
        private bool GetPrintSCInvoiceDetailSetting()
        {
            string strRegLoc;
            AuProperties auProperties = null;

            // get app.ini location
            strRegLoc = "Service\\Service Invoices\\";

            auProperties = new AuProperties();
            auProperties.AddBool("PrintDetail", false);
            MachineSettings.ReadSettings(strRegLoc + "ServiceInvoice", auProperties);
            bool returnValue = auProperties.ValueBool("PrintDetail");
            auProperties = null;

            return returnValue;

        }

        /// <summary>
        /// Prints a service invoice. Unlike the contract methods, a print ID is always consumed.
        /// When a dialog is shown, its first checkbox lets the user change bPrintDetail, and the
        /// final value is saved back to machine settings after printing, so it becomes the default
        /// for the next call.
        /// </summary>
        public void ServiceInvoice(object ofrmParent, int lInvoiceID, string strInvoiceWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bDontResetPrinterSettings, bool bShowPrintDialog, bool bPrintDetail)
        {
            Form frmParent = ofrmParent as Form;
            try
            {
                //Check rights - Should be done on app startup.
                Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);


                AuProperties auProperties = null;
                string strRegLoc = string.Empty;

                // Get Print ID from COMMON.PrintBilling
                int lPrintID = CoUtilities.GetNextPrintID();

                _objReport = new CoRPReportDirect();

                frmPrint ofrmPrint = null;
                // Both operands are bool, so & gives the same result as && here: the dialog
                // appears only for the printer destination with bShowPrintDialog set.
                if (enmDestination == CoRPReportDirect.ReportDestination.RPT_TO_PRINTER& bShowPrintDialog)
                {
                    ofrmPrint = new frmPrint();
                    auProperties = new AuProperties();
                    auProperties.AddString("SC_CCInvoicePrinter", "");
                    auProperties.AddInt("SC_CCInvoiceCopies", 1);
                    MachineSettings.ReadSettings("Printers", auProperties);
                    ofrmPrint.DocumentType = Strings.StringGet(ME_NAME, "ServiceInvoice");
                    ofrmPrint.set_CheckBoxCaption(1, Strings.StringGet(ME_NAME, "ShowDetail"));
                    ofrmPrint.set_CheckBoxValue(1, bPrintDetail);
                    ofrmPrint.cmdPreview.Visible = true;

                    // The device name is read by casting the raw property value rather than
                    // through ValueString.
                    ofrmPrint.DeviceName = (string)auProperties.Property("SC_CCInvoicePrinter").Value;
                    if (CoMain.g_intCopies > 1)
                    {
                        ofrmPrint.Copies = CoMain.g_intCopies;
                    }
                    else
                    {
                        ofrmPrint.Copies = auProperties.ValueInt("SC_CCInvoiceCopies") > 0 ? auProperties.ValueInt("SC_CCInvoiceCopies") : 1;
                    }

                    auProperties = null;


                    // The dialog is shown at the top of every pass. Cancel returns immediately,
                    // skipping the settings write at the end. Preview generates a report using the
                    // current checkbox value and shows the dialog again. Print breaks out to the
                    // final generate.
                    while (true)
                    {
                        ofrmPrint.ShowDialog(frmParent);
                        if (FormManager.FormIsCanceled(ofrmPrint))
                        {
                            _objReport = null;
                            ofrmPrint = null;
                            return;
                        }

                        if (ofrmPrint.Preview)
                        {
                            CoMain.g_bPreview = ofrmPrint.Preview;
                            CoMain.g_strPrinter = ofrmPrint.ctlPrinter.Text;
                            CoMain.g_intCopies = ofrmPrint.Copies;
                            ServiceInvoiceSetParams(lInvoiceID, strInvoiceWhere, ofrmPrint.get_CheckBoxValue(1), lPrintID);
                            _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, string.Empty, bDontResetPrinterSettings);
                        }
                        else
                            break;
                    }

                    CoMain.g_bPreview = false;
                    CoMain.g_intCopies = ofrmPrint.Copies; //For new require
                    CoMain.g_strDriver = ofrmPrint.DriverName;
                    CoMain.g_strPrinter = ofrmPrint.DeviceName;
                    CoMain.g_strPort = ofrmPrint.Port;
                    CoMain.g_intDuplex = ofrmPrint.Duplex;
                    // The checkbox value from the last dialog pass replaces the incoming flag, so
                    // the print and the saved setting both reflect the user's final choice.
                    bPrintDetail = ofrmPrint.get_CheckBoxValue(1);

                    ServiceInvoiceSetParams(lInvoiceID, strInvoiceWhere, bPrintDetail, lPrintID);
                    _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, string.Empty, bDontResetPrinterSettings);

                    FormManager.FormUnload(ofrmPrint);
                    ofrmPrint = null;
                }
                else
                {
                    ServiceInvoiceSetParams(lInvoiceID, strInvoiceWhere, bPrintDetail, lPrintID);
                    _objReport.GenerateReport(frmParent, enmDestination, ref strFilename, string.Empty, bDontResetPrinterSettings, !bShowPrintDialog);
                }

                // get app.ini location
                strRegLoc = "Service\\Service Invoices\\";
                auProperties = new AuProperties();
                auProperties.AddBool("PrintDetail", bPrintDetail);
                MachineSettings.WriteSettings(strRegLoc + "ServiceInvoice", auProperties);
                auProperties = null;

                return;
            }
            catch (System.Exception ex)
            {
                if (frmParent != null)
                {
                    ErrMod.DisplayError(ex);
                }
                else
                {
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            }
            finally
            {
                _objReport = null;
            }
        }

        /// <summary>
        /// Supplies the saved detail setting as bPrintDetail and delegates to the full
        /// ServiceInvoice.
        /// </summary>
        public void ServiceInvoice(object frmParent, int lInvoiceID, string strInvoiceWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bDontResetPrinterSettings, bool bShowPrintDialog)
        {
            this.ServiceInvoice(frmParent, lInvoiceID, strInvoiceWhere, enmDestination, ref strFilename, bDontResetPrinterSettings, bShowPrintDialog, this.GetPrintSCInvoiceDetailSetting());
        }

        /// <summary>
        /// The remaining short overloads fill in a default destination, a local empty file name and
        /// the saved detail setting, then delegate to the longer forms.
        /// </summary>
        public void ServiceInvoice(object frmParent, int lInvoiceID, string strInvoiceWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bDontResetPrinterSettings)
        {
            this.ServiceInvoice(frmParent, lInvoiceID, strInvoiceWhere, enmDestination, ref strFilename, bDontResetPrinterSettings, this.GetPrintSCInvoiceDetailSetting());
        }

        public void ServiceInvoice(object frmParent, int lInvoiceID, string strInvoiceWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
        {
            this.ServiceInvoice(frmParent, lInvoiceID, strInvoiceWhere, enmDestination, ref strFilename, false, this.GetPrintSCInvoiceDetailSetting());
        }

        public void ServiceInvoice(object frmParent, int lInvoiceID, string strInvoiceWhere, CoRPReportDirect.ReportDestination enmDestination)
        {
            string strFilename = "";
            this.ServiceInvoice(frmParent, lInvoiceID, strInvoiceWhere, enmDestination, ref strFilename, false, this.GetPrintSCInvoiceDetailSetting());
        }

        public void ServiceInvoice(object frmParent, int lInvoiceID, string strInvoiceWhere)
        {
            string strFilename = "";
            this.ServiceInvoice(frmParent, lInvoiceID, strInvoiceWhere, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename, false, this.GetPrintSCInvoiceDetailSetting());
        }

        /// <summary>
        /// Builds the service invoice report without generating it. It uses the saved detail flag,
        /// an empty where clause and print ID 0, and returns the configured object for the caller
        /// to run.
        /// </summary>
        public CoRPReportDirect ServiceInvoiceReturnCrystalRpt(int lInvoiceID)
        {
            AuProperties auProperties = new AuProperties();
            string strRegLoc = string.Empty;
            bool bPrintDetail = false;

            //Check rights - Should be done on app startup.
            Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);

            // get app.ini location
            strRegLoc = "Service\\Service Invoices\\";

            auProperties = new AuProperties();
            auProperties.AddBool("PrintDetail", false);
            MachineSettings.ReadSettings(strRegLoc + "ServiceInvoice", auProperties);
            bPrintDetail = auProperties.ValueBool("PrintDetail");
            auProperties = null;

            _objReport = new CoRPReportDirect();
            ServiceInvoiceSetParams(lInvoiceID, "", bPrintDetail, 0);
            return _objReport;
        }

        /// <summary>
        /// A positive id replaces whatever where text was passed. For example, id 120 gives "
        /// InvoiceID = 120", which has no WHERE keyword, unlike the contract clauses. With id 0,
        /// the caller's strInvoiceWhere is used as given.
        /// </summary>
        private void ServiceInvoiceSetParams(int lInvoiceID, string strInvoiceWhere, bool bPrintDetail, int lPrintID)
		{
			if ((lInvoiceID > 0))
			{
				strInvoiceWhere = " InvoiceID = " + lInvoiceID.ToString();
			}

			// Init is called on every invocation, so each preview or print pass in ServiceInvoice
			// starts from a freshly initialized report.
			_objReport.Init("SCServiceInvoiceSummary");
			if ((_objReport.Parameters.Count > 0))
			{
				_objReport.Parameters.Item("ShowTaxDetails").Value = Core.GetRegValue(0, @"Config\S/O", "PrintTax");
				_objReport.Parameters.Item("ShowDetails").Value = bPrintDetail;
				_objReport.Parameters.Item("@vd_FromDate").Value =DG.Utils.Consts.REPORT_MIN_DATE;
				_objReport.Parameters.Item("@vd_ToDate").Value =DG.Utils.Consts.REPORT_MAX_DATE;
				_objReport.Parameters.Item("@vs_Customer_Where").Value = "";
				_objReport.Parameters.Item("@vs_Invoice_Where").Value = strInvoiceWhere;
				_objReport.Parameters.Item("@vi_Excl").Value = 0;
				_objReport.Parameters.Item("@vi_PrintID").Value = lPrintID;
			}
		}

		/// <summary>
		/// Prints a call ticket. For the printer destination, the dialog is always shown. Copies
		/// come only from the saved SC_CallCopies setting with a floor of 1, so any global copy
		/// count is ignored.
		/// </summary>
		public void CallTicket(System.Windows.Forms.Form frmParent, int lCallID, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			try {
				//Check rights - Should be done on app startup.
				Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);
				_objReport = new CoRPReportDirect();

				// Print Local Copies
				if ((enmDestination == CoRPReportDirect.ReportDestination.RPT_TO_PRINTER)) {

					AuProperties auProperties = new AuProperties();
                    frmPrint frmPrint = new frmPrint();
					auProperties.AddString("SC_CallPrinter", "");
					auProperties.AddInt("SC_CallCopies", 1);
					MachineSettings.ReadSettings("Printers", auProperties);
					frmPrint.DocumentType = Strings.StringGet(ME_NAME, "CallTicket");
					frmPrint.DeviceName = auProperties.ValueString("SC_CallPrinter");
					frmPrint.Copies = auProperties.ValueInt("SC_CallCopies") > 0 ? auProperties.ValueInt("SC_CallCopies") : 1;
					frmPrint.cmdPreview.Visible = true;
					frmPrint.ShowDialog(frmParent);

					if (!FormManager.FormIsCanceled(frmPrint)) {
						// Every preview sends a report to enmDestination and then shows the dialog
						// again. The loop ends on cancel or after one non-preview print.
						while (!FormManager.FormIsCanceled(frmPrint)) {
							if (frmPrint.Preview) {
								CoMain.g_bPreview = frmPrint.Preview;
								// Unlike the contract methods, the printer global is taken from
								// DeviceName on both the preview and the print path.
								CoMain.g_strPrinter = frmPrint.DeviceName;
								CoMain.g_intCopies = frmPrint.Copies;
								CallTicketSetParams(lCallID);
								_objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "", false, true);
								frmPrint.ShowDialog(frmParent);
							} else {
								CoMain.g_bPreview = false;
								CoMain.g_intCopies = frmPrint.Copies;
								CoMain.g_strPrinter = frmPrint.DeviceName;
								CallTicketSetParams(lCallID);
								_objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "", false, true);
								FormManager.FormUnload(frmPrint);
								frmPrint = null;
								break;
							}
						}
					} else {
						_objReport = null;
						frmPrint = null;
						auProperties = null;
						return;
					}
					auProperties = null;
				} else {
					// For any other destination, the report is generated directly with the short
					// GenerateReport overload and no dialog.
					CallTicketSetParams(lCallID);
					_objReport.GenerateReport(frmParent, enmDestination, ref strFilename);
				}

				return;
			} catch (System.Exception ex) {
				if (frmParent != null) {
					ErrMod.DisplayError(ex);
				} else {
					throw DG.Exceptions.Utils.ReissuedException(ex);
				}
			} finally {
				_objReport = null;
			}
		}

		/// <summary>
		/// These overloads default the file name and, in the shortest form, the destination to
		/// INVALID_TARGET, which skips the printer dialog branch.
		/// </summary>
		public void CallTicket(System.Windows.Forms.Form frmParent, int lCallID, CoRPReportDirect.ReportDestination enmDestination)
		{
			string strFilename = "";
			this.CallTicket(frmParent, lCallID, enmDestination, ref strFilename);
		}

		public void CallTicket(System.Windows.Forms.Form frmParent, int lCallID)
		{
			string strFilename = "";
			this.CallTicket(frmParent, lCallID, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename);
		}
		private void CallTicketSetParams(int lCallID)
		{
            // The call is filtered only by @v_iCallID. The date range is passed as fixed literal
            // strings and the call where clause is empty.
            _objReport.Init("SCCall");
            if (_objReport.Parameters.Count > 0)
            {
                _objReport.Parameters.Item("CompanyID").Value = DG.Environment.Common.Company;
      	      	_objReport.Parameters.Item("@v_iCallID").Value = lCallID;
                _objReport.Parameters.Item("@vd_DateFrom").Value = "1/1/1951";
                _objReport.Parameters.Item("@vd_DateTo").Value = "12/11/2999";
                _objReport.Parameters.Item("@vs_CallWhere").Value = "";
            }
		}
		/// <summary>
		/// Generates an authorization letter for one work order, with no print dialog, straight to
		/// enmDestination.
		/// </summary>
		public void AuthorizationLetter(System.Windows.Forms.Form frmParent, int lWorkOrderID, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			try {
				//Check rights - Should be done on app startup.
				Core.CheckRights("SCRpts", Core.CO_RIGHTS_ENUM.READ);
				_objReport = new CoRPReportDirect();
				AuthorizationLetterSetParams(lWorkOrderID);
				_objReport.GenerateReport(frmParent, enmDestination, ref strFilename, "Authorization Letter");

				return;
			} catch (System.Exception ex) {
				if (frmParent != null) {
					ErrMod.DisplayError(ex);
				} else {
					throw DG.Exceptions.Utils.ReissuedException(ex);
				}
			} finally {
				_objReport = null;
			}
		}

		public void AuthorizationLetter(System.Windows.Forms.Form frmParent, int lWorkOrderID, CoRPReportDirect.ReportDestination enmDestination)
		{
			string strFilename = "";
			this.AuthorizationLetter(frmParent, lWorkOrderID, enmDestination, ref strFilename);
		}

		public void AuthorizationLetter(System.Windows.Forms.Form frmParent, int lWorkOrderID)
		{
			string strFilename = "";
			this.AuthorizationLetter(frmParent, lWorkOrderID, CoRPReportDirect.ReportDestination.INVALID_TARGET, ref strFilename);
		}
		/// <summary>
		/// The report sets parameters only when it exposes some, so a report with none still
		/// generates with defaults.
		/// </summary>
		private void AuthorizationLetterSetParams(int lWorkOrderID)
		{
            _objReport.Init("", "SCAuthorizationLetter");
            if (_objReport.Parameters.Count > 0)
            {
                _objReport.Parameters.Item("CompanyID").Value = DG.Environment.Common.Company;
      	      	_objReport.Parameters.Item("@vi_WorkOrderID").Value = lWorkOrderID;
            }
		}

        /// <summary>
        /// Extra name/value parameters that ContractInvoiceSetParamsDefinition applies last to
        /// every contract report built by this instance. A name the report lacks is not caught
        /// there and fails the whole report.
        /// </summary>
        public List<clsCoRPExceptionParam> ExParams = new List<clsCoRPExceptionParam>();

        ///<summary>Convert Report DestinationType Id to Extensions
        /// </summary>
        /// <param name="lFormatCode">CollectOp Report Export Format Type
        /// </param>
		public string GetReportExportExtension(DG.Utils.Consts.ReportExportFormatType lFormatCode)
		{

			string strFileCode = string.Empty;

            // HTML 4.0 and 3.2 both map to ".htm". Any format not listed, including all other enum
            // values, throws ApplicationException rather than returning an empty extension.
            switch (lFormatCode)
			{
                case DG.Utils.Consts.ReportExportFormatType.CrystalRTFFormat: //Rich Text Format
					strFileCode = ".rtf";
					break;
                case DG.Utils.Consts.ReportExportFormatType.CrystalXLSFormat: //Excel Format
					strFileCode = ".xls";
					break;
                case DG.Utils.Consts.ReportExportFormatType.CrystalHTML40Format: //HTML 4.0
                case DG.Utils.Consts.ReportExportFormatType.CrystalHTML32Format:
					strFileCode = ".htm";
                    break;
                case DG.Utils.Consts.ReportExportFormatType.CrystalPortableDocFormat:
					strFileCode = ".pdf";
					break;
                case DG.Utils.Consts.ReportExportFormatType.CrystalWordFormat: //Word Format
					strFileCode = ".doc";
					break;
				default:
					throw new ApplicationException("Unsupported File Format, Can't send Mail.");
			}

			return strFileCode;
		}

        ~rptSC()
        {
        }
    }
}
