// Stands in for the PSN plug-in "PSNPOExport" (not in the tree) and the remote PSN vendor service it talks to.
// Instead of asking the service, it reads the documents the vendor would send from a drop folder, named in the
// module's SHExportModules.ConfigString: <VendorID>.asn.csv (ASNNumber,ASNDate,PONumber,ItemNumber,ShippedQuantity)
// and <VendorID>.inv.csv (InvoiceNumber,InvoiceDate,PONumber,ItemNumber,Description,Quantity,Cost,IsFreight,IsMisc),
// dates as yyyy-MM-dd. Lines dated within the range asked for are retrieved; those not yet stored are added to
// SHExportModulePSNASNs / SHExportModulePSNInvoices through the caller's open company connection (DG.DB).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DG.DB;
using DG.Utils.LBI;

namespace PSNPOExport
{
    public class PSNImport : IASNImport, IInvoiceImport
    {
        public bool ImportASNs(string sConnectString, int iExportModuleID, DateTime dFrom, DateTime dTo, int iVendorID, ref int iRecordsRetrieved, ref int iRecordsAdded)
        {
            foreach (string[] f in ReadLines(iExportModuleID, iVendorID, "asn", 5, 1, dFrom, dTo))
            {
                iRecordsRetrieved++;
                SQLString sql = new SQLString("SELECT COUNT(*) FROM SHExportModulePSNASNs WHERE VendorID = [@V] AND ASNNumber = [@N] AND PONumber = [@PO] AND ItemNumber = [@Item]");
                AddKey(sql, iVendorID, f[0], f[2], f[3]);
                if (Convert.ToInt32(Connection.GetSingleDBValue(sql)) > 0) continue;
                sql = new SQLString("INSERT INTO SHExportModulePSNASNs (VendorID, ASNNumber, ASNDate, PONumber, ItemNumber, ShippedQuantity) VALUES ([@V], [@N], [@Date], [@PO], [@Item], [@Qty])");
                AddKey(sql, iVendorID, f[0], f[2], f[3]);
                sql.addDate("Date", Date(f[1]));
                sql.addInt("Qty", int.Parse(f[4], CultureInfo.InvariantCulture));
                Connection.Execute(sql);
                iRecordsAdded++;
            }
            return true;
        }

        public bool ImportInvoices(string sConnectString, int iExportModuleID, DateTime dFrom, DateTime dTo, int iVendorID, ref int iRecordsRetrieved, ref int iRecordsAdded)
        {
            foreach (string[] f in ReadLines(iExportModuleID, iVendorID, "inv", 9, 1, dFrom, dTo))
            {
                iRecordsRetrieved++;
                SQLString sql = new SQLString("SELECT COUNT(*) FROM SHExportModulePSNInvoices WHERE VendorID = [@V] AND InvoiceNumber = [@N] AND PONumber = [@PO] AND ItemNumber = [@Item]");
                AddKey(sql, iVendorID, f[0], f[2], f[3]);
                if (Convert.ToInt32(Connection.GetSingleDBValue(sql)) > 0) continue;
                // The lines of one invoice share its InvoiceID.
                sql = new SQLString("SELECT InvoiceID FROM SHExportModulePSNInvoices WHERE VendorID = [@V] AND InvoiceNumber = [@N]");
                AddKey(sql, iVendorID, f[0], "", "");
                object oID = Connection.GetSingleDBValue(sql);
                int iInvoiceID = oID == null || oID == DBNull.Value
                    ? Convert.ToInt32(Connection.GetSingleDBValue("SELECT COALESCE(MAX(InvoiceID), 0) + 1 FROM SHExportModulePSNInvoices"))
                    : Convert.ToInt32(oID);
                sql = new SQLString("INSERT INTO SHExportModulePSNInvoices (InvoiceID, VendorID, InvoiceNumber, InvoiceDate, PONumber, ItemNumber, Description, Quantity, Cost, IsFreight, IsMisc) " +
                    "VALUES ([@ID], [@V], [@N], [@Date], [@PO], [@Item], [@Desc], [@Qty], [@Cost], [@Freight], [@Misc])");
                AddKey(sql, iVendorID, f[0], f[2], f[3]);
                sql.addInt("ID", iInvoiceID);
                sql.addDate("Date", Date(f[1]));
                sql.addString("Desc", f[4]);
                sql.addInt("Qty", int.Parse(f[5], CultureInfo.InvariantCulture));
                sql.addDouble("Cost", double.Parse(f[6], CultureInfo.InvariantCulture));
                sql.addBool("Freight", f[7] == "1");
                sql.addBool("Misc", f[8] == "1");
                Connection.Execute(sql);
                iRecordsAdded++;
            }
            return true;
        }

        private static void AddKey(SQLString sql, int iVendorID, string sNumber, string sPO, string sItem)
        {
            sql.addInt("V", iVendorID);
            sql.addString("N", sNumber);
            sql.addString("PO", sPO);
            sql.addString("Item", sItem);
        }

        private static DateTime Date(string s) { return DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture); }

        /// <summary>The vendor's lines of one kind dated from dFrom to dTo; a vendor with no file sent nothing.</summary>
        private static IEnumerable<string[]> ReadLines(int iExportModuleID, int iVendorID, string sKind, int iFields, int iDateField, DateTime dFrom, DateTime dTo)
        {
            SQLString sql = new SQLString("SELECT ConfigString FROM SHExportModules WHERE SHExportModuleID = [@ID]");
            sql.addInt("ID", iExportModuleID);
            object oFolder = Connection.GetSingleDBValue(sql);
            if (oFolder == null || oFolder == DBNull.Value || Convert.ToString(oFolder).Trim() == "")
                throw new InvalidOperationException("The PSN module has no document folder set up (SHExportModules.ConfigString).");
            string sFile = Path.Combine(Convert.ToString(oFolder).Trim(), iVendorID + "." + sKind + ".csv");
            if (!File.Exists(sFile)) yield break;
            foreach (string sLine in File.ReadAllLines(sFile))
            {
                if (sLine.Trim() == "") continue;
                string[] f = sLine.Split(',');
                if (f.Length != iFields)
                    throw new FormatException("Bad line in " + sFile + ": " + sLine);
                DateTime d = Date(f[iDateField]);
                if (d.Date < dFrom.Date || d.Date > dTo.Date) continue;
                yield return f;
            }
        }
    }
}
