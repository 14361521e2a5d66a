/*
 * Builds, stores and refreshes a thirteen-week cash forecast on an Excel sheet, with the sheet's
 * name as the key into CashOpModels. Create records the model and its Monday start date. Update
 * and Save first check through Existing that the model is there. Write is the one path that lays
 * out the sheet: it recomputes the AR and AP rows from the database and takes the user's lines as
 * given. Save stores only the user's lines. UserLines tells the user's lines apart from Write's
 * rows by the three fixed labels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;
using DG.SSLib.Excel;

namespace DG.SSLib
{
    /// <summary>
    /// The cash operating model: a thirteen-week cash forecast kept on the sheet named after the model. Row 1 holds
    /// "Line" and the weeks (each from its Monday); then the collections the customers owe (ARInvoices.Due by due date)
    /// and the vouchers still to pay (APVouchers less their checks, by date), both from the database; then the
    /// user's own lines; last the net cash of each week. Anything older than the first week falls into it. Save keeps
    /// the model (CashOpModels) with the user's lines (CashOpModelLines); Update refreshes the database rows and the net.
    /// </summary>
    public class CashOpModel
    {
        public static readonly CashOpModel Model = new CashOpModel();

        /// <summary>
        /// Every row is an array of WEEKS + 1 cells: the line's text at index 0, then weeks 1 to
        /// 13.
        /// </summary>
        private const int WEEKS = 13;
        /// <summary>
        /// UserLines drops any row carrying one of these texts, so a user line given one of these
        /// names is lost on the next Update or Save.
        /// </summary>
        private const string AR_LINE = "AR collections", AP_LINE = "AP payments", NET_LINE = "Net cash";

        public void Create(string SheetName)
        {
            if (ModelID(SheetName) != 0) throw new DG.Exceptions.InformationalException("There is a cash model named " + SheetName + " already.");
            // Goes back to this week's Monday. DayOfWeek counts Sunday as 0, so Sunday gives (0 +
            // 6) % 7 = 6 days back, Wednesday gives (3 + 6) % 7 = 2, and Monday gives 0.
            DateTime dtStart = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            SQLString sql = new SQLString("INSERT INTO CashOpModels (ModelName, StartDate) VALUES ([@Name], [@Start])");
            sql.addString("Name", SheetName);
            sql.addDate("Start", dtStart);
            Connection.ExecuteSQLString(sql);
            Write(Application.GetOrAddSheet(SheetName), dtStart, new List<object[]>());
        }

        /// <summary>Refreshes the database rows and the net, keeping the user's lines on the sheet (the saved ones when it has none).</summary>
        public void Update(string SheetName)
        {
            int iModelID = Existing(SheetName);
            Worksheet ws = Application.GetOrAddSheet(SheetName);
            // Lines on the sheet win over the saved ones, so unsaved edits survive a refresh; the
            // saved lines come back only when the sheet has none.
            List<object[]> lstLines = UserLines(ws);
            if (lstLines.Count == 0) lstLines = SavedLines(iModelID);
            // The stored start date keeps the weeks fixed however long ago the model was created.
            Write(ws, StartDate(iModelID), lstLines);
        }

        public void Save(string SheetName)
        {
            int iModelID = Existing(SheetName);
            // The AR, AP and net rows are not stored; Write rebuilds them on each Update.
            List<object[]> lstLines = UserLines(Application.GetSheet(SheetName));
            bool bStarted = false;
            try
            {
                // The delete and the inserts share one transaction, so a failing insert rolls back
                // to the lines saved before.
                Connection.BeginTrans("CashOpModel", ref bStarted);
                SQLString sql = new SQLString("DELETE FROM CashOpModelLines WHERE ModelID = [@ID]");
                sql.addInt("ID", iModelID);
                Connection.ExecuteSQLString(sql);
                // One row per line and week, so three lines give 39 rows, with LineNo following
                // the sheet's order from 1.
                for (int l = 0; l < lstLines.Count; l++)
                    for (int w = 1; w <= WEEKS; w++)
                    {
                        sql = new SQLString("INSERT INTO CashOpModelLines (ModelID, LineNo, Description, WeekNo, Amount) VALUES ([@ID], [@Line], [@Desc], [@Week], [@Amount])");
                        sql.addInt("ID", iModelID);
                        sql.addInt("Line", l + 1);
                        sql.addString("Desc", Worksheet.ToText(lstLines[l][0]));
                        sql.addInt("Week", w);
                        sql.addDouble("Amount", Amount(lstLines[l][w]));
                        Connection.ExecuteSQLString(sql);
                    }
                Connection.CommitTrans("CashOpModel", ref bStarted);
            }
            catch (Exception)
            {
                Connection.RollbackTrans("CashOpModel", ref bStarted);
                throw;
            }
        }

        public void Delete(string SheetName)
        {
            int iModelID = Existing(SheetName);
            foreach (string sTable in new[] { "CashOpModelLines", "CashOpModels" })
            {
                SQLString sql = new SQLString("DELETE FROM " + sTable + " WHERE ModelID = [@ID]");
                sql.addInt("ID", iModelID);
                Connection.ExecuteSQLString(sql);
            }
            Worksheet ws = Application.FindSheet(SheetName);
            // Clears from row 1, header included; a missing sheet is passed over because FindSheet
            // returns null.
            if (ws != null) ws.ClearRows(1);
        }

        #region Private
        private static int ModelID(string sName)
        {
            // MIN yields a single ID when names repeat; Create and Existing take 0 as meaning no
            // model.
            SQLString sql = new SQLString("SELECT MIN(ModelID) FROM CashOpModels WHERE ModelName = [@Name]");
            sql.addString("Name", sName);
            return Connection.GetSingleDBValueInt(sql);
        }

        private static int Existing(string sName)
        {
            int iID = ModelID(sName);
            if (iID == 0) throw new DG.Exceptions.InformationalException("There is no cash model named " + sName + ".");
            return iID;
        }

        private static DateTime StartDate(int iModelID)
        {
            SQLString sql = new SQLString("SELECT StartDate FROM CashOpModels WHERE ModelID = [@ID]");
            sql.addInt("ID", iModelID);
            return Convert.ToDateTime(Connection.GetSingleDBValue(sql));
        }

        private static double Amount(object o)
        {
            double d;
            // Doubles pass through. Anything else is parsed as invariant-culture text with
            // NumberStyles.Float, so "12.5" gives 12.5, while "1,250" or text that fails to parse
            // gives 0.
            return o is double ? (double)o : double.TryParse(Worksheet.ToText(o), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>The user's lines on the sheet: those between the database rows and the net.</summary>
        private static List<object[]> UserLines(Worksheet ws)
        {
            // Reading from row 2 skips the header; the AR, AP and net rows are then dropped by
            // their labels.
            return ws.ReadRows(2, WEEKS + 1).Where(a =>
            {
                string s = Worksheet.ToText(a[0]);
                return s != AR_LINE && s != AP_LINE && s != NET_LINE;
            }).ToList();
        }

        private static List<object[]> SavedLines(int iModelID)
        {
            SQLString sql = new SQLString("SELECT LineNo, Description, WeekNo, Amount FROM CashOpModelLines WHERE ModelID = [@ID] ORDER BY LineNo, WeekNo");
            sql.addInt("ID", iModelID);
            // Rebuilds one array per LineNo. The description comes from the group's first row, and
            // weeks with no stored row stay null.
            return Common.GetDataTable(sql).Rows.Cast<DataRow>().GroupBy(r => Convert.ToInt32(r["LineNo"])).Select(g =>
            {
                object[] a = new object[WEEKS + 1];
                a[0] = Convert.ToString(g.First()["Description"]);
                foreach (DataRow r in g) a[Convert.ToInt32(r["WeekNo"])] = Convert.ToDouble(r["Amount"]);
                return a;
            }).ToList();
        }

        /// <summary>The amounts of a query (DateColumn, Amount) by week from dtStart; earlier ones in the first week.</summary>
        private static double[] ByWeek(string sSQL, DateTime dtStart)
        {
            double[] a = new double[WEEKS + 1];
            foreach (DataRow r in Common.GetDataTable(sSQL).Rows)
            {
                if (r[0] is DBNull) continue;
                // Week = floor(days since start / 7) + 1, at least 1. Ten days after the start
                // gives week 2; twenty days before gives floor(-2.86) + 1 = -2, which is raised to
                // 1.
                int iWeek = Math.Max(1, (int)Math.Floor((Convert.ToDateTime(r[0]) - dtStart).TotalDays / 7) + 1);
                // From 91 days on, the week passes 13 and the amount is left out.
                if (iWeek <= WEEKS) a[iWeek] += Convert.ToDouble(r[1]);
            }
            return a;
        }

        private static void Write(Worksheet ws, DateTime dtStart, List<object[]> lstLines)
        {
            // Open receivables fall in the week of their due date, or of the invoice date when
            // there is none; voided invoices are skipped.
            double[] aAR = ByWeek("SELECT COALESCE(DueDate, [Date]), Due FROM ARInvoices WHERE Due <> 0 AND Voided = 0", dtStart);
            // The unpaid rest of each voucher (its total less its check details) is negated, so
            // payments lower the net.
            double[] aAP = ByWeek("SELECT v.[Date], -(v.Total - COALESCE((SELECT SUM(d.Amount) FROM APCheckDetails d WHERE d.VoucherID = v.VoucherID), 0)) FROM APVouchers v", dtStart);
            List<object[]> lstRows = new List<object[]>();
            object[] aHeader = new object[WEEKS + 1];
            aHeader[0] = "Line";
            for (int w = 1; w <= WEEKS; w++) aHeader[w] = dtStart.AddDays(7 * (w - 1));
            lstRows.Add(aHeader);
            lstRows.Add(new object[] { AR_LINE }.Concat(aAR.Skip(1).Cast<object>()).ToArray());
            lstRows.Add(new object[] { AP_LINE }.Concat(aAP.Skip(1).Cast<object>()).ToArray());
            lstRows.AddRange(lstLines);
            object[] aNet = new object[WEEKS + 1];
            aNet[0] = NET_LINE;
            // Sums every row but the header (AR, AP and the user's lines), with Amount counting
            // text or blanks as 0, then rounds to two decimals.
            for (int w = 1; w <= WEEKS; w++) aNet[w] = Math.Round(lstRows.Skip(1).Sum(a => Amount(a[w])), 2);
            lstRows.Add(aNet);
            ws.ClearRows(1);
            ws.WriteRows(1, lstRows);
        }
        #endregion
    }
}
