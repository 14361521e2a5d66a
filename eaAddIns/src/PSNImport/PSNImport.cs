/*
 * Brings shipment notices (ASNs) and invoices into purchasing through a PSN import module. Records
 * are first pulled per vendor into the SHExportModulePSN staging tables. Checked staging rows are
 * then turned into PO receipts or AP vouchers. Both creation paths run the same steps: load the
 * document from its PO or receipts, zero every detail quantity, fill quantities by matching
 * staging lines to details on the vendor's item number, drop serialized lines, save, and only then
 * write back the consumed counts and event notes. Staging-row changes are queued in
 * ASNReceiptUpdates or PSNInvoiceUpdates objects while matching, so nothing is written back when a
 * save throws.
 */
using System;
using System.IO;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;

using DG.Resources;
using DG.Utils.LBI;
using DG.Environment;
using DG.EA.BL;
using DG.EA.UI;
using DG.Utils;
using DG.DB;
using DG.Utils.UI;
using DG.Utils.Conversion;
using DG.DB.Utils;

namespace eaAddIns.PSNImport
{
    /// <summary>
    /// Holds no state apart from the ME_NAME constant; every entry point is static and works only
    /// on its arguments, the dialogs it opens and the database.
    /// </summary>
    static class PSNImport
    {
        #region Private fields

        /// <summary>
        /// Message section passed to Strings.MessageStringGet for every user-facing text built in
        /// this class.
        /// </summary>
        const string ME_NAME = "PSNImport";

        #endregion Private fields

        #region Misc

        /// <summary>
        /// A pending write-back for one SHExportModulePSNASNs row. SetASNQuantites queues it, and
        /// CreateReceipts applies it only after the receipt has saved. A non-empty Message becomes
        /// an event note on that receipt.
        /// </summary>
        private class ASNReceiptUpdates
        {
            public int ASNID;
            /// <summary>
            /// Quantity matched onto receipt lines; it is sent to the database only when positive.
            /// </summary>
            public int Received;
            /// <summary>
            /// Quantity that could not be received, either because no PO line had room or because
            /// the item is serialized; it is sent only when positive.
            /// </summary>
            public int UnReceivable;
            public string Message = "";

            public ASNReceiptUpdates(int iASNID, int iReceived, int iUnReceivable, string sMessage)
            {
                this.ASNID = iASNID;
                this.Received = iReceived;
                this.UnReceivable = iUnReceivable;
                this.Message = sMessage;
            }

            /// <summary>
            /// Updates the desired export records.
            /// </summary>
            public void WriteUpdate()
            {
                // Tracks whether any column was added. When both counts are zero, no UPDATE runs
                // and the entry only carries its message.
                bool m_bUpdateFlag = false;
                SQLStatement m_mySQLStatement = new SQLStatement("SHExportModulePSNASNs");

                // Non-positive counts are left out of the statement. One ASN row can therefore get
                // two entries, one received and one unreceivable, and each sets only its own
                // column.
                if (this.Received > 0)
                {
                    m_mySQLStatement.addInt("Received", this.Received);
                    m_bUpdateFlag = true;
                }

                if (this.UnReceivable > 0)
                {
                    m_mySQLStatement.addInt("UnReceivable", this.UnReceivable);
                    m_bUpdateFlag = true;
                }

                if (m_bUpdateFlag)
                {
                    // The WHERE clause ties the update to this entry's ASNID and is built only
                    // when there is a column to set.
                    m_mySQLStatement.Where.Append("ASNID = [@ASNID]");
                    m_mySQLStatement.Where.addInt("@ASNID", this.ASNID);
                    Connection.ExecuteStatement(m_mySQLStatement, SQLStatement.StatementType.Update, false);
                }
                m_mySQLStatement = null;
            }
        }

        // Used to record changes to PD invoice when creating invoices.
        // Tracks quantities and any warning messages that need to be
        // saved when the invoice is created.
        private class PSNInvoiceUpdates
        {
            /// <summary>
            /// Staging row key; the entries that carry only a message use 0.
            /// </summary>
            public int InvoiceItemID;
            /// <summary>
            /// Quantity put onto voucher lines or added as a freight or misc line; it is written
            /// only when positive.
            /// </summary>
            public int Invoiced;
            /// <summary>
            /// Quantity left unmatched, or rejected because the item is serialized; it is written
            /// only when positive.
            /// </summary>
            public int UnInvoicable;
            public string Message = "";

            public PSNInvoiceUpdates(int iInvoiceItemID, int iInvoiced, int iUnInvoicable, string sMessage)
            {
                this.InvoiceItemID = iInvoiceItemID;
                this.Invoiced = iInvoiced;
                this.UnInvoicable = iUnInvoicable;
                this.Message = sMessage;
            }

            /// <summary>
            /// Updates the desired export records.
            /// </summary>
            public void WriteUpdate()
            {
                // Works like the ASN write-back. Entries built with InvoiceItemID 0 and both
                // counts 0 (missing default freight or misc item) run no UPDATE and exist only for
                // their message.
                bool m_bUpdateFlag = false;
                SQLStatement m_mySQLStatement = new SQLStatement("SHExportModulePSNInvoices");

                if (this.Invoiced > 0)
                {
                    m_mySQLStatement.addInt("Invoiced", this.Invoiced);
                    m_bUpdateFlag = true;
                }

                if (this.UnInvoicable > 0)
                {
                    m_mySQLStatement.addInt("UnInvoicable", this.UnInvoicable);
                    m_bUpdateFlag = true;
                }

                if (m_bUpdateFlag)
                {
                    // Restricts the update to this invoice line.
                    m_mySQLStatement.Where.Append("InvoiceItemID = [@InvoiceItemID]");
                    m_mySQLStatement.Where.addInt("@InvoiceItemID", this.InvoiceItemID);
                    Connection.ExecuteStatement(m_mySQLStatement, SQLStatement.StatementType.Update, false);
                }
                m_mySQLStatement = null;
            }
        }

        #endregion Misc

        #region ASN Section

