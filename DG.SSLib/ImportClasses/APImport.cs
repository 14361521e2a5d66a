/*
 * Turns the AP import sheet into vouchers. The constructor and SetMode declare the Vendor and
 * Account lookups and the required columns for the shared base. ValidateRow fills in the Xerox
 * vendor and refuses bad dates, zero amounts and invoices already entered. ImportRows then writes
 * one voucher per vendor and invoice, each in its own transaction, so a failing voucher leaves the
 * others in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// "AP Import": invoice lines (Vendor, Invoice, Date, Account, Amount, Description). The lines of one vendor's
    /// invoice make one voucher (APVouchers, its lines in APVoucherDetails); an invoice the vendor already has is
    /// refused. In Xerox mode the sheet is "Xerox AP Import" and a line without a vendor is Xerox's (the vendor whose
    /// name begins "Xerox").
    /// </summary>
    public class APImport : SheetImportExportBase
    {
        public const string SHEET_NAME = "AP Import";
        public const string XEROX_SHEET_NAME = "Xerox AP Import";

        private bool _bXeroxMode;

        public APImport() : base(SHEET_NAME)
        {
            SetMode(false);
        }

        public void Import(bool bXeroxMode)
        {
            // The mode must be set before Import so that the sheet name, required columns and
            // Vendor lookup match the sheet being read.
            SetMode(bXeroxMode);
            Import();
        }

        private void SetMode(bool bXeroxMode)
        {
            _bXeroxMode = bXeroxMode;
            SheetName = bXeroxMode ? XEROX_SHEET_NAME : SHEET_NAME;
            // Lookups and Required are emptied first, so calling SetMode again rebuilds them
            // rather than adding a second copy of each.
            Lookups.Clear();
            Required.Clear();
            Required.Add("Invoice");
            Required.Add("Date");
            AddLookup("Vendor", "VendorID", "APVendors", "VendorNumber", !bXeroxMode);
            AddLookup("Account", "GLAccountID", "GLAccounts", "Account");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // A row with no resolved VendorID gets the lowest VendorID whose name begins with
            // "Xerox". A result of 0 means there is no such vendor.
            if (!row.Fields.ContainsKey("VendorID"))
            {
                int iXerox = Connection.GetSingleDBValueInt("SELECT MIN(VendorID) FROM APVendors WHERE VendorName LIKE 'Xerox%'");
                if (iXerox == 0) return "There is no Xerox vendor.";
                row.Fields["VendorID"] = iXerox;
            }
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            // NaN or zero is refused, but negative amounts pass, so credit lines are allowed.
            if (double.IsNaN(row.Number("Amount")) || row.Number("Amount") == 0) return "Amount must be an amount.";
            SQLString sql = new SQLString("SELECT COUNT(*) FROM APVouchers WHERE VendorID = [@Vendor] AND InvoiceNumber = [@Inv]");
            sql.addInt("Vendor", (int)row.Fields["VendorID"]);
            sql.addString("Inv", row.Text("Invoice"));
            if (Connection.GetSingleDBValueInt(sql) > 0) return "Invoice " + row.Text("Invoice") + " of this vendor is already entered.";
            return null;
        }

        protected override void ImportRows(List<SheetRow> lstRows)
        {
            // Lines are grouped by vendor and by the upper-cased invoice text, so "inv-7" and
            // "INV-7" of one vendor make one voucher. The first line supplies the invoice text and
            // the date.
            foreach (var grp in lstRows.GroupBy(r => new { Vendor = (int)r.Fields["VendorID"], Invoice = r.Text("Invoice").ToUpperInvariant() }))
            {
                SheetRow first = grp.First();
                try
                {
                    Connection.BeginTrans("APImport");
                    // The new VoucherID is one above the highest so far (1 for an empty table),
                    // and the voucher number is that same value as text.
                    int iVoucherID = Connection.GetSingleDBValueInt("SELECT COALESCE(MAX(VoucherID), 0) + 1 FROM APVouchers");
                    SQLString sql = new SQLString("INSERT INTO APVouchers (VoucherID, VendorID, InvoiceNumber, VoucherNumber, [Date], Total) VALUES ([@ID], [@Vendor], [@Inv], [@No], [@Date], [@Total])");
                    sql.addInt("ID", iVoucherID);
                    sql.addInt("Vendor", grp.Key.Vendor);
                    sql.addString("Inv", first.Text("Invoice"));
                    sql.addString("No", iVoucherID.ToString());
                    sql.addDate("Date", first.Date("Date").Value);
                    // The header total is the sum of the group's amounts, so lines of 40 and 60
                    // give 100.
                    sql.addCurrency("Total", grp.Sum(r => (decimal)r.Number("Amount")));
                    Connection.ExecuteSQLString(sql);
                    foreach (SheetRow r in grp)
                    {
                        sql = new SQLString("INSERT INTO APVoucherDetails (VoucherID, GLAccountID, Amount, Description) VALUES ([@ID], [@Acct], [@Amt], [@Desc])");
                        sql.addInt("ID", iVoucherID);
                        sql.addInt("Acct", (int)r.Fields["GLAccountID"]);
                        sql.addCurrency("Amt", (decimal)r.Number("Amount"));
                        sql.addString("Desc", r.Text("Description"));
                        Connection.ExecuteSQLString(sql);
                    }
                    Connection.CommitTrans("APImport");
                }
                catch (Exception ex)
                {
                    // The whole voucher is undone, and every line of the group carries the error
                    // message.
                    Connection.RollbackTrans("APImport");
                    foreach (SheetRow r in grp) r.Error = ex.Message;
                }
            }
        }
    }
}
