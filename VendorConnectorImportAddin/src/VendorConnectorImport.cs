/*
 * Pulls staged shipping receipts and invoices through an external import module, for one vendor or
 * for every vendor tied to that module, and turns the staged records the user checks into PO
 * receipts and AP vouchers. The two Retrieve methods share one flow: look up the export module id,
 * show the parameter dialog, load the import module by name or else from a DLL in the folder above
 * the executable's, then call it per vendor and show one summary. CreateReceipts and
 * CreateInvoices each build a business object from the PO, zero its quantities, and let
 * SetShippingReceiptQuantites or SetInvoiceQuantites spread the staged quantities over matching
 * details. They then drop lines that cannot be used and save. The queued ShippingReceiptUpdates or
 * InvoiceUpdates are written back only after a successful save, raising each staged line's
 * received or invoiced total so the next run sees only what remains. Per-record failures are
 * collected as text and returned, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DG.DB;
using DG.EA.BL;
using DG.Resources;
using DG.Utils.DG;
using DG.Utils.LBI;
using DG.Utils.UI;
using IO = System.IO;
using DB = DG.DB;
using DBUtils = DG.DB.Utils.Basic;
using DGEnvironment = DG.Environment.Common;

namespace VendorConnectorImportAddin {
    /// <summary>
    /// Holds no state of its own; every method works through the shared DB.Connection and
    /// CoConnection.Instance.
    /// </summary>
    static class VendorConnectorImport {
        /// <summary>
        /// Section name passed to Strings.MessageStringGet, so every user message built here is
        /// looked up under this group.
        /// </summary>
        const string ME_NAME = "VendorConnectorImport";

        /// <summary>
        /// Asks the user for a vendor scope and a date range, then has the import module fetch
        /// shipping data into staging for each chosen vendor. Cancelling the dialog returns before
        /// anything is imported. An error for one vendor is shown in its own message box and the
        /// loop goes on to the next vendor. The per-vendor added counts are shown together at the
        /// end.
        /// </summary>
        public static void RetrieveNewShippingReceipts(DGFormBase frmParent) {
            bool bAllVendors = true;
            int VendorID = 0;
            string Vendor = "";
            DateTime DateFrom = DBUtils.DateNull;
            DateTime DateTo = DBUtils.DateNull;
            // The id limits the vendor list in the dialog and the all-vendor query below, and it
            // is passed to every ImportASNs call.
            int exportModuleId = DB.Connection.GetSingleDBValueNZInt("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = 'seller.importexport.ExportMod'");

            // The dialog is given the module id so its vendor lookup can be limited to vendors of
            // that module.
            frmVendorConnectorShippingReceiptPullParams frm = new frmVendorConnectorShippingReceiptPullParams(exportModuleId);                   
            // The caption is a localized string, so this same dialog class can also serve invoices
            // with a different caption in RetrieveNewInvoices.
            frm.Text = Strings.ControlStringGet("frmVendorConnectorShippingReceiptPullParams", "VendorConnectorImportShippingReceipts", frm);
            frm.ShowDialog(frmParent);
            // All dialog values are copied out before the reference is dropped; the locals
            // declared above keep their defaults only on the cancel path, which returns.
            if (!frm.FormIsCanceled()) {
                bAllVendors = frm.chkAllVendors.Checked;
                VendorID = frm.lkupVendors.ID;
                Vendor = frm.lkupVendors.CodeField;
                DateFrom = frm.dtpFromDate.Value;
                DateTo = frm.dtpToDate.Value;
            } else {
                frm = null;
                return;
            }
            frm = null;
            // The module is looked up by name first, and only when that gives null is it loaded
            // from the DLL path in the folder above the executable's folder.
            IASNImport import = ASNImport.GetASNImportMod("seller.importexport.ExportMod");
            if (import == null) {
                import = ASNImport.GetASNImportMod(IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\seller.importexport.ExportMod.dll");
            }
            // The import module gets its own connection string, built from the current
            // environment's server, company database and SQL login, rather than the open
            // DB.Connection.
            string cnnStr = "user id=" + DGEnvironment.SqlUserName + ";password=<<" + DGEnvironment.SqlPassword + ">>;data source=" + DGEnvironment.SqlServerName +
                ";persist security info=False;initial catalog=" + DGEnvironment.CompanyDatabase;
            // imported and added are filled by reference by the module; only added is reported to
            // the user.
            int imported = 0;
            int added = 0;
            string sDoneStr = "";
            // With all vendors checked, the single vendor picked in the lookup is ignored.
            if (bAllVendors) {
                //get all vendors
                Results rsVendors = null;

                // One ImportASNs call is made for each vendor row whose ExportModuleId matches the
                // module.
                DB.Connection.ExecuteSQLStringWithRs(new SQLString("SELECT VendorID, VendorName FROM APVendors WHERE ExportModuleId = " + exportModuleId), out rsVendors);
                while (rsVendors.HasMoreRecords()) {
                    try {
                        // Reset for each vendor so the message reports this vendor's count and not
                        // a running total.
                        imported = 0;
                        added = 0;
                        Cursor.Current = Cursors.WaitCursor;
                        import.ImportASNs(cnnStr, exportModuleId, DateFrom, DateTo, rsVendors.FieldValueInt("VendorID"), ref imported, ref added);
                        // Each vendor's line ends with a newline so the summary lists one vendor
                        // per line.
                        sDoneStr += Strings.MessageStringGet(ME_NAME, "RetrievedAddedFromVendorConnectorReceived", new object[] { rsVendors.FieldValueString("VendorName"), added.ToString() }) + "\n";
                    } catch (Exception x) {
                        // The error box uses the Information icon, and after it the loop still
                        // moves on to the next vendor.
                        DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "ErrorProcessingVendorException", new object[] { rsVendors.FieldValueString("VendorName"), x.Message }), DGEnvironment.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } finally {
                        // The finally resets the cursor whether or not the import threw.
                        Cursor.Current = Cursors.Default;
                    }
                    // MoveNext sits outside the try, so a vendor that failed is still passed over
                    // and the loop cannot repeat it.
                    rsVendors.MoveNext();
                }
                // The result set is closed only after every vendor has been processed.
                DB.Connection.CloseResults(rsVendors);
                rsVendors = null;
            } else {
                // Single-vendor path: it uses the lookup's ID for the import and its code text for
                // the messages.
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    import.ImportASNs(cnnStr, exportModuleId, DateFrom, DateTo, VendorID, ref imported, ref added);
                    // No trailing newline here because only one line can be produced.
                    sDoneStr += Strings.MessageStringGet(ME_NAME,
                        "RetrievedAddedFromVendorConnectorReceived",
                        new object[] { Vendor, added.ToString() });
                } catch (Exception x) {
                    DGMessagebox.Show(
                        Strings.MessageStringGet(ME_NAME,
                            "ErrorProcessingVendorException",
                            new object[] { Vendor, x.Message }),
                        DGEnvironment.ExecutingAppName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                } finally {
                    Cursor.Current = Cursors.Default;
                }
            }
            import = null;
            // The summary appears only when at least one import succeeded; if every vendor failed,
            // the user sees only the error boxes.
            if (sDoneStr.Length > 0) {
                DGMessagebox.Show(sDoneStr, DGEnvironment.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Builds one PO receipt for each checked staged shipping receipt in the list and returns a
        /// summary text: a created count, then a failed count followed by the collected error
        /// lines. Each receipt is loaded from the PO matched to the latest revision of the staged
        /// PO number. All of its quantities are zeroed and then refilled from the staged items.
        /// Returns an empty string when no row is checked, because both counters stay at zero and
        /// sErrorStr stays empty.
        /// </summary>
        public static string CreateReceipts(DG.EA.UI.CustomFilteredList lst) {
            string sErrorStr = "";
            string sSubErrorStr = "";
            string sInfoStr = "";
            int receiptsCreated = 0;
            int receiptsFailed = 0;
            // One list is reused for every row and cleared at the top of each pass, so updates
            // queued for a receipt that failed never carry over to the next one.
            List<ShippingReceiptUpdates> lstShippingReceiptUpdates = new List<ShippingReceiptUpdates>();
            // Only rows the user checked are processed; the row name carries the staged receipt id
            // as a key.
            foreach (DG.Controls.CustomLists.ListRow destRow in lst.List.Rows.Where(x => x.Checked)) {
                lstShippingReceiptUpdates.Clear();
                // Any exception in this block, including the InformationalException thrown by
                // SetShippingReceiptQuantites, marks this receipt failed and moves on to the next
                // row.
                try {
                int iStagedShippingReceiptID = DG.Utils.Conversion.General.KeyToID(destRow.Name);

                Results rs = null;
                // The join runs the staged PO number through GetLatestRevisionPONumber, so a
                // revised PO is received against its current revision.
                SQLString sql = new SQLString(@"
SELECT ssr.Date, o.POID, o.PONumber, o.VendorID, o.JobID, o.BranchID
FROM [vendorexport].[StagedShippingReceipts] ssr
    INNER JOIN [dbo].[POOrders] o ON [vendorexport].[GetLatestRevisionPONumber](ssr.PoNumber) = o.PONumber
WHERE ssr.Id = [@StagedShippingReceiptId]");
                sql.addInt("@StagedShippingReceiptId", iStagedShippingReceiptID);
                // If the query cannot run, this receipt is counted as failed and nothing else is
                // attempted for it.
                if (!DB.Connection.ExecuteSQLStringWithRs(sql, out rs)) {
                    sErrorStr += "\nCould not load staged receipt or order information";
                    receiptsFailed++;
                } else {
                    CoPOReceipt r = new CoPOReceipt();
                    // The receipt lines come from the PO's details, and their quantities are
                    // overwritten below.
                    r.LoadFromPO(rs.FieldValueInt("POID"), 1, 30);
                    r.ReceiptNumber = "(Next)";
                    r.VendorID = rs.FieldValueInt("VendorID");
                    r.JobID = rs.NZFieldValueInt("JobID");
                    // The staged date is truncated to the day, so the time of day is dropped from
                    // the receipt date.
                    r.TransDate = DG.Utils.DateUtils.DateTruncate(rs.FieldValueDateTime("Date"), DG.Utils.DateUtils.DatePart.Day);
                    // DatePeriod must be set before Period, because Period is derived from it
                    // together with the inventory post period.
                    r.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.IC.GetPostPeriod(), r.TransDate);
                    r.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.IC.GetPostPeriod(), r.DatePeriod);
                    r.Description = Strings.MessageStringGet(ME_NAME, "ReceivedFromVendorConnector");
                    r.Remarks = "";
                    r.POBranchID = rs.FieldValueInt("BranchID");

                    string sPONumber = rs.FieldValueString("PONumber");
                    // The header result set is closed before SetShippingReceiptQuantites opens its
                    // own query.
                    DB.Connection.CloseResults(rs);
                    rs = null;

                    //clear the quantities to zero
                    for (int i = 0; i < r.Details.Count; i++) {
                        // Line and bin quantities are both zeroed, so only what the staged items
                        // supply ends up received; a detail with nothing staged for it stays at
                        // zero.
                        r.Details[i].Quantity = 0;
                        for (int j = 0; j < r.Details[i].Bins.Count; j++) {
                            r.Details[i].Bins[j].Quantity = 0;
                        }
                    }

                    // Fills quantities and queues one update per staged line that received
                    // anything; it throws, and so aborts this receipt, on a serialized match or on
                    // quantity left over.
                    SetShippingReceiptQuantites(r, iStagedShippingReceiptID, lstShippingReceiptUpdates);

                    //loop through receipt details and if serialized, remove
                    RemoveSerializedItems(r);

                    // Validate appends its messages to sErrorStr and sSubErrorStr. On false the
                    // receipt is neither saved nor counted in this block.
                    if (r.Validate(ref sErrorStr, ref sSubErrorStr)) {
                        try {
                            // Save returns the new receipt id, which the event notes below are
                            // attached to.
                            int receiptID = r.Save();
                            receiptsCreated++;
                            // The staged lines are written back only after the save succeeds, so a
                            // receipt that failed leaves its staged lines open for a later run.
                            foreach (ShippingReceiptUpdates update in lstShippingReceiptUpdates) {
                                update.WriteUpdate();
                                if (update.Message.Length > 0) {
                                    // Only updates with a non-empty message leave an event note on
                                    // the saved receipt.
                                    CoDBUtilities.CreateEventNote("POReceipt", "ReceiptID", receiptID, update.Message);
                                }
                            }
                        } catch (Exception ex) {
                            // A save error counts this receipt as failed; the other checked rows
                            // are still processed.
                            sErrorStr += "\n" + ex.Message;
                            receiptsFailed++;
                        }
                    }
                }
                } catch (Exception ex) {
                    // Catches everything raised before the save, including the informational
                    // exceptions from quantity matching.
                    sErrorStr += "\n" + ex.Message;
                    receiptsFailed++;
                }
            }
            // The created line comes first, and the failure count with its details follows it.
            if (receiptsCreated > 0) {
                sInfoStr = Strings.MessageStringGet(ME_NAME,
                    "POReceiptsSuccessfullyCreated",
                    new object[] { receiptsCreated.ToString() }) + "\n";
            }
            // The failure section depends on sErrorStr and not on the failed count, so validation
            // messages alone also add it.
            if (sErrorStr.Length > 0) {
                sInfoStr += Strings.MessageStringGet(ME_NAME,
                    "ReceiptsFailedToBeCreated",
                    new object[] { receiptsFailed.ToString() }) + "\n" + sErrorStr;
            }
            return sInfoStr;
        }

        /// <summary>
        /// Walks backwards so that removing a detail does not shift the indexes still to be
        /// visited. A staged item that matches a serialized detail has already thrown, so this
        /// removes only serialized details that no staged item touched.
        /// </summary>
        private static void RemoveSerializedItems(CoPOReceipt r) {
            for (int i = r.Details.Count - 1; i >= 0; i--) {
                if (r.Details[i].Serialized) {
                    r.Details.Remove(i);
                }
            }
        }

        /// <summary>
        /// Spreads each staged item's still-unreceived quantity over the receipt details whose
        /// vendor item number for the receipt's vendor equals the staged item number. It fills each
        /// detail and its bins in order and queues the new received total for each staged line that
        /// got anything. It throws InformationalException when a matching detail is serialized, or
        /// when quantity is left after every matching detail is full, and either one aborts the
        /// whole receipt.
        /// </summary>
        private static void SetShippingReceiptQuantites(CoPOReceipt r, int stagedshippingreceiptid, List<ShippingReceiptUpdates> lstShippingReceiptUpdates) {
            CoICDetailBin bin = null;
            CoPOReceiptDetail d = null;

            Results rsReceiptData = null;
            // Only lines not yet fully received are read; comparing absolute values also covers
            // lines with negative quantities.
            SQLString sql = new SQLString(@"
SELECT Id,
    ItemNumber,
    Quantity,
    QtyReceived
FROM vendorexport.StagedShippingReceiptItems
WHERE ShippingReceiptId = [@StagedShippingReceiptId] AND ABS(Quantity) > ABS(QtyReceived)
");
            sql.addInt("@StagedShippingReceiptId", stagedshippingreceiptid);
            try {
            if (DB.Connection.ExecuteSQLStringWithRs(sql, out rsReceiptData)) {
                while (rsReceiptData.HasMoreRecords()) {
                    string sReceiptItemNumber = rsReceiptData.FieldValueString("ItemNumber");
                    // What is still to be received on this line. Example: Quantity 10 with
                    // QtyReceived 4 gives 6.
                    int receiptQty = rsReceiptData.FieldValueInt("Quantity") - rsReceiptData.FieldValueInt("QtyReceived");
                    // Sums only what this run places, so the queued total is the earlier
                    // QtyReceived plus this amount.
                    int totalQtyReceived = 0;
                    for (int i = 0; i < r.Details.Count; i++) {
                        // m becomes the vendor item number from the first vendor entry of the
                        // detail's item whose VendorID equals the receipt's vendor.
                        string m = "";
                        d = r.Details[i];
                        for (int j = 0; j < d.Item_obj.Vendors.Count; j++) {
                            if (d.Item_obj.Vendors[j].VendorID == r.VendorID) {
                                m = d.Item_obj.Vendors[j].VendorItemNumber;
                                break;
                            }
                        }
                        // Matching is an exact string comparison of vendor item numbers.
                        if (sReceiptItemNumber == m) {
                            if (d.Serialized) {
                                //issue warning that receipt will not be created due to serialized items
                                throw new DG.Exceptions.InformationalException(Strings.MessageStringGet(ME_NAME, "NoReceiptBecauseSerialNumbersNotReceivedFromVendorConnector", new object[] { d.PONumber, sReceiptItemNumber, receiptQty.ToString() }));
                            }

                            // A receipt line takes at most the PO detail's original quantity, less
                            // what earlier staged lines of the same item already put on it. The
                            // remainder moves on to later details that carry the same vendor item
                            // number. Example: 10 staged over OrigQuantity 4 and 8 gives 4 then 6.
                            double addedQty = Math.Min(d.OrigQuantity - d.Quantity, (double)receiptQty);
                            // addedQty is a double: d.Quantity keeps any fraction, while the int
                            // casts below drop it.
                            d.Quantity += addedQty;
                            receiptQty -= (int)addedQty;
                            totalQtyReceived += (int)addedQty;

                            // tmpQty starts from the detail's whole quantity and not just
                            // addedQty, so the bins are refilled from the first bin every time.
                            // Example: a detail quantity of 7 over bins with OrigQuantity 5 and 5
                            // gives 5 and 2.
                            int tmpQty = (int)d.Quantity;
                            for (int k = 0; k < d.Bins.Count; k++) {
                                bin = d.Bins[k];
                                //if we are dealing with a bin, the quantity is going to be different
                                bin.Quantity = Math.Min(bin.OrigQuantity, tmpQty);
                                // Each bin takes the smaller of its original quantity and what is
                                // left, and the rest moves on to the next bin.
                                tmpQty -= (int)bin.Quantity;
                                // Bins past the break keep the quantity they already had.
                                if (tmpQty == 0) {
                                    break;
                                }
                            }

                            // Once the staged line is fully placed, later details are not examined
                            // for it.
                            if (receiptQty == 0) {
                                break;
                            }
                        }
                    }
                    // A staged line that matched nothing queues no update, so its QtyReceived
                    // stays unchanged.
                    if (totalQtyReceived > 0) {
                        //record how much was received
                        lstShippingReceiptUpdates.Add(new ShippingReceiptUpdates(rsReceiptData.FieldValueInt("Id"), rsReceiptData.FieldValueInt("QtyReceived") + totalQtyReceived, ""));
                    }
                    // Quantity left over aborts this receipt through an exception, which CreateReceipts
                    // reports as a failed receipt. It names d.PONumber from the last detail examined
                    // (none when the receipt has no details).
                    if (receiptQty > 0) {
                        throw new DG.Exceptions.InformationalException(Strings.MessageStringGet(ME_NAME, "ReceivedAdditionalQtyFromVendorConnector", new object[] { d == null ? "" : d.PONumber, sReceiptItemNumber, receiptQty.ToString() }));
                    }

                    // Advances only when the line was placed in full, because every other outcome
                    // has already thrown.
                    rsReceiptData.MoveNext();
                }
            }
            } finally {
            // The finally closes the result set even when an exception ends the loop midway.
            DB.Connection.CloseResults(rsReceiptData);
            rsReceiptData = null;
            }
        }

        /// <summary>
        /// Same flow as RetrieveNewShippingReceipts, but it loads the invoice import module and
        /// calls ImportInvoices, with the invoice caption and invoice messages. Cancelling returns
        /// without importing, and a failure for one vendor is shown and passed over.
        /// </summary>
        public static void RetrieveNewInvoices(DGFormBase frmParent) {
            bool bAllVendors = true;
            int VendorID = 0;
            string Vendor = "";
            DateTime DateFrom = DBUtils.DateNull;
            DateTime DateTo = DBUtils.DateNull;
            // The module id limits the dialog's vendors and the all-vendor query, and it is passed
            // to every ImportInvoices call.
            int exportModuleId = DB.Connection.GetSingleDBValueNZInt("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = 'seller.importexport.ExportMod'");

            frmVendorConnectorShippingReceiptPullParams frm = new frmVendorConnectorShippingReceiptPullParams(exportModuleId);
            // Same dialog class as for receipts; only the caption key differs.
            frm.Text = Strings.ControlStringGet("frmVendorConnectorShippingReceiptPullParams", "VendorConnectorImportInvoices", frm);
            frm.ShowDialog(frmParent);
            if (!frm.FormIsCanceled()) {
                bAllVendors = frm.chkAllVendors.Checked;
                VendorID = frm.lkupVendors.ID;
                Vendor = frm.lkupVendors.CodeField;
                DateFrom = frm.dtpFromDate.Value;
                DateTo = frm.dtpToDate.Value;
            } else {
                frm = null;
                return;
            }
            frm = null;
            // Looked up by name first; the DLL in the folder above the executable's is loaded only
            // when that gives null.
            IInvoiceImport import = InvoiceImport.GetInvoiceImportMod("seller.importexport.ExportMod");
            if (import == null) {
                import = InvoiceImport.GetInvoiceImportMod(IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\seller.importexport.ExportMod.dll");
            }
            // Built the same way as for receipts, from the environment's server, company database
            // and SQL login.
            string cnnStr = "user id=" + DGEnvironment.SqlUserName + ";password=<<" + DGEnvironment.SqlPassword + ">>;data source=" + DGEnvironment.SqlServerName +
                ";persist security info=False;initial catalog=" + DGEnvironment.CompanyDatabase;
            int imported = 0;
            int added = 0;
            string sDoneStr = "";
            if (bAllVendors) {
                //get all vendors
                Results rsVendors = null;

                // One ImportInvoices call for each vendor tied to the module.
                DB.Connection.ExecuteSQLStringWithRs(new SQLString("SELECT VendorID, VendorName FROM APVendors WHERE ExportModuleId = " + exportModuleId), out rsVendors);
                while (rsVendors.HasMoreRecords()) {
                    try {
                        // Reset per vendor so each summary line shows that vendor's own added
                        // count.
                        imported = 0;
                        added = 0;
                        Cursor.Current = Cursors.WaitCursor;
                        import.ImportInvoices(cnnStr, exportModuleId, DateFrom, DateTo, rsVendors.FieldValueInt("VendorID"), ref imported, ref added);
                        sDoneStr += Strings.MessageStringGet(ME_NAME,
                            "RetrievedAddedFromVendorConnectorInvoiced",
                            new object[] { rsVendors.FieldValueString("VendorName"), added.ToString() }) + "\n";
                    } catch (Exception x) {
                        // Shown as Information; the loop then continues with the next vendor.
                        DGMessagebox.Show(
                            Strings.MessageStringGet(ME_NAME,
                                "ErrorProcessingVendorException",
                                new object[] { rsVendors.FieldValueString("VendorName"), x.Message }),
                            DGEnvironment.ExecutingAppName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    } finally {
                        Cursor.Current = Cursors.Default;
                    }
                    // Outside the try, so a vendor that failed is still passed over.
                    rsVendors.MoveNext();
                }
                DB.Connection.CloseResults(rsVendors);
                rsVendors = null;
            } else {
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    import.ImportInvoices(cnnStr, exportModuleId, DateFrom, DateTo, VendorID, ref imported, ref added);
                    sDoneStr += Strings.MessageStringGet(ME_NAME,
                        "RetrievedAddedFromVendorConnectorInvoiced",
                        new object[] { Vendor, added.ToString() });
                } catch (Exception x) {
                    DGMessagebox.Show(
                        Strings.MessageStringGet(ME_NAME,
                            "ErrorProcessingVendorException",
                            new object[] { Vendor, x.Message }),
                        DGEnvironment.ExecutingAppName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                } finally {
                    Cursor.Current = Cursors.Default;
                }
            }
            import = null;
            // Shown only when at least one import succeeded.
            if (sDoneStr.Length > 0) {
                DGMessagebox.Show(sDoneStr, DGEnvironment.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Builds one AP voucher for each checked staged invoice and returns the same kind of
        /// summary text as CreateReceipts. The header comes from the first row of a query that
        /// joins the invoice's staged items to their POs at the latest revision. The details are
        /// loaded from every receipt against any revision of those POs, then zeroed and refilled
        /// from the staged items. bUsePOCost keeps the PO prices; otherwise the staged unit costs
        /// replace them. With a vendor tax code, the staged tax amounts are matched to tax flags
        /// and can replace the tax engine's figures.
        /// </summary>
        public static string CreateInvoices(DG.EA.UI.CustomFilteredList lst, bool bUsePOCost) {
            string sErrorStr = "";
            string sSubErrorStr = "";
            string sInfoStr = "";
            int invoicesCreated = 0;
            int invoicesFailed = 0;
            List<InvoiceUpdates> lstInvoiceUpdates = new List<InvoiceUpdates>();
            // Walks the list's CheckedRows by index; the row name carries the staged invoice id as
            // a key.
            for (int iRow = 0; iRow < lst.List.CheckedRows.Count; iRow++) {                
                // sPONumber is built up as a comma-separated list of POIDs for the IN clause of
                // the receipt query.
                string sPONumber = "";
                // Cleared for each invoice, so updates queued for a failed invoice are never
                // written by a later one.
                lstInvoiceUpdates.Clear();
                // Any exception before or around the save counts this invoice as failed, and the
                // loop goes on.
                try {
                int iStagedInvoiceID = DG.Utils.Conversion.General.KeyToID(lst.List.CheckedRows[iRow].Name);

                CoAPVoucher v = null;

                //sql to get the PO selected to their latest revision (so a revised PO is invoiceable)
                SQLString sql = new SQLString(@"
SELECT DISTINCT v.VendorID, v.VendorNumber, v.VendorName, si.Number [InvoiceNumber], si.Date [InvoiceDate], po.PurchaserID, po.BranchID, po.JobID, po.ShipToTypeID, po.POID, v.TaxCodeId, v.TaxExemptCodeId
FROM POOrders po
INNER JOIN APVendors v ON po.VendorID = v.VendorID
INNER JOIN vendorexport.stagedinvoiceitems sii ON po.PONumber = [vendorexport].[GetLatestRevisionPONumber](sii.PoNumber)
INNER JOIN vendorexport.stagedinvoices si ON sii.InvoiceId = si.Id
WHERE si.Id = " + iStagedInvoiceID);
                Results rs = null;
                // DISTINCT can still return several rows when the staged items span several POs;
                // the header fields are read from the first row.
                if (DB.Connection.ExecuteSQLStringWithRs(sql, out rs)) {
                    v = new CoAPVoucher();
                    v.Module = "P/O";
                    v.VoucherNumber = "(Next)";
                    v.VoucherType = "I";
                    v.VendorID = rs.FieldValueInt("VendorID");
                    v.VendorNumber = rs.FieldValueString("VendorNumber");
                    v.VendorName = rs.FieldValueString("VendorName");
                    v.ApplyToID = DBUtils.IDNull;
                    v.InvoiceNumber = rs.FieldValueString("InvoiceNumber");
                    v.TransDate = rs.FieldValueDateTime("InvoiceDate");
                    // The date period is derived from the AP module's post period and the invoice
                    // date.
                    v.DatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.AP.GetPostPeriod(), v.TransDate);
                    // The post period comes from slot 1 of eaAddIns.CoMain.g_aPeriods when that
                    // slot is set, and otherwise from the AP module's post period.
                    if (eaAddIns.CoMain.g_aPeriods.GetValue(1) == null) {
                        v.Period = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.AP.GetPostPeriod(), v.DatePeriod);
                    } else {
                        v.Period = CoConnection.Instance.GL.MakePostPeriod((CoGLPeriod)eaAddIns.CoMain.g_aPeriods.GetValue(1), v.DatePeriod);
                    }
                    v.Description = Strings.MessageStringGet(ME_NAME, "ImportedFromVendorConnector");
                    v.PONumber = "";
                    v.TermID = DBUtils.IDNull;
                    v.TermDiscountRate = 0;
                    v.TermDiscountDate = DBUtils.DateNull;
                    // No terms are applied, so the due date is the invoice date plus 30 days.
                    v.DueDate = v.TransDate.AddDays(30);
                    v.PurchaserID = rs.NZFieldValueInt("PurchaserID");
                    v.Remarks = "";
                    // The AP GL account id is read from the local machine registry value named
                    // APGLID.
                    v.GLID = Convert.ToInt32(DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.LOCAL_MACHINE, "APGLID"));
                    v.APBranchID = rs.NZFieldValueInt("BranchID");
                    v.JobID = rs.NZFieldValueInt("JobID");
                    v.OnHoldCodeID = DBUtils.IDNull;
                    v.TaxCodeID = rs.NZFieldValueInt("TaxCodeId");
                    v.TaxExemptCodeID = rs.NZFieldValueInt("TaxExemptCodeId");
                    // The voucher is taxable only when the vendor has a tax code, and only then
                    // are its tax details loaded.
                    if (v.TaxCodeID == DBUtils.IDNull) {
                        v.Taxable = false;
                    } else {
                        v.Taxable = true;
                        v.TaxDetails = CoConnection.Instance.SH.GetTaxDetails(v.TaxCodeID);
                    }
                    v.TransactionTypeID = 43;
                    int shiptotype = rs.FieldValueInt("ShipToTypeID");
                    // Reading the header did not advance the results, so the first row's POID is
                    // collected too. Example: rows with POID 12 and 15 give ",12,15", trimmed
                    // below to "12,15".
                    while (rs.HasMoreRecords()) {
                        sPONumber += "," + rs.FieldValueInt("POID");
                        rs.MoveNext();
                    }
                    sPONumber = sPONumber.Substring(1);
                }
                // Closed whether or not the query ran.
                DB.Connection.CloseResults(rs);
                rs = null;

                // When the header query could not run, v stays null and this row is passed over
                // without being counted.
                if (v != null) {
                    //find the receipts for these orders
                    sql = new SQLString(
                        "SELECT DISTINCT rd.ReceiptID \n" +
                        "FROM POOrders o\n" +
                        "    INNER JOIN POOrders allrevisions ON o.POMajor = allrevisions.POMajor\n" +
                        "    INNER JOIN POReceiptDetails rd ON allrevisions.POID = rd.POID\n" +
                        "WHERE o.POID IN (" + sPONumber + ") AND rd.Quantity - rd.QuantityReversed <> 0");
                    // The receipts are found through POMajor, so receipts posted against earlier
                    // revisions of these POs are included; only receipt details that are not fully
                    // reversed count.
                    if (DB.Connection.ExecuteSQLStringWithRs(sql, out rs)) {
                        string sMsgStr = "";
                        while (rs.HasMoreRecords()) {
                            // Each receipt's lines are added to v.PODetails, so a PO received in
                            // several receipts gives several details.
                            v.LoadDetailsByReceiptID(rs.FieldValueInt("ReceiptID"), "I", ref sMsgStr);
                            rs.MoveNext();
                        }
                    }
                    DB.Connection.CloseResults(rs);
                    rs = null;

                    //clear the quantities to zero
                    for (int j = 0; j < v.PODetails.Count; j++) {                        
                        // Zeroed so that only quantities supplied by the staged invoice items end
                        // up invoiced.
                        v.PODetails[j].Quantity = 0;
                    }

                    // Counts each detail assignment made inside SetInvoiceQuantites.
                    int iPODetailCount = 0;
                    SetInvoiceQuantites(v, iStagedInvoiceID, lstInvoiceUpdates, bUsePOCost, ref iPODetailCount);
                    
                    //loop through receipt details and if serialized, remove
                    RemoveSerializedAndNonInvoicedItems(v);
                    // Costs are populated after the unused lines are removed, so only the lines
                    // that are invoiced are costed.
                    v.PopulateCosts();
                    
                    if (v.TaxCodeID != DBUtils.IDNull) {
                        // Keyed by staged tax code; each value is the invoice-level amount for
                        // that code.
                        Dictionary<string, currency> taxFlagCodeAmounts = new Dictionary<string, currency>();
                        //loop through items determinig taxable taxflags and amounts
                        for (int i = 0; i < v.PODetails.Count; i++) {
                            // The vendor's exempt code, when set, is copied onto every detail.
                            if (v.TaxExemptCodeID != DBUtils.IDNull) {
                                v.PODetails[i].TaxExemptCodeID = v.TaxExemptCodeID;
                            }
                            if (v.TaxCodeID != DBUtils.IDNull) {
                                // For this detail's item, finds the staged tax row by mapping the
                                // invoice's seller to a vendor and matching the staged item number
                                // against that vendor's MfgNumber.
                                sql = new SQLString(@"
SELECT iv.ItemID, sitd.TaxCode, tf.TaxFlagId, sitd.Amount [TaxAmount]
FROM vendorexport.stagedinvoiceitems sii
    INNER JOIN vendorexport.stagedinvoicetaxdetails sitd on sii.InvoiceId = sitd.InvoiceId AND sii.TaxCode = sitd.TaxCode
    INNER JOIN vendorexport.stagedinvoices si ON sii.InvoiceId = si.Id
    LEFT JOIN vendorexport.mapping_vendorseller mapping_vs ON si.SellerId = mapping_vs.SellerId
    LEFT JOIN ICItemVendors iv ON mapping_vs.VendorID = iv.VendorID AND sii.ItemNumber = iv.MfgNumber
    LEFT JOIN SHTaxFlags tf ON sitd.TaxCode = tf.TaxFlag
WHERE sii.InvoiceID = [@InvoiceID]
    AND iv.ItemID = [@ItemID]
");
                                sql.addInt("@InvoiceID", iStagedInvoiceID);
                                sql.addInt("@ItemID", v.PODetails[i].ItemID);
                                try {
                                    if (DB.Connection.ExecuteSQLStringWithRs(sql, out rs)) {
                                        // Each item must resolve to exactly one staged tax row.
                                        // More than one row is rejected rather than picking one.
                                        // The exception fails this invoice (the catch around the
                                        // invoice counts it) and the batch goes on.
                                        if (rs.RecordCount() > 1) {
                                            throw new ApplicationException("Multiple tax codes for a single item are unsupported");
                                        }
                                        // The values are read from the single row checked above.
                                        string strTaxCode = rs.FieldValueString("TaxCode");
                                        int iTaxFlagID = rs.NZFieldValueInt("TaxFlagId");
                                        currency taxAmount = rs.NZFieldValueCurrency("TaxAmount");
                                        // The LEFT JOINs let a staged row through with no item
                                        // match; that case fails the invoice here.
                                        if (rs.NZFieldValueInt("ItemID") == DBUtils.IDNull) {
                                            throw new ApplicationException("Item " + v.PODetails[i].Item + " cannot be mapped to a vendor item on the imported invoice");
                                        }
                                        // The continue still runs the finally, so the result set
                                        // is closed for untaxed items as well.
                                        if (string.IsNullOrWhiteSpace(strTaxCode)) {
                                            //non taxable
                                            continue;
                                        }
                                        // A staged tax code with no matching tax flag fails the
                                        // invoice here.
                                        if (iTaxFlagID == DBUtils.IDNull) {
                                            throw new ApplicationException("Vendor taxcode " + strTaxCode + " cannot be mapped to an e-automate tax flag");
                                        }
                                        // The staged amount is per invoice and tax code, so every
                                        // item sharing a code carries the same figure; keeping
                                        // only the first one stops it being counted once per item.
                                        if (!taxFlagCodeAmounts.ContainsKey(strTaxCode)) {
                                            taxFlagCodeAmounts.Add(strTaxCode, taxAmount);
                                        }

                                        // Marks the detail taxable under the vendor's tax code and
                                        // the mapped flag, with the flag's bit value taken from
                                        // the client registry cache.
                                        v.PODetails[i].TaxCodeID = v.TaxCodeID;
                                        v.PODetails[i].TaxFlagID = iTaxFlagID;
                                        v.PODetails[i].TaxFlag = CoDBUtilities.ClientRegistry.TaxFlagsCache.GetBitValue(v.PODetails[i].TaxFlagID); ;
                                        v.PODetails[i].Taxable = true;
                                    }
                                } finally {
                                    DB.Connection.CloseResults(rs);
                                    rs = null;
                                }
                            }
                        }

                        if (v.TaxCodeID != DBUtils.IDNull) {
                            //determine the voucher taxable amount from the tax engine
                            v.Tax = TaxEngine.CalcTax(v);
                            if (taxFlagCodeAmounts.Count > 0) {
                                //if there were taxable items but the tax engine's total differs
                                //from the imported tax, go with the tax as imported
                                if ((currency)taxFlagCodeAmounts.Sum(x => (double)x.Value) != v.Tax && v.TaxDetails != null) {
                                    //adjust taxdetail amounts proportionately for voucher totals
                                    CoShTaxDetails taxDetails, stagedTaxDetails;
                                    // The adjustments are made on a copy, and v.TaxDetails is
                                    // replaced only once every row has been rebuilt.
                                    taxDetails = v.TaxDetails;
                                    stagedTaxDetails = v.TaxDetails.CopyOf();
                                    for (int taxDetailRow = 0; taxDetailRow < taxDetails.Count; taxDetailRow++) {
                                        // Each row's SaveMe is carried over to its copy.
                                        stagedTaxDetails[taxDetailRow].SaveMe = taxDetails[taxDetailRow].SaveMe;
                                        for (int taxDetailDistnRow = 0; taxDetailDistnRow < taxDetails[taxDetailRow].Distributions.Count; taxDetailDistnRow++) {
                                            // Each original distribution is duplicated and added
                                            // to the matching row of the copy, where its amount is
                                            // rescaled below.
                                            CoShTaxDetail copiedTaxDetailDistn = taxDetails[taxDetailRow].Distributions[taxDetailDistnRow].CopyOf();
                                            stagedTaxDetails[taxDetailRow].Distributions.Add(copiedTaxDetailDistn);
                                        }
                                    }
                                    //store tax flag codes as small string cannot do dictionary enum key and string value
                                    Dictionary<int, string> taxDetailTaxFlagCodes = new Dictionary<int, string>();
                                    for (int taxDetailRow = 0; taxDetailRow < stagedTaxDetails.Count; taxDetailRow++) {
                                        taxDetailTaxFlagCodes.Add(taxDetailRow, stagedTaxDetails[taxDetailRow].TaxFlagCode);
                                    }

                                    //adjust amounts so they sum up to proper amounts by taxflag, determine the proper taxflag using the distribution with the maximum taxed amount for a taxflag
                                    for (int taxDetailRow = 0; taxDetailRow < taxDetailTaxFlagCodes.Count; taxDetailRow++) {
                                        // INDEX_INVALID marks that no distribution with a taxed
                                        // amount has been seen yet for this row.
                                        int iTaxDetailDistnIndex = DG.Utils.Consts.INDEX_INVALID;
                                        currency maxTaxedAmount = 0, totalDistnAmount = 0;
                                        int j = taxDetailRow;
                                        currency stagedTaxFlagAmount;
                                        // A flag code missing from the staged amounts leaves
                                        // stagedTaxFlagAmount at its default, and the row amount
                                        // below is set to that.
                                        taxFlagCodeAmounts.TryGetValue(taxDetailTaxFlagCodes[taxDetailRow], out stagedTaxFlagAmount);
                                        for (int taxDetailDistnRow = 0; taxDetailDistnRow < stagedTaxDetails[j].Distributions.Count; taxDetailDistnRow++) {
                                            CoShTaxDetail taxDetailDistn = stagedTaxDetails[j].Distributions[taxDetailDistnRow];
                                            // Rescales each distribution by its share of the row's
                                            // taxed amount. Example: a row taxed 300, a
                                            // distribution taxed 100 and a staged amount of 9.00
                                            // give 3.00.
                                            if (taxDetailDistn.Taxed != 0 && stagedTaxDetails[j].Taxed != 0) {
                                                //adjust taxdetail distribution amounts by the proportion of the taxed amount used for purchasing purposes
                                                //only if they aren't purchase exempt
                                                taxDetailDistn.Amount = DG.Utils.Numeric.RoundCurrency((currency)((double)taxDetailDistn.Taxed / (double)stagedTaxDetails[j].Taxed * (double)stagedTaxFlagAmount));
                                                //store the distribution that taxes the most by it's taxed amount
                                                if (Math.Abs((double)taxDetailDistn.Taxed) > (double)maxTaxedAmount) {
                                                    // Keeps the index of the distribution with the
                                                    // largest absolute taxed amount; it takes any
                                                    // rounding residue below.
                                                    iTaxDetailDistnIndex = taxDetailDistnRow;
                                                    maxTaxedAmount = taxDetailDistn.Taxed;
                                                }
                                            }
                                            // The total covers every distribution, the ones not
                                            // rescaled as well, and it is compared with the staged
                                            // amount below.
                                            totalDistnAmount += taxDetailDistn.Amount;
                                            taxDetailDistn = null;
                                        }
                                        //adjust the amounts for rounding purposes
                                        if (totalDistnAmount != stagedTaxFlagAmount && iTaxDetailDistnIndex != DG.Utils.Consts.INDEX_INVALID) {
                                            // Rounding residue goes onto the distribution with the
                                            // largest absolute taxed amount, so the distributions
                                            // sum exactly to the imported amount for this tax
                                            // flag. Example: an imported 10.00 split over taxed 1
                                            // and 2 gives 3.33 and 6.67, and any leftover cent
                                            // lands on the larger one. With no distribution that
                                            // taxed anything, the distributions stay as they are.
                                            stagedTaxDetails[j].Distributions[iTaxDetailDistnIndex].Amount -= (totalDistnAmount - stagedTaxFlagAmount);
                                        }
                                        // The row amount is set to the staged amount regardless of
                                        // how its distributions summed.
                                        stagedTaxDetails[j].Amount = stagedTaxFlagAmount;
                                    }
                                    // The rebuilt copy replaces the voucher's tax details.
                                    v.TaxDetails = stagedTaxDetails;
                                    // The voucher tax becomes the sum of the rebuilt row amounts,
                                    // which replaces the tax engine's figure.
                                    currency totalVouchTaxAmt = 0;
                                    for (int k = 0; k < v.TaxDetails.Count; k++) {
                                        totalVouchTaxAmt += v.TaxDetails[k].Amount;
                                    }
                                    v.Tax = totalVouchTaxAmt;
                                }
                            }
                        }
                    }
                    try {
                        // Save returns the voucher id that the event notes below are attached to.
                        int voucherID = v.Save();
                        invoicesCreated++;
                        // The staged QtyInvoiced values are written only after the save succeeds.
                        foreach (InvoiceUpdates update in lstInvoiceUpdates) {
                            update.WriteUpdate();
                            if (update.Message.Length > 0) {
                                // Only updates with a non-empty message leave an event note on the
                                // voucher.
                                CoDBUtilities.CreateEventNote("APVoucher", "VoucherID", voucherID, update.Message);
                            }
                        }
                    } catch (Exception ex) {
                        // A save error counts this invoice as failed and processing continues.
                        sErrorStr += "\n" + ex.Message;
                        invoicesFailed++;
                    }
                }                
                } catch (Exception ex) {
                    // Catches the tax and mapping exceptions and those from SetInvoiceQuantites.
                    sErrorStr += "\n" + ex.Message;
                    invoicesFailed++;
                }
            }
            if (invoicesCreated > 0) {
                sInfoStr = Strings.MessageStringGet(ME_NAME,
                    "POInvoicesSuccessfullyCreated",
                    new object[] { invoicesCreated.ToString() }) + "\n";
            }
            // The failure section depends on sErrorStr being non-empty, and it gives the failed
            // count and then the collected messages.
            if (sErrorStr.Length > 0) {
                sInfoStr += Strings.MessageStringGet(ME_NAME, 
                    "InvoicesFailedToBeCreated", 
                    new object[] { invoicesFailed.ToString() }) + "\n" + sErrorStr;
            }
            return sInfoStr;
        }

        /// <summary>
        /// Walks backwards so that removal does not shift unvisited indexes. It drops serialized
        /// details and every detail that no staged line gave any quantity, so the voucher holds
        /// only the invoiced lines.
        /// </summary>
        private static void RemoveSerializedAndNonInvoicedItems(CoAPVoucher v) {
            for (int i = v.PODetails.Count - 1; i >= 0; i--) {
                if (v.PODetails[i].Serialized || v.PODetails[i].Quantity == 0) {
                    v.PODetails.Remove(i);
                }
            }
        }

        /// <summary>
        /// Spreads each staged invoice line's still-uninvoiced quantity over the voucher details
        /// whose vendor item number for the voucher's vendor matches, and queues the new invoiced
        /// total for each line that was used. It throws InformationalException on a serialized
        /// match or on quantity left over, which fails the whole invoice. Each detail it touches is
        /// counted in iPODetailCount.
        /// </summary>
        private static void SetInvoiceQuantites(CoAPVoucher v, int invoiceid, List<InvoiceUpdates> lstInvoiceUpdates, bool bUsePOCost, ref int iPODetailCount) {
            CoPOVoucherDetail d = null;
            Results rsInvoiceData = null;            
            // Only lines not yet fully invoiced are read; absolute values cover negative
            // quantities.
            SQLString sql = new SQLString(@"
SELECT sii.Id,
    sii.PoNumber,
    sii.ItemNumber,
    sii.Quantity,
    sii.UnitCost,
    sii.Freight,
    sii.QtyInvoiced
FROM vendorexport.stagedinvoiceitems sii
WHERE sii.InvoiceID = [@InvoiceID] AND ABS(sii.Quantity) > ABS(sii.QtyInvoiced)
");
            sql.addInt("@InvoiceID", invoiceid);
            try {
            if (DB.Connection.ExecuteSQLStringWithRs(sql, out rsInvoiceData)) {
                while (rsInvoiceData.HasMoreRecords()) {
                    string sInvoiceItemNumber = rsInvoiceData.FieldValueString("ItemNumber");
                    // What is still to be invoiced. Example: Quantity 12 with QtyInvoiced 5 gives
                    // 7.
                    int invoiceQty = rsInvoiceData.FieldValueInt("Quantity") - rsInvoiceData.FieldValueInt("QtyInvoiced");
                    int totalQtyInvoiced = 0;
                    for (int i = 0; i < v.PODetails.Count; i++) {
                        d = v.PODetails[i];
                        string tmp = "";
                        // Uses the first vendor entry of the item whose VendorID equals the
                        // voucher's vendor.
                        for (int j = 0; j < d.Item_obj.Vendors.Count; j++) {
                            if (d.Item_obj.Vendors[j].VendorID == v.VendorID) {
                                tmp = d.Item_obj.Vendors[j].VendorItemNumber;
                                break;
                            }
                        }
                        if (sInvoiceItemNumber == tmp) {
                            // The message names the staged line's own PO number and the still-open
                            // quantity.
                            if (d.Serialized) {
                                throw new DG.Exceptions.InformationalException(Strings.MessageStringGet(ME_NAME, "NoInvoiceBecauseSerialNumbersNotReceivedFromVendorConnector", new object[] { rsInvoiceData.FieldValueString("PONumber"), sInvoiceItemNumber, invoiceQty.ToString() }));
                            }

                            // A detail takes at most its original quantity, and the rest spills
                            // onto later details for the same vendor item. Example: invoiceQty 10
                            // over details with OrigQty 6 and 6 gives 6 and 4. Quantity is added
                            // to, and the cap counts what is already on the detail, so two staged
                            // lines fill one detail at most to OrigQty.
                            int iDetailQty = (int)Math.Min(d.OrigQty - d.Quantity, (double)invoiceQty);
                            // Integer steps: the cast before this line drops any fraction of the
                            // remaining capacity.
                            d.Quantity += iDetailQty;
                            invoiceQty -= iDetailQty;
                            totalQtyInvoiced += iDetailQty;

                            // cost on the invoice overrides the cost on the PO
                            if (!bUsePOCost) {
                                // With invoice costs in use, the staged unit cost sets the price
                                // and the vendor cost update is turned off for this detail.
                                d.Price = rsInvoiceData.FieldValueCurrency("UnitCost");
                                d.UpdateVendorCost = false;
                            }
                            // Every detail this staged line touches gets the line's Freight value.
                            d.Freight = rsInvoiceData.FieldValueCurrency("Freight");

                            // Counted once per detail assignment, not once per staged line.
                            iPODetailCount++;

                            // Stops scanning the details once nothing of this line is left.
                            if (invoiceQty <= 0) {
                                break;
                            }
                        }
                    }
                    // A line that matched no detail queues nothing; it then fails the invoice
                    // through the check below.
                    if (totalQtyInvoiced > 0) {
                        //record how much was invoiced
                        lstInvoiceUpdates.Add(new InvoiceUpdates(rsInvoiceData.FieldValueInt("Id"), rsInvoiceData.FieldValueInt("QtyInvoiced") + totalQtyInvoiced, ""));
                    }
                    // Quantity left over means the invoice covers more than the received details
                    // can take. This aborts the invoice through an exception that CreateInvoices
                    // reports as a failed invoice.
                    if (invoiceQty > 0) {
                        throw new DG.Exceptions.InformationalException(Strings.MessageStringGet(ME_NAME, "InvoicedAdditionalQtyFromVendorConnector", new object[] { rsInvoiceData.FieldValueString("PONumber"), sInvoiceItemNumber, invoiceQty.ToString() }));
                    }

                    // Reached only when the line was fully placed.
                    rsInvoiceData.MoveNext();
                }
            }
            } finally {
            // Closes the result set even when an exception ends the loop.
            DB.Connection.CloseResults(rsInvoiceData);
            }
        }

        /// <summary>
        /// Holds one staged shipping receipt item's new total for QtyReceived until CreateReceipts
        /// has saved the receipt, then writes it with WriteUpdate.
        /// </summary>
        private class ShippingReceiptUpdates {
            /// <summary>
            /// Id of the row in vendorexport.stagedshippingreceiptitems that is updated.
            /// </summary>
            public int ShippingReceiptItemId;
            public int Received;
            /// <summary>
            /// Non-empty text becomes an event note on the saved receipt.
            /// </summary>
            public string Message = "";

            public ShippingReceiptUpdates(int shippingReceiptItemId, int iReceived, string sMessage) {
                ShippingReceiptItemId = shippingReceiptItemId;
                Received = iReceived;
                Message = sMessage;
            }

            /// <summary>
            /// Builds an UPDATE of QtyReceived on the single row with this Id; when Received is
            /// zero or less, no statement is run.
            /// </summary>
            public void WriteUpdate() {
                bool bUpdated = false;
                SQLStatement stmnt = new SQLStatement("vendorexport.stagedshippingreceiptitems");
                // Only positive quantities are written. Received is the line's total so far (earlier
                // runs' QtyReceived plus this run's).
                if (Received > 0) {
                    stmnt.addInt("QtyReceived", Received);
                    bUpdated = true;
                }

                if (bUpdated) {
                    // The Where clause limits the update to this one staged item.
                    stmnt.Where.Append("Id = [@ShippingReceiptItemId]");
                    stmnt.Where.addInt("@ShippingReceiptItemId", ShippingReceiptItemId);
                    DB.Connection.ExecuteStatement(stmnt, SQLStatement.StatementType.Update, false);
                }
                stmnt = null;
            }
        }

        /// <summary>
        /// Holds one staged invoice item's new total for QtyInvoiced until CreateInvoices has saved
        /// the voucher, then writes it with WriteUpdate.
        /// </summary>
        private class InvoiceUpdates {
            /// <summary>
            /// Id of the row in vendorexport.stagedinvoiceitems that is updated.
            /// </summary>
            public int InvoiceItemID;
            public int Invoiced;
            /// <summary>
            /// Non-empty text becomes an event note on the saved voucher.
            /// </summary>
            public string Message = "";

            public InvoiceUpdates(int iInvoiceItemID, int iInvoiced, string sMessage) {
                InvoiceItemID = iInvoiceItemID;
                Invoiced = iInvoiced;
                Message = sMessage;
            }

            /// <summary>
            /// Builds an UPDATE of QtyInvoiced on the single row with this Id; nothing is run
            /// unless Invoiced is positive.
            /// </summary>
            public void WriteUpdate() {
                bool bUpdated = false;
                SQLStatement stmnt = new SQLStatement("vendorexport.stagedinvoiceitems");
                if (Invoiced > 0) {
                    // Invoiced is the line's total so far (earlier runs' QtyInvoiced plus this run's).
                    stmnt.addInt("QtyInvoiced", Invoiced);
                    bUpdated = true;
                }
                
                if (bUpdated) {
                    // The Where clause limits the update to this one staged invoice item.
                    stmnt.Where.Append("Id = [@InvoiceItemID]");
                    stmnt.Where.addInt("@InvoiceItemID", InvoiceItemID);
                    DB.Connection.ExecuteStatement(stmnt, SQLStatement.StatementType.Update, false);
                }
                stmnt = null;
            }
        }
    }
}