        /// <summary>
        /// retrieves new ASNs from PSN
        /// </summary>
        /// <param name="frmParent"></param>
        public static void RetrieveNewASNs(DGFormBase frmParent)
        {
            bool m_bAllVendors = true;
            int m_iVendorID = 0;
            string m_sCode = "";
            DateTime m_dFromDate = Basic.DateNull;
            DateTime m_dToDate = Basic.DateNull;
            // The same parameter dialog serves both ASN and invoice retrieval; only the caption
            // set below differs.
            frmPSNASNPullParams frmPSNASNPullParams = new frmPSNASNPullParams();

            frmPSNASNPullParams.Text = Strings.ControlStringGet("frmPSNASNPullParams", "PSNImportASNs", frmPSNASNPullParams, Ops.OP_FORM_BASE);
            frmPSNASNPullParams.ShowDialog(frmParent);
            // Cancelling returns before any module is resolved or any database read happens.
            if (!FormManager.FormIsCanceled(frmPSNASNPullParams))
            {
                m_bAllVendors = frmPSNASNPullParams.chkAllVendors.Checked;
                m_iVendorID = frmPSNASNPullParams.lkupVendors.ID;
                m_sCode = frmPSNASNPullParams.lkupVendors.CodeField;
                m_dFromDate = frmPSNASNPullParams.dtpFromDate.Value;
                m_dToDate = frmPSNASNPullParams.dtpToDate.Value;
            }
            else
            {
                frmPSNASNPullParams = null;
                return;
            }
            frmPSNASNPullParams = null;

            // ID of the PSNPOExport module row, passed unchanged into ImportASNs.
            int m_iModLinkID = Connection.GetSingleDBValueNZInt("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = 'PSNPOExport'");
            // The import module is resolved by name first. If that yields null, it is loaded from
            // PSNPOExport.dll one directory above the running executable.
            IASNImport m_myImportObj = ASNImport.GetASNImportMod("PSNPOExport");
            if (m_myImportObj == null)
            {
                m_myImportObj = ASNImport.GetASNImportMod(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\PSNPOExport.dll");
            }

            // Connection details for the company database are assembled from the current session's
            // SQL settings and handed to the import module.
            string m_sConnectInfo = "user id=" + Common.SqlUserName + ";" + "password=<<" + Common.SqlPassword + ">>;" + "data source=" + Common.SqlServerName + ";" +
                    "persist security info=False;" + "initial catalog=" + Common.CompanyDatabase;

            int m_iRecordsRead = 0;
            int m_iRecordsImported = 0;

            string m_sProcessMessagesAll = "";

            // All vendors: each row of SHExportModulePSNVendors is imported in turn, using the
            // dialog's date range but not its vendor lookup.
            if (m_bAllVendors)
            {
                Results rs = null;
                Connection.ExecuteSQLStringWithRs(new SQLString("SELECT VendorID, VendorName FROM SHExportModulePSNVendors"), out rs);

                while (rs.HasMoreRecords())
                {
                    try
                    {
                        // Counters are reset per vendor, so each summary line reports only that
                        // vendor's read and imported counts.
                        m_iRecordsRead = 0;
                        m_iRecordsImported = 0;
                        Cursor.Current = Cursors.WaitCursor;
                        m_myImportObj.ImportASNs(m_sConnectInfo, m_iModLinkID, m_dFromDate, m_dToDate, rs.FieldValueInt("VendorID"), ref m_iRecordsRead, ref m_iRecordsImported);
                        m_sProcessMessagesAll += Strings.MessageStringGet(ME_NAME, "RetrievedAddedFromPSN", rs.FieldValueString("VendorName"), m_iRecordsRead.ToString(), m_iRecordsImported.ToString()) + "\n";
                    }
                    catch (Exception ex)
                    {
                        // An error for one vendor is shown and the loop continues, so the
                        // remaining vendors are still imported.
                        ErrMod.DisplayError(ex, "Error processing vendor " + rs.FieldValueString("VendorName") + ".  Click OK to continue processing remaining vendors.\n");
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    // MoveNext sits outside the try, so the loop advances after a failed vendor
                    // too.
                    rs.MoveNext();
                }
                Connection.CloseResults(rs);
                rs = null;
            }
            else
            {
                // Single vendor: there is no catch here, so an import error reaches the caller
                // after the finally block restores the cursor.
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    m_myImportObj.ImportASNs(m_sConnectInfo, m_iModLinkID, m_dFromDate, m_dToDate, m_iVendorID, ref m_iRecordsRead, ref m_iRecordsImported);
                    m_sProcessMessagesAll += Strings.MessageStringGet(ME_NAME, "RetrievedAddedFromPSN", m_sCode, m_iRecordsRead.ToString(), m_iRecordsImported.ToString());
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            m_myImportObj = null;

            // The summary is shown even when it is empty, for example when the vendor table has no
            // rows.
            DGMessagebox.Show(m_sProcessMessagesAll, Common.ExecutingAppName,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds one PO receipt per checked row of lst; each row's Name is converted to a POID.
        /// Returns a summary of created receipts plus any error text, and leaves displaying it to
        /// the caller.
        /// </summary>
        public static string CreateReceipts(CustomFilteredList lst)
        {
            string m_sError = "";
            string m_sTemp = "";
            string m_sMsg = "";
            int m_iReceiptsCreated = 0;
            int m_iReceiptsError = 0;
            List<ASNReceiptUpdates> lstASNUpdates = new List<ASNReceiptUpdates>();
            int m_iPOID = Basic.IDNull;
            CoPOReceipt coReceipt = null;

            // Create a receipt for each selected ASN
            for (int i = 0; i < lst.List.Rows.Count; i++)
            {
                if (lst.List.Rows[i].Checked)
                {
                    // The update list is reused per PO and cleared here, so write-backs from the
                    // previous receipt are not applied again.
                    lstASNUpdates.Clear();
                    m_iPOID = DG.Utils.Conversion.General.KeyToID(lst.List.Rows[i].Name);
                    coReceipt = new CoPOReceipt();

                    // Load default receipt info from PO
                    coReceipt.LoadFromPO(m_iPOID, (int)PurchOrderType.Auto, (int)PurchOrderStatus.Open);

                    Results rsASN = null;
                    // Reads the PO header. Its PONumber is the key SetASNQuantites uses to find
                    // the open ASN rows.
                    SQLString m_sqlString = new SQLString("SELECT PONumber, VendorID, JobID, BranchID FROM POOrders p WHERE POID = [@POID]");
                    m_sqlString.addInt("@POID", m_iPOID);

                    Connection.ExecuteSQLStringWithRs(m_sqlString, out rsASN);

                    coReceipt.ReceiptNumber = "(Next)";
                    coReceipt.VendorID = rsASN.FieldValueInt("VendorID");
                    coReceipt.JobID = rsASN.NZFieldValueInt("JobID");
                    // TransDate starts as today without a time. The date and post periods are
                    // derived from it with the IC post period, and SetASNQuantites later replaces
                    // TransDate with the first open ASN's date.
                    coReceipt.TransDate = DateUtils.DateTruncate(DateTime.Now, DateUtils.DatePart.Day);
                    coReceipt.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.IC.GetPostPeriod(), coReceipt.TransDate);
                    coReceipt.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.IC.GetPostPeriod(), coReceipt.DatePeriod);
                    coReceipt.Description = Strings.MessageStringGet(ME_NAME, "ReceivedFromPSN");
                    coReceipt.Remarks = "";
                    coReceipt.POBranchID = rsASN.FieldValueInt("BranchID");

                    // get the PONumber
                    string m_sConverted = rsASN.FieldValueString("PONumber");
                    // The header result set is closed before SetASNQuantites opens its own query.
                    Connection.CloseResults(rsASN);
                    rsASN = null;

                    // Initialize quantities to zero
                    for (int y = 0; y < coReceipt.Details.Count; y++)
                    {
                        ((CoItemDetailBase)coReceipt.Details[y]).Quantity = 0;
                    }

                    // Set the ASN quantities in the detail lines
                    SetASNQuantites(coReceipt, m_sConverted, lstASNUpdates);

                    // Remove all the serialized items from the transaction
                    RemoveSerializedItems(coReceipt);

                    // if the transaction is valid save it, otherwise post
                    // the detail error messages to the log
                    if (coReceipt.Validate(ref m_sError, ref m_sTemp))
                    {
                        // Only receipts that pass Validate reach this block. Validate receives
                        // m_sError by reference, so any text it places there shows up in the
                        // summary.
                        int iReceiptID = Basic.IDNull;
                        try
                        {
                            // Save comes before every write-back, so staging rows are marked only
                            // once the receipt exists. If a write-back throws, the receipt stays
                            // saved and is counted as both created and failed.
                            iReceiptID = coReceipt.Save();
                            m_iReceiptsCreated += 1;
                            // Update the ASN records with quantities received and
                            // note any messages from the processing
                            foreach (ASNReceiptUpdates rec in lstASNUpdates)
                            {
                                rec.WriteUpdate();
                                if (rec.Message.Length > 0)
                                {
                                    // A message becomes an event note on the saved receipt, so the
                                    // user can see what was written off.
                                    CoDBUtilities.CreateEventNote("POReceipt", "ReceiptID", iReceiptID, rec.Message);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Failures are collected and the loop moves on to the next checked PO.
                            m_sError += "\n" + e.Message;
                            m_iReceiptsError += 1;
                        }
                    }
                }
            }
            // post any processing results
            if (m_iReceiptsCreated > 0)
            {
                // Both parts of the summary are optional, so the result is empty when nothing was
                // created and no error text arose.
                m_sMsg = Strings.MessageStringGet(ME_NAME, "POReceiptsSuccessfullyCreated", m_iReceiptsCreated.ToString()) + "\n";
            }
            if (m_sError.Length > 0)
            {
                m_sMsg += Strings.MessageStringGet(ME_NAME, "ReceiptsFailedToBeCreated", m_iReceiptsError.ToString()) + "\n" + m_sError;
            }

            return m_sMsg;
        }

        /// <summary>
        /// Removes all serialized items from the receipt
        /// </summary>
        /// <param name="coReceipt"></param>
        private static void RemoveSerializedItems(CoPOReceipt coReceipt)
        {
            // The loop walks backwards so that removing index i does not shift the lower indices
            // still to be visited.
            for (int i = coReceipt.Details.Count - 1; i >= 0; i--)
            {
                if (coReceipt.Details[i].Serialized)
                {
                    coReceipt.Details.Remove(i);
                }
            }
        }

        /// <summary>
        /// Sets ASN quantites in receipt
        /// </summary>
        /// <param name="coReceipt"></param>
        /// <param name="sPONumber"></param>
        private static void SetASNQuantites(CoPOReceipt coReceipt, string sPONumber, List<ASNReceiptUpdates> lstASNUpdates)
        {
            CoICDetailBin poBin = null;
            CoPOReceiptDetail poReceiptDetail = null;
            Results rsASNDetails = null;

            // Reads only ASN lines with quantity still open (ShippedQuantity above Received plus
            // UnReceivable), so rows that are already fully accounted for are skipped.
            SQLString m_sqlString = new SQLString(@"
SELECT *
FROM SHExportModulePSNASNs asn
WHERE asn.PONumber = [@PONumber] AND ShippedQuantity > (asn.Received + asn.UnReceivable)
");
            m_sqlString.addString("@PONumber", sPONumber);

            // get the open ASN lines for the PO
            if (Connection.ExecuteSQLStringWithRs(m_sqlString, out rsASNDetails))
            {
                // Set receipt date to ship date of first ASN
                coReceipt.TransDate = rsASNDetails.FieldValueDateTime("ASNDate");

                // Each open ASN line is processed independently. Its quantity may be spread across
                // several receipt details.
                while (rsASNDetails.HasMoreRecords())
                {
                    string sVendorItemNumber = rsASNDetails.FieldValueString("ItemNumber");
                    // Open quantity of this ASN line. For example, ShippedQuantity 10 with
                    // Received 4 and UnReceivable 0 gives 6.
                    int iQty = rsASNDetails.FieldValueInt("ShippedQuantity") - rsASNDetails.FieldValueInt("Received") - rsASNDetails.FieldValueInt("UnReceivable");
                    int iReceived = 0;

                    // Every receipt detail is scanned, because one vendor item can appear on
                    // several PO lines. The remaining iQty carries from one matching line to the
                    // next until it is used up.
                    for (int x = 0; x < coReceipt.Details.Count; x++)
                    {
                        string m_sConverted = "";
                        poReceiptDetail = coReceipt.Details[x];

                        // A detail's vendor item number comes from the first vendor record on its
                        // item whose VendorID equals the receipt's vendor.
                        for (int index = 0; index < poReceiptDetail.Item_obj.Vendors.Count; index++)
                        {
                            if (poReceiptDetail.Item_obj.Vendors[index].VendorID == coReceipt.VendorID)
                            {
                                m_sConverted = poReceiptDetail.Item_obj.Vendors[index].VendorItemNumber;
                                break;
                            }
                        }

                        if (sVendorItemNumber == m_sConverted)
                        {
                            // Serialized lines cannot take ASN quantities. The whole
                            // ShippedQuantity is marked UnReceivable with a message, and iQty is
                            // zeroed so no further entries are queued. RemoveSerializedItems later
                            // drops the line.
                            if (poReceiptDetail.Serialized)
                            {
                                lstASNUpdates.Add(new ASNReceiptUpdates(rsASNDetails.FieldValueInt("ASNID"), 0, rsASNDetails.FieldValueInt("ShippedQuantity"),
                                        Strings.MessageStringGet(ME_NAME, "NoReceiptBecauseSerialNumbersNotReceivedFromPSN",
                                        rsASNDetails.FieldValueString("PONumber"), sVendorItemNumber, iQty.ToString())));
                                poReceiptDetail.Quantity = 0;
                                iQty = 0;
                                break;
                            }
                            else
                            {
                                // Room left on the line is Ordered − Canceled − Received − the
                                // quantity already set in this run. Example: Ordered 5, Canceled
                                // 0, Received 2, Quantity 0 and iQty 6 gives 3 added, leaving iQty
                                // 3 for the next matching line.
                                double m_dAdded = Math.Min(poReceiptDetail.Ordered - poReceiptDetail.Canceled - poReceiptDetail.Received - poReceiptDetail.Quantity, (double)iQty);
                                poReceiptDetail.Quantity += m_dAdded;
                                iQty -= (int)m_dAdded;
                                iReceived += (int)m_dAdded;

                                // The bins are refilled from the line's total quantity on every
                                // pass, each taking at most its open quantity, in order. Example:
                                // a line quantity of 3 with bins open for 2 and 5 gives 2 and 1.
                                int m_iTemp = (int)poReceiptDetail.Quantity;
                                for (int index = 0; index < poReceiptDetail.Bins.Count; index++)
                                {
                                    poBin = poReceiptDetail.Bins[index];
                                    poBin.Quantity = Math.Min(poBin.OrigQuantity - poBin.CanceledQty - poBin.ReceivedQty, (double)m_iTemp);
                                    m_iTemp -= (int)poBin.Quantity;
                                }

                                // Stops scanning details once the ASN line is fully placed.
                                if (iQty <= 0)
                                    break;
                            }
                        }
                    }

                    // The received part is queued separately from any leftover. Each entry's
                    // WriteUpdate sets only its own positive column on the same ASNID.
                    if (iReceived > 0)
                    {
                        lstASNUpdates.Add(new ASNReceiptUpdates(rsASNDetails.FieldValueInt("ASNID"), iReceived, 0, ""));
                    }

                    // Leftover quantity that found no open PO room is written off as UnReceivable
                    // and noted on the receipt.
                    if (iQty > 0)
                    {
                        lstASNUpdates.Add(new ASNReceiptUpdates(rsASNDetails.FieldValueInt("ASNID"), 0, iQty, 
                            Strings.MessageStringGet(ME_NAME, "ReceivedAdditionalQtyFromPSN", rsASNDetails.FieldValueString("PONumber"), sVendorItemNumber, iQty.ToString())));
                    }

                    rsASNDetails.MoveNext();
                }
            }
            // Closing happens outside the if, so it also runs when the query reported failure.
            Connection.CloseResults(rsASNDetails);
            rsASNDetails = null;
        }

        #endregion ASN Starts Here

        #region Invoice Section

        /// <summary>
        /// retrieves new invoices from PSN
        /// </summary>
        /// <param name="frmParent"></param>
        public static void RetrieveNewInvoices(DGFormBase frmParent)
        {
            bool m_bAllVendors = true;
            int m_iVendorID = 0;
            string m_sCode = "";
            DateTime m_dFromDate = Basic.DateNull;
            DateTime m_dToDate = Basic.DateNull;
            // Mirrors RetrieveNewASNs step for step, but uses the invoice caption and calls
            // ImportInvoices on an IInvoiceImport module.
            frmPSNASNPullParams frmPSNASNPullParams = new frmPSNASNPullParams();

            frmPSNASNPullParams.Text = Strings.ControlStringGet("frmPSNASNPullParams", "PSNImportInvoices", frmPSNASNPullParams, Ops.OP_FORM_BASE);
            frmPSNASNPullParams.ShowDialog(frmParent);
            if (!FormManager.FormIsCanceled(frmPSNASNPullParams))
            {
                m_bAllVendors = frmPSNASNPullParams.chkAllVendors.Checked;
                m_iVendorID = frmPSNASNPullParams.lkupVendors.ID;
                m_sCode = frmPSNASNPullParams.lkupVendors.CodeField;
                m_dFromDate = frmPSNASNPullParams.dtpFromDate.Value;
                m_dToDate = frmPSNASNPullParams.dtpToDate.Value;
            }
            else
            {
                frmPSNASNPullParams = null;
                return;
            }
            frmPSNASNPullParams = null;

            int m_iModLinkID = Connection.GetSingleDBValueNZInt("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = 'PSNPOExport'");
            // Resolved by name first, then from PSNPOExport.dll beside the executable's parent
            // folder if the lookup returns null.
            IInvoiceImport m_myImportObj = InvoiceImport.GetInvoiceImportMod("PSNPOExport");
            if (m_myImportObj == null)
            {
                m_myImportObj = InvoiceImport.GetInvoiceImportMod(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\PSNPOExport.dll");
            }

            string m_sConnectInfo = "user id=" + Common.SqlUserName + ";" + "password=<<" + Common.SqlPassword + ">>;" + "data source=" + Common.SqlServerName + ";" +
                    "persist security info=False;" + "initial catalog=" + Common.CompanyDatabase;

            int m_iRecordsRead = 0;
            int m_iRecordsImported = 0;

            string m_sProcessMessagesAll = "";

            if (m_bAllVendors)
            {
                Results rs = null;
                Connection.ExecuteSQLStringWithRs(new SQLString("SELECT VendorID, VendorName FROM SHExportModulePSNVendors"), out rs);

                // Per-vendor errors are shown and skipped exactly as in the ASN loop, with
                // counters reset for each vendor.
                while (rs.HasMoreRecords())
                {
                    try
                    {
                        m_iRecordsRead = 0;
                        m_iRecordsImported = 0;
                        Cursor.Current = Cursors.WaitCursor;
                        m_myImportObj.ImportInvoices(m_sConnectInfo, m_iModLinkID, m_dFromDate, m_dToDate, rs.FieldValueInt("VendorID"), ref m_iRecordsRead, ref m_iRecordsImported);
                        m_sProcessMessagesAll += Strings.MessageStringGet(ME_NAME, "RetrievedAddedFromPSN", rs.FieldValueString("VendorName"), m_iRecordsRead.ToString(), m_iRecordsImported.ToString()) + "\n";
                    }
                    catch (Exception ex)
                    {
                        ErrMod.DisplayError(ex, "Error processing vendor " + rs.FieldValueString("VendorName") + ".  Click OK to continue processing remaining vendors.\n");
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    rs.MoveNext();
                }
                Connection.CloseResults(rs);
                rs = null;
            }
            else
            {
                // Without a catch, a single-vendor import error propagates once the cursor is
                // reset.
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    m_myImportObj.ImportInvoices(m_sConnectInfo, m_iModLinkID, m_dFromDate, m_dToDate, m_iVendorID, ref m_iRecordsRead, ref m_iRecordsImported);
                    m_sProcessMessagesAll += Strings.MessageStringGet(ME_NAME, "RetrievedAddedFromPSN", m_sCode, m_iRecordsRead.ToString(), m_iRecordsImported.ToString());
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            m_myImportObj = null;

            // Unlike the ASN path, no box is shown when no summary text was built.
            if (m_sProcessMessagesAll.Length > 0)
            {
                DGMessagebox.Show(m_sProcessMessagesAll, Common.ExecutingAppName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Builds one AP voucher per checked PSN invoice and returns a summary text. bUsePOCost
        /// keeps PO prices instead of invoice costs. The two freight flags, for drop-ship and
        /// warehouse orders, decide whether freight becomes its own line or is spread over the
        /// matched lines.
        /// </summary>
        public static string CreateInvoices(CustomFilteredList lst, bool bUsePOCost, bool bExpenseFreightWH, bool bExpenseFreightDS)
        {
            string m_sError = "";
            string m_sTemp = "";
            string m_sMsg = "";
            int m_iInvoicesCreated = 0;
            int m_iInvoicesRejected = 0;
            List<PSNInvoiceUpdates> lstItemUpdates = new List<PSNInvoiceUpdates>();

            // Create a voucher for each selected invoice
            for (int i = 0; i < lst.List.CheckedRows.Count; i++)
            {
                string m_sOrderIDs = "";
                bool m_bIsDropShip = false;
                // The update list is reused across invoices and cleared here, so only this
                // voucher's write-backs are applied after its save.
                lstItemUpdates.Clear();
                int m_iInvoiceID = DG.Utils.Conversion.General.KeyToID(lst.List.CheckedRows[i].Name);

                CoAPVoucher m_myAPVoucher = null;
                // Returns one row per PO linked to the invoice through PONumber. Header fields
                // come from the first row, and every row contributes its POID.
                SQLString m_sqlInvoices = new SQLString(@"
SELECT DISTINCT v.VendorID, v.VendorNumber, v.VendorName, psn.InvoiceNumber, psn.InvoiceDate, po.PurchaserID, po.BranchID, po.JobID, po.ShipToTypeID, po.POID
FROM POOrders po
INNER JOIN APVendors v ON po.VendorID = v.VendorID
INNER JOIN SHExportModulePSNInvoices psn ON po.PONumber = psn.PONumber
WHERE psn.InvoiceID = " + m_iInvoiceID.ToString());
                Results rsPOInvoices = null;
                // If the query reports failure, m_myAPVoucher stays null and the invoice is
                // skipped with no count and no message.
                if (Connection.ExecuteSQLStringWithRs(m_sqlInvoices, out rsPOInvoices))
                {
                    m_myAPVoucher = new CoAPVoucher();
                    m_myAPVoucher.Module = "P/O";
                    m_myAPVoucher.VoucherNumber = "(Next)";
                    m_myAPVoucher.VoucherType = "I";
                    m_myAPVoucher.VendorID = rsPOInvoices.FieldValueInt("VendorID");
                    m_myAPVoucher.VendorNumber = rsPOInvoices.FieldValueString("VendorNumber");
                    m_myAPVoucher.VendorName = rsPOInvoices.FieldValueString("VendorName");
                    m_myAPVoucher.ApplyToID = Basic.IDNull;
                    m_myAPVoucher.InvoiceNumber = rsPOInvoices.FieldValueString("InvoiceNumber");
                    m_myAPVoucher.TransDate = rsPOInvoices.FieldValueDateTime("InvoiceDate");
                    m_myAPVoucher.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.AP.GetPostPeriod(), m_myAPVoucher.TransDate);
                    // Uses the globally stored open period when there is one, otherwise the AP
                    // post period, to compute the voucher's post period.
                    if (CoMain.g_aPeriods.GetValue((int)GLPeriodType.Open) == null)
                    {
                        m_myAPVoucher.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.AP.GetPostPeriod(), m_myAPVoucher.DatePeriod);
                    }
                    else
                    {
                        m_myAPVoucher.Period = CoConnection.Instance.GL.MakePostPeriod((CoGLPeriod)CoMain.g_aPeriods.GetValue((int)GLPeriodType.Open), m_myAPVoucher.DatePeriod);
                    }

                    m_myAPVoucher.Description = Strings.MessageStringGet(ME_NAME, "ImportedFromPSN");
                    m_myAPVoucher.PONumber = "";
                    m_myAPVoucher.TermID = Basic.IDNull;
                    m_myAPVoucher.TermDiscountRate = 0;
                    m_myAPVoucher.TermDiscountDate = Basic.DateNull;
                    // Terms are cleared and the due date is fixed at 30 days after the invoice
                    // date.
                    m_myAPVoucher.DueDate = m_myAPVoucher.TransDate.AddDays(30);
                    // Ship-to type 2 marks a drop ship order
                    m_bIsDropShip = rsPOInvoices.FieldValueInt("ShipToTypeID") == 2;

                    m_myAPVoucher.PurchaserID = rsPOInvoices.NZFieldValueInt("PurchaserID");
                    m_myAPVoucher.Remarks = "";

                    // The AP liability account comes from the AP registry value APGLID.
                    m_myAPVoucher.GLID = Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.AP, "APGLID");
                    m_myAPVoucher.APBranchID = rsPOInvoices.NZFieldValueInt("BranchID");
                    m_myAPVoucher.JobID = rsPOInvoices.NZFieldValueInt("JobID");
                    m_myAPVoucher.OnHoldCodeID = Basic.IDNull;
                    m_myAPVoucher.TaxCodeID = Basic.IDNull;
                    m_myAPVoucher.TaxExemptCodeID = Basic.IDNull;
                    m_myAPVoucher.Taxable = false;
                    // Purchase Order
                    m_myAPVoucher.TransactionTypeID = 43;
                    // generating the POID list so we can match
                    while (rsPOInvoices.HasMoreRecords())
                    {
                        // Builds ",1,2" for POIDs 1 and 2; the Substring below strips the first
                        // comma, giving "1,2" for the IN list.
                        m_sOrderIDs += "," + rsPOInvoices.FieldValueInt("POID");
                        rsPOInvoices.MoveNext();
                    }
                    m_sOrderIDs = m_sOrderIDs.Substring(1);
                }
                Connection.CloseResults(rsPOInvoices);
                rsPOInvoices = null;

                if (m_myAPVoucher != null)
                {
                    Results rsPOReceiptsInvoice = null;

                    // Selects receipts on these POs whose lines have a non-zero net quantity after
                    // reversals.
                    SQLString m_sqlReceipts = new SQLString(@"
SELECT DISTINCT ReceiptID 
FROM POReceiptDetails rd 
WHERE rd.POID IN (" + m_sOrderIDs + ") AND rd.Quantity - rd.QuantityReversed <> 0");
                    if (Connection.ExecuteSQLStringWithRs(m_sqlReceipts, out rsPOReceiptsInvoice))
                    {
                        string m_sDummy = "";
                        while (rsPOReceiptsInvoice.HasMoreRecords())
                        {
                            // Each receipt's lines are loaded onto the voucher; the text returned
                            // by reference is not used.
                            m_myAPVoucher.LoadDetailsByReceiptID(rsPOReceiptsInvoice.FieldValueInt("ReceiptID"), "I", ref m_sDummy);
                            rsPOReceiptsInvoice.MoveNext();
                        }
                    }
                    Connection.CloseResults(rsPOReceiptsInvoice);
                    rsPOReceiptsInvoice = null;

                    // Initialize quantities to zero
                    for (int i1 = 0; i1 < m_myAPVoucher.PODetails.Count; i1++)
                    {
                        ((CoItemDetailBase)m_myAPVoucher.PODetails[i1]).Quantity = 0;
                    }

                    // Freight settings
                    bool m_bExpenseFreight = m_bIsDropShip ? bExpenseFreightDS : bExpenseFreightWH;
                    // These two values are filled by SetInvoiceQuantites and used by
                    // ApplyCapFreight when freight is not expensed.
                    double m_dFreight = 0;
                    int m_inonserialitemcount = 0;
                    // Set the invoice quantities in the detail lines
                    SetInvoiceQuantites(m_myAPVoucher, m_iInvoiceID, lstItemUpdates, bUsePOCost, m_bExpenseFreight, ref m_dFreight, ref m_inonserialitemcount);

                    // Remove all the serialized items from the transaction
                    RemoveSerializedAndNonInvoicedItems(m_myAPVoucher);

                    // Freight spreading, costing, save and write-back share one try. A freight
                    // error or save failure rejects this invoice, and processing moves on to the
                    // next.
                    try
                    {
                        if (!m_bExpenseFreight)
                        {
                            // Cap freight
                            ApplyCapFreight(m_myAPVoucher, m_dFreight, m_inonserialitemcount);
                        }

                        // Runs once quantities, prices and freight are all set on the lines.
                        m_myAPVoucher.PopulateCosts();

                        int m_iInvoiceidrecord = m_myAPVoucher.Save();
                        m_iInvoicesCreated += 1;
                        // Write-backs run only after a successful Save, and messages become event
                        // notes on the new voucher.
                        foreach (PSNInvoiceUpdates rec in lstItemUpdates)
                        {
                            rec.WriteUpdate();
                            if (rec.Message.Length > 0)
                            {
                                CoDBUtilities.CreateEventNote("APVoucher", "VoucherID", m_iInvoiceidrecord, rec.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_sError = m_sError + "\n" + ex.Message;
                        m_iInvoicesRejected += 1;
                    }
                }
            }
            // Results are posted so the user knows what happened
            if (m_iInvoicesCreated > 0)
            {
                // Combines the created count and the rejection details; either part may be
                // missing.
                m_sMsg = Strings.MessageStringGet(ME_NAME, "POInvoicesSuccessfullyCreated", m_iInvoicesCreated.ToString()) + "\n";
            }
            if (m_sError.Length > 0)
            {
                m_sMsg = m_sMsg + Strings.MessageStringGet(ME_NAME, "InvoicesFailedToBeCreated", m_iInvoicesRejected.ToString()) + "\n" + m_sError;
            }

            return m_sMsg;
        }

        /// <summary>
        /// Removes all serialized and non-invoiced items from the AP voucher
        /// </summary>
        /// <param name="v">The AP voucher to cleanse</param>
        private static void RemoveSerializedAndNonInvoicedItems(CoAPVoucher v)
        {
            // Zero-quantity lines are those no invoice line matched, because CreateInvoices zeroed
            // every quantity first. The backward walk keeps the indices still to be visited
            // stable.
            for (int i = v.PODetails.Count - 1; i >= 0; i--)
            {
                if (v.PODetails[i].Serialized || ((CoItemDetailBase)v.PODetails[i]).Quantity == 0)
                {
                    v.PODetails.Remove(i);
                }
            }
        }

        /// <summary>
        /// Applies a cap on the freight line
        /// </summary>
        /// <param name="v">The AP voucher to apply the logic to</param>
        /// <param name="dFreight">the amount of freight on the record</param>
        /// <param name="iDetailCount">Count of receipt lines that will be applied with the freight</param>
        private static void ApplyCapFreight(CoAPVoucher v, double dFreight, int iDetailCount)
        {
            double m_dPrice = 0;
            int m_iLine = 0;
            // With no matched lines, zero freight is a no-op. Any other amount throws, and
            // CreateInvoices' catch rejects the voucher.
            if (iDetailCount <= 0)
            {
                if (dFreight == 0)
                    return;
                throw new InvalidOperationException("No matched invoice lines are available to carry the freight.");
            }
            // Example: 10.00 over 3 lines gives 3.33 for each line with a ReceiptID. The remaining
            // dFreight of 0.01 is then added to the highest-priced of those lines.
            double m_dSplitFreg = Math.Round(dFreight / iDetailCount, 2);
            for (int i = 0; i < v.PODetails.Count; i++)
            {
                CoPOVoucherDetail oItem = v.PODetails[i];
                if (oItem.ReceiptID > 0)
                {
                    oItem.Freight = (currency)m_dSplitFreg;
                    dFreight -= m_dSplitFreg;
                    // Tracks the highest-priced receipt line to take the rounding remainder. If no
                    // price exceeds 0, index 0 takes it.
                    if ((double)oItem.Price > m_dPrice)
                    {
                        m_dPrice = (double)oItem.Price;
                        m_iLine = i;
                    }
                }
            }
            // Adds the leftover, positive or negative, so the total freight on the lines equals
            // the invoice freight.
            v.PODetails[m_iLine].Freight += (currency)dFreight;
        }

        /// <summary>
        /// Sets invoice quantites in the AP voucher
        /// </summary>
        /// <param name="v">The AP Voucher</param>
        /// <param name="PSNInvoiceID">The Invoice ID from PSN</param>
        /// <param name="lstInvoiceUpdates">List of invoice updates for PD</param>
        /// <param name="bUsePOCost">Indicates that the PO cost is kept
        /// instead of the cost from the invoice line</param>
        /// <param name="bExpenseFreight">Indicates whether freight is 
        /// to be expensed and what item is to be used</param>
        /// <param name="dFreight">Freight cost from the invoice lines</param>
        /// <param name="iPODetailCount">Count of invoice lines</param>
        private static void SetInvoiceQuantites(CoAPVoucher v, int PSNInvoiceID, List<PSNInvoiceUpdates> lstInvoiceUpdates, 
            bool bUsePOCost, bool bExpenseFreight, ref double dFreight, ref int iPODetailCount)
        {
            CoPOVoucherDetail poVchDetail = null;
            Results rsInvoiceDetails = null;

            // Reads only invoice lines with quantity still open (Quantity above Invoiced plus
            // UnInvoicable).
            SQLString m_sqlString = new SQLString(@"
SELECT *
FROM SHExportModulePSNInvoices psn
WHERE psn.InvoiceID = [@InvoiceID] AND Quantity > (psn.Invoiced + psn.UnInvoicable)
");
            m_sqlString.addInt("@InvoiceID", PSNInvoiceID);

            // get the open lines of the invoice
            if (Connection.ExecuteSQLStringWithRs(m_sqlString, out rsInvoiceDetails))
            {

                while (rsInvoiceDetails.HasMoreRecords())
                {
                    string m_sPSNLineVendorItem = rsInvoiceDetails.FieldValueString("ItemNumber");
                    // Open quantity of the line. Freight and misc lines below use the full
                    // Quantity instead.
                    int m_iPSNLineQty = rsInvoiceDetails.FieldValueInt("Quantity") - rsInvoiceDetails.FieldValueInt("Invoiced") - rsInvoiceDetails.FieldValueInt("UnInvoicable");
                    int m_iPODetailInvoiced = 0;
                    if (rsInvoiceDetails.FieldValueBool("IsFreight"))
                    {
                        // freight mapping
                        if (bExpenseFreight)
                        {
                            // The default freight item code is read from the EA_ADDINS registry
                            // value PSNDefaultFreightItem, with quotes doubled for the SQL
                            // literal.
                            int m_ifreightID = Connection.GetSingleDBValueNZInt("ItemID", "ICItems", "Item = '" + Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.EA_ADDINS, "PSNDefaultFreightItem").Replace("'", "''") + "'");

                            if (m_ifreightID != Basic.IDNull)
                            {
                                // Adds the full line Quantity at a unit price of Cost / Quantity
                                // rounded to cents. For example, Cost 25.00 over 3 gives 8.33.
                                v.AddNonStockDetail(m_ifreightID, rsInvoiceDetails.NZFieldValueString("Description"),
                                    rsInvoiceDetails.FieldValueInt("Quantity"),
                                    (currency)Math.Round(rsInvoiceDetails.NZFieldValueDouble("Cost") / rsInvoiceDetails.FieldValueInt("Quantity"), 2),
                                    Basic.IDNull, Basic.IDNull, Basic.IDNull, 0);
                                lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), rsInvoiceDetails.FieldValueInt("Quantity"), 0, ""));
                            }
                            else
                            {
                                // Without a default item, only a message is queued, with
                                // InvoiceItemID 0 and no counts. The staging line therefore stays
                                // open for a later run.
                                lstInvoiceUpdates.Add(new PSNInvoiceUpdates(0, 0, 0,
                                    Strings.MessageStringGet(ME_NAME, "DefaultFreightItemNotSpecifiedInPSN",
                                    rsInvoiceDetails.NZFieldValueString("Description"),
                                    currency.Format((currency)rsInvoiceDetails.NZFieldValueDouble("Cost")))));
                            }
                        }
                        else
                        {
                            // Freight that is not expensed is summed into dFreight for
                            // ApplyCapFreight, and the line is marked fully invoiced.
                            dFreight = dFreight + rsInvoiceDetails.FieldValueDouble("Cost");
                            lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), rsInvoiceDetails.FieldValueInt("Quantity"), 0, ""));
                        }
                    }
                    else if (rsInvoiceDetails.FieldValueBool("IsMisc"))
                    {
                        // Misc lines always become non-stock detail using the PSNDefaultMiscItem
                        // registry setting, whatever the freight flag is.
                        int m_imiscID = Connection.GetSingleDBValueNZInt("ItemID", "ICItems", "Item = '" + Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.EA_ADDINS, "PSNDefaultMiscItem").Replace("'", "''") + "'");
                        if (m_imiscID != Basic.IDNull)
                        {
                            v.AddNonStockDetail(m_imiscID, rsInvoiceDetails.NZFieldValueString("Description"),
                                rsInvoiceDetails.FieldValueInt("Quantity"),
                                (currency)Math.Round(rsInvoiceDetails.NZFieldValueDouble("Cost") / rsInvoiceDetails.FieldValueInt("Quantity"), 2),
                                Basic.IDNull, Basic.IDNull, Basic.IDNull, 0);
                            lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), rsInvoiceDetails.FieldValueInt("Quantity"), 0, ""));
                        }
                        else
                        {
                            lstInvoiceUpdates.Add(new PSNInvoiceUpdates(0, 0, 0,
                                Strings.MessageStringGet(ME_NAME, "DefaultMiscItemNotSpecifiedInPSN",
                                rsInvoiceDetails.NZFieldValueString("Description"),
                                currency.Format((currency)rsInvoiceDetails.NZFieldValueDouble("Cost")))));
                        }
                    }
                    else
                    {
                        // Every voucher PO detail is scanned, so one invoice line can be spread
                        // across several matching lines.
                        for (int i = 0; i < v.PODetails.Count; i++)
                        {
                            poVchDetail = v.PODetails[i];
                            string m_sPODetailVendorItem = "";

                            // Matching uses the first vendor record on the item whose VendorID
                            // equals the voucher's vendor.
                            for (int index = 0; index < poVchDetail.Item_obj.Vendors.Count; index++)
                            {
                                if (poVchDetail.Item_obj.Vendors[index].VendorID == v.VendorID)
                                {
                                    m_sPODetailVendorItem = poVchDetail.Item_obj.Vendors[index].VendorItemNumber;
                                    break;
                                }
                            }

                            if (m_sPSNLineVendorItem == m_sPODetailVendorItem)
                            {
                                // Serialized lines are rejected. The full line Quantity is queued
                                // as UnInvoicable with a message, and the detail stays at zero so
                                // RemoveSerializedAndNonInvoicedItems drops it.
                                if (poVchDetail.Serialized)
                                {
                                    // serialized items can't be matched against an invoice - error and move on
                                    lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), 0,
                                        rsInvoiceDetails.FieldValueInt("Quantity"),
                                        Strings.MessageStringGet(ME_NAME, "NoInvoiceBecauseSerialNumbersNotReceivedFromPSN",
                                            rsInvoiceDetails.FieldValueString("PONumber"), m_sPSNLineVendorItem, m_iPSNLineQty.ToString())));
                                    ((CoItemDetailBase)poVchDetail).Quantity = 0;
                                    m_iPSNLineQty = 0;
                                    break;
                                }
                                else
                                {
                                    // Room on the line is OrigQty minus what this run already put
                                    // there. Example: open 8 against OrigQty 5 and then OrigQty 2
                                    // gives 5 and 2, leaving 1 to be written off.
                                    int m_iTempDeInv = (int)Math.Min(poVchDetail.OrigQty - ((CoItemDetailBase)poVchDetail).Quantity, (double)m_iPSNLineQty);

                                    ((CoItemDetailBase)poVchDetail).Quantity += m_iTempDeInv;
                                    m_iPSNLineQty -= m_iTempDeInv;
                                    m_iPODetailInvoiced += m_iTempDeInv;

                                    // Cost is divided by the line's full Quantity, so it is
                                    // treated as the line total. For example, 80.00 over 8 gives a
                                    // unit price of 10.00, and the vendor cost is not updated from
                                    // it.
                                    if (!bUsePOCost)
                                    {
                                        ((CoItemDetailBase)poVchDetail).Price = (currency)Math.Round(rsInvoiceDetails.NZFieldValueDouble("Cost") / rsInvoiceDetails.NZFieldValueDouble("Quantity"), 2);
                                        poVchDetail.UpdateVendorCost = false;
                                    }

                                    // Counts every matched non-serialized line visit, even one
                                    // that took nothing. ApplyCapFreight divides the freight by
                                    // this count.
                                    iPODetailCount += 1;

                                    if (m_iPSNLineQty <= 0)
                                        break;
                                }
                            }
                        }

                        // The invoiced part is queued separately from any remainder. WriteUpdate
                        // sets only the positive column of each entry.
                        if (m_iPODetailInvoiced > 0)
                        {
                            lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), m_iPODetailInvoiced, 0, ""));
                        }

                        // Quantity with no room left on matching lines is written off as
                        // UnInvoicable and noted on the voucher.
                        if (m_iPSNLineQty > 0)
                        {
                            lstInvoiceUpdates.Add(new PSNInvoiceUpdates(rsInvoiceDetails.FieldValueInt("InvoiceItemID"), 0, m_iPSNLineQty, 
                                Strings.MessageStringGet(ME_NAME, "InvoicedAdditionalQtyFromPSN", rsInvoiceDetails.FieldValueString("PONumber"), m_sPSNLineVendorItem, m_iPSNLineQty.ToString())));
                        }
                    }

                    rsInvoiceDetails.MoveNext();
                }
            }
            // The result set is closed whether or not the query succeeded.
            Connection.CloseResults(rsInvoiceDetails);
        }

        #endregion Invoice Ends Here

    }
}
