/*
 * Builds an A/P voucher and writes it in one transaction, on one of two paths. Purchase lines
 * (PODetails) come from receipts or non-stock charges. Save() prices them through PopulateCosts,
 * adds Tax, and charges the vouchered quantity against the receipt lines. Expense lines
 * (APDetails) are written by Save(int), which totals them, checks the period and removes the
 * queued voucher they came from. Save(int) reads neither Tax nor PODetails. Both paths call
 * InsertHeader first, which assigns VoucherID, and both roll back and rethrow on any failure.
 */
using System;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A vendor invoice (APVouchers) with its purchase lines (APVoucherPODetails). Received lines are loaded by receipt; saving
    /// marks what they voucher on the receipt lines (POReceiptDetails.QtyInvoiced). A voucher of expense lines
    /// (APVoucherDetails, e.g. the sales-tax payable of the tax utility) is saved by Save(iQVoucherID).
    /// </summary>
    public class CoAPVoucher : CoDGInvoiceBase
    {
        public int VoucherID = Basic.IDNull;
        public string Module = "";
        public string VoucherNumber = "(Next)";
        public string VoucherType = "I";
        public int VendorID = Basic.IDNull;
        public string VendorNumber = "";
        public string VendorName = "";
        public int ApplyToID = Basic.IDNull;
        public string InvoiceNumber = "";
        public DateTime TransDate = Basic.DateNull;
        public int DatePeriod;
        public int Period;
        public string Description = "";
        public string PONumber = "";
        public int TermID = Basic.IDNull;
        public double TermDiscountRate;
        public DateTime TermDiscountDate = Basic.DateNull;
        public DateTime DueDate = Basic.DateNull;
        public int PurchaserID = Basic.IDNull;
        public string Remarks = "";
        public int GLID = Basic.IDNull;
        public int APBranchID = Basic.IDNull;
        public int JobID = Basic.IDNull;
        public int OnHoldCodeID = Basic.IDNull;
        public int TaxCodeID = Basic.IDNull;
        public int TaxExemptCodeID = Basic.IDNull;
        public bool Taxable;
        public currency Total;
        public string SubType = "";
        /// <summary>Where the voucher comes from (its type, for the tax utility's vouchers).</summary>
        public string Source = "";
        public string Batch = "";
        /// <summary>The voucher's primary note (APVoucherNotes).</summary>
        public int NoteID = Basic.IDNull;
        /// <summary>The dates whose tax a sales-tax payable voucher pays.</summary>
        public DateTime CoverageFromDate = Basic.DateNull;
        public DateTime CoverageToDate = Basic.DateNull;
        public int TaxUtilityTaxConsumptionTypeID = Basic.IDNull;
        /// <summary>The expense lines.</summary>
        public readonly CoCollection<CoAPVoucherDetail> APDetails = new CoCollection<CoAPVoucherDetail>();
        /// <summary>The taxes of the voucher's tax code (CoConnection.Instance.SH.GetTaxDetails), spread over the lines by TaxEngine.CalcTax.</summary>
        public CoShTaxDetails TaxDetails;
        public currency Tax;
        public readonly CoCollection<CoPOVoucherDetail> PODetails = new CoCollection<CoPOVoucherDetail>();

        /// <summary>Adds the receipt's lines still to be vouchered (received less reversed less vouchered), at the receipt cost.</summary>
        public void LoadDetailsByReceiptID(int iReceiptID, string sVoucherType, ref string sMessage)
        {
            // The open quantity is received less reversed less invoiced: 10 received, 2 reversed
            // and 3 invoiced leave 5. Because the filter is "<> 0", lines with a negative open
            // quantity are loaded too.
            SQLString sql = new SQLString("SELECT ReceiptDetailID, ItemID, Quantity - QuantityReversed - QtyInvoiced AS OpenQty, Cost FROM POReceiptDetails " +
                "WHERE ReceiptID = [@ID] AND Quantity - QuantityReversed - QtyInvoiced <> 0 ORDER BY ReceiptDetailID");
            sql.addInt("ID", iReceiptID);
            Results rs = null;
            try
            {
                // When GetResults returns false, no lines are added and a note is appended to
                // sMessage. Since += is used, one message string can collect notes from several
                // receipts.
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                    {
                        // The receipt cost arrives as a double and is rounded to four decimals by
                        // the currency conversion.
                        CoPOVoucherDetail d = new CoPOVoucherDetail { ReceiptID = iReceiptID, ReceiptDetailID = rs.FieldValueInt("ReceiptDetailID"), ItemID = rs.FieldValueInt("ItemID"), OrigQty = rs.FieldValueDouble("OpenQty"), Price = (currency)rs.FieldValueDouble("Cost") };
                        // Quantity starts at the full open quantity and may be lowered before
                        // saving. OrigQty keeps the open amount.
                        d.Quantity = d.OrigQty;
                        PODetails.Add(d);
                    }
                else
                    sMessage += "Receipt " + iReceiptID + " has nothing left to voucher.\n";
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>A line for an item not received (freight, misc charges).</summary>
        public void AddNonStockDetail(int iItemID, string sDescription, int iQuantity, currency cPrice, int iGLID, int iDeptID, int iBranchID, int iTaxFlag)
        {
            // ReceiptID and ReceiptDetailID are not set here. With UpdateVendorCost false, Save()
            // does not change the item's vendor cost for this line.
            CoPOVoucherDetail d = new CoPOVoucherDetail { ItemID = iItemID, Description = sDescription, Price = cPrice, UpdateVendorCost = false };
            d.Quantity = iQuantity;
            d.OrigQty = iQuantity;
            PODetails.Add(d);
        }

        /// <summary>Each line costs quantity times price plus its freight; the voucher totals its lines.</summary>
        public void PopulateCosts()
        {
            // Total is reset so that repeated calls do not add up.
            Total = 0;
            for (int i = 0; i < PODetails.Count; i++)
            {
                CoPOVoucherDetail d = PODetails[i];
                // Computed in double and rounded to two places with Math.Round's default to-even
                // rule. For example, 3 × 1.3333 + 0.50 = 4.4999, which becomes 4.50.
                d.Cost = (currency)Math.Round(d.Quantity * (double)d.Price + (double)d.Freight, 2);
                Total += d.Cost;
            }
        }

        /// <summary>
        /// Adds a tax detail of an expense line: sTable is APVoucherARTaxDetails or APVoucherAPTaxDetails, sTaxDetailColumn
        /// the column of the invoice's or voucher's tax detail it applies.
        /// </summary>
        private void InsertTaxDetail(string sTable, string sTaxDetailColumn, int iVoucherDetailID, int iDistID, currency cApplied,
                                     currency cTaxed, currency cNonTaxed, currency cAmount, int iTaxDetailID)
        {
            // Table and column names are joined into the SQL text. Every value is passed as a
            // parameter. Save(int) passes only two fixed table and column pairs.
            SQLString sql = new SQLString("INSERT INTO " + sTable + " (VoucherID, VoucherDetailID, ApplicationReceivablePayableDistID, DistApplicationAmount, " +
                "DistTaxedAmount, DistNonTaxedAmount, Amount, " + sTaxDetailColumn + ") VALUES ([@ID], [@Detail], [@Dist], [@Applied], [@Taxed], [@NonTaxed], [@Amount], [@TaxDetail])");
            sql.addInt("ID", VoucherID);
            sql.addInt("Detail", iVoucherDetailID);
            sql.addInt("Dist", iDistID);
            sql.addCurrency("Applied", cApplied);
            sql.addCurrency("Taxed", cTaxed);
            sql.addCurrency("NonTaxed", cNonTaxed);
            sql.addCurrency("Amount", cAmount);
            sql.addID("TaxDetail", iTaxDetailID);
            Connection.Execute(sql);
        }

        /// <summary>Adds the header row (APVouchers) under the next VoucherID; "(Next)" takes that ID as its number.</summary>
        private void InsertHeader()
        {
            // The new ID is one more than the highest existing VoucherID, or 1 when the table is
            // empty. It is read inside the caller's transaction, before any detail row that needs
            // it.
            VoucherID = Convert.ToInt32(Connection.GetSingleDBValue("SELECT COALESCE(MAX(VoucherID), 0) + 1 FROM APVouchers"));
            // With ID 1042, the placeholder "(Next)" becomes "1042". Any other voucher number is
            // kept as entered.
            if (VoucherNumber == "(Next)")
                VoucherNumber = VoucherID.ToString();
            SQLString sql = new SQLString("INSERT INTO APVouchers (VoucherID, VendorID, InvoiceNumber, VoucherNumber, `Date`, Total, Period, DatePeriod, Module, VoucherType, " +
                "Description, DueDate, PurchaserID, GLID, APBranchID, JobID, TransactionTypeID, Remarks, ApplyToID, TermID, TermDiscountRate, TermDiscountDate, SubType, Source, Batch, NoteID, " +
                "CoverageFromDate, CoverageToDate, TaxConsumptionTypeID) VALUES ([@ID], [@Vendor], [@Invoice], [@Number], [@Date], [@Total], [@Period], " +
                "[@DatePeriod], [@Module], [@Type], [@Desc], [@Due], [@Purchaser], [@GLID], [@Branch], [@Job], [@TransType], [@Remarks], [@ApplyTo], [@Term], [@DiscRate], [@DiscDate], " +
                "[@SubType], [@Source], [@Batch], [@Note], [@CovFrom], [@CovTo], [@ConsType])");
            sql.addInt("ID", VoucherID);
            sql.addInt("Vendor", VendorID);
            sql.addString("Invoice", InvoiceNumber, 30);
            sql.addString("Number", VoucherNumber, 30);
            sql.addDate("Date", TransDate);
            sql.addCurrency("Total", Total);
            sql.addInt("Period", Period);
            sql.addInt("DatePeriod", DatePeriod);
            sql.addString("Module", Module);
            sql.addString("Type", VoucherType);
            sql.addString("Desc", Description);
            sql.addDate("Due", DueDate);
            sql.addID("Purchaser", PurchaserID);
            sql.addID("GLID", GLID);
            sql.addID("Branch", APBranchID);
            sql.addID("Job", JobID);
            // TransactionTypeID is not declared in this class, so it comes from CoDGInvoiceBase.
            sql.addInt("TransType", TransactionTypeID);
            sql.addString("Remarks", Remarks);
            sql.addID("ApplyTo", ApplyToID);
            sql.addID("Term", TermID);
            sql.addDouble("DiscRate", TermDiscountRate);
            sql.addDate("DiscDate", TermDiscountDate);
            sql.addString("SubType", SubType);
            sql.addString("Source", Source);
            sql.addString("Batch", Batch);
            sql.addID("Note", NoteID);
            sql.addDate("CovFrom", CoverageFromDate);
            sql.addDate("CovTo", CoverageToDate);
            sql.addID("ConsType", TaxUtilityTaxConsumptionTypeID);
            Connection.Execute(sql);
        }

        /// <summary>
        /// Saves a voucher of expense lines (APDetails, with the A/R and A/P tax they pay) made from the queued voucher
        /// iQVoucherID (APQVouchers), which then leaves the queue. The total is the sum of the lines; the voucher
        /// posts into its Period, which must not be closed.
        /// </summary>
        public int Save(int iQVoucherID)
        {
            // Both checks run before the transaction starts, so a rejected voucher writes nothing.
            if (VendorID == Basic.IDNull)
                throw new DG.Exceptions.ValidationFieldValueException("The voucher has no vendor.");
            // A voucher is refused when any GLPeriods row for its Period is marked closed.
            SQLString sql = new SQLString("SELECT COUNT(*) FROM GLPeriods WHERE Period = [@Period] AND Closed = 1");
            sql.addInt("Period", Period);
            if (Connection.GetSingleDBValueInt(sql) > 0)
                throw new DG.Exceptions.ValidationFieldValueException("Voucher " + VoucherNumber + ": period " + Period + " is closed.");
            // Total is rebuilt from the lines and overwrites any earlier value: lines of 100.00
            // and 25.50 give 125.50. Tax is not added on this path.
            Total = 0;
            for (int i = 0; i < APDetails.Count; i++)
                Total += APDetails[i].Amount;
            bool bStarted = false;
            // BeginTrans sets bStarted. The same flag and name are passed back to CommitTrans or
            // RollbackTrans.
            Connection.BeginTrans("APVoucher", ref bStarted);
            try
            {
                // The header must be written first, because every line and tax row below uses the
                // VoucherID it assigns.
                InsertHeader();
                for (int i = 0; i < APDetails.Count; i++)
                {
                    CoAPVoucherDetail d = APDetails[i];
                    SQLStatement stmt = new SQLStatement("APVoucherDetails");
                    stmt.addInt("VoucherID", VoucherID);
                    stmt.addID("GLAccountID", d.GLID);
                    stmt.addCurrency("Amount", d.Amount);
                    stmt.addString("Description", d.Description);
                    stmt.addID("DeptID", d.DeptID);
                    stmt.addID("BranchID", d.BranchID);
                    stmt.addID("DivisionID", d.DivisionID);
                    stmt.addID("BalanceSheetGroupID", d.BalanceSheetGroupID);
                    stmt.addID("AssetID", d.AssetID);
                    stmt.addBool("ExcludeFromTermsDisc", d.ExcludeFromTermsDisc);
                    stmt.addID("TaxAuthorityID", d.TaxUtilityTaxAuthorityID);
                    // The value returned by the insert becomes the line's VoucherDetailID. The tax
                    // rows that follow are keyed to it, so they must be written after the line.
                    d.VoucherDetailID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
                    // A/R tax rows are keyed by InvoiceTaxDetailID, and A/P tax rows by
                    // VoucherTaxDetailID. Each goes to its own table.
                    foreach (CoAPVoucherARTaxDetail t in d.TaxUtilityTaxDetailsAR)
                        InsertTaxDetail("APVoucherARTaxDetails", "InvoiceTaxDetailID", d.VoucherDetailID, t.ApplicationReceivablePayableDistID,
                            t.DistApplicationAmount, t.DistTaxedAmount, t.DistNonTaxedAmount, t.Amount, t.InvoiceTaxDetailID);
                    foreach (CoAPVoucherAPTaxDetail t in d.TaxUtilityTaxDetailsAP)
                        InsertTaxDetail("APVoucherAPTaxDetails", "VoucherTaxDetailID", d.VoucherDetailID, t.ApplicationReceivablePayableDistID,
                            t.DistApplicationAmount, t.DistTaxedAmount, t.DistNonTaxedAmount, t.Amount, t.VoucherTaxDetailID);
                }
                // The existing note row is given the new VoucherID.
                if (NoteID != Basic.IDNull)
                {
                    sql = new SQLString("UPDATE APVoucherNotes SET VoucherID = [@ID] WHERE NoteID = [@Note]");
                    sql.addInt("ID", VoucherID);
                    sql.addInt("Note", NoteID);
                    Connection.Execute(sql);
                }
                // Rows are deleted from the tax-detail tables and the line table before the
                // APQVouchers header row. Because this runs inside the transaction, a failed save
                // leaves the queued voucher in place.
                if (iQVoucherID != Basic.IDNull)
                {
                    foreach (string sTable in new[] { "APQVoucherARTaxDetails", "APQVoucherAPTaxDetails", "APQVoucherDetails", "APQVouchers" })
                    {
                        sql = new SQLString("DELETE FROM " + sTable + " WHERE QVoucherID = [@QID]");
                        sql.addInt("QID", iQVoucherID);
                        Connection.Execute(sql);
                    }
                }
                Connection.CommitTrans("APVoucher", ref bStarted);
            }
            catch
            {
                // Any exception undoes the header, lines, note link and queue deletes, then
                // propagates to the caller.
                Connection.RollbackTrans("APVoucher", ref bStarted);
                throw;
            }
            return VoucherID;
        }

        /// <summary>
        /// Saves a purchase voucher. It needs a vendor and at least one line. The header total is
        /// the line costs plus Tax.
        /// </summary>
        public int Save()
        {
            if (VendorID == Basic.IDNull)
                throw new DG.Exceptions.ValidationFieldValueException("The voucher has no vendor.");
            if (PODetails.Count == 0)
                throw new DG.Exceptions.ValidationFieldValueException("Voucher " + InvoiceNumber + " has no lines.");
            PopulateCosts();
            // PopulateCosts has just reset Total, so Tax is added exactly once. Lines of 4.50 and
            // 10.00 with a Tax of 1.16 give a total of 15.66.
            Total += Tax;
            bool bStarted = false;
            Connection.BeginTrans("APVoucher", ref bStarted);
            try
            {
                InsertHeader();
                SQLString sql;
                for (int i = 0; i < PODetails.Count; i++)
                {
                    CoPOVoucherDetail d = PODetails[i];
                    sql = new SQLString("INSERT INTO APVoucherPODetails (VoucherID, ReceiptID, ReceiptDetailID, ItemID, Description, Quantity, Price, Freight, Cost) " +
                        "VALUES ([@ID], [@Receipt], [@RDetail], [@Item], [@Desc], [@Qty], [@Price], [@Freight], [@Cost])");
                    sql.addInt("ID", VoucherID);
                    sql.addID("Receipt", d.ReceiptID);
                    sql.addID("RDetail", d.ReceiptDetailID);
                    sql.addInt("Item", d.ItemID);
                    sql.addString("Desc", d.Description);
                    sql.addDouble("Qty", d.Quantity);
                    sql.addCurrency("Price", d.Price);
                    sql.addCurrency("Freight", d.Freight);
                    sql.addCurrency("Cost", d.Cost);
                    Connection.Execute(sql);
                    // Only lines from a receipt advance QtyInvoiced. If 5 were open and 3 are
                    // vouchered, QtyInvoiced rises by 3, and a later LoadDetailsByReceiptID finds
                    // 2.
                    if (d.ReceiptDetailID != Basic.IDNull)
                    {
                        sql = new SQLString("UPDATE POReceiptDetails SET QtyInvoiced = QtyInvoiced + [@Qty] WHERE ReceiptDetailID = [@ID]");
                        sql.addDouble("Qty", d.Quantity);
                        sql.addInt("ID", d.ReceiptDetailID);
                        Connection.Execute(sql);
                    }
                    // Sets the item's cost for this vendor to the voucher price, in every
                    // ICItemVendors row matching the item and vendor.
                    if (d.UpdateVendorCost)
                    {
                        sql = new SQLString("UPDATE ICItemVendors SET Cost = [@Price] WHERE ItemID = [@Item] AND VendorID = [@Vendor]");
                        sql.addCurrency("Price", d.Price);
                        sql.addInt("Item", d.ItemID);
                        sql.addInt("Vendor", VendorID);
                        Connection.Execute(sql);
                    }
                }
                Connection.CommitTrans("APVoucher", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("APVoucher", ref bStarted);
                throw;
            }
            return VoucherID;
        }
    }
}
