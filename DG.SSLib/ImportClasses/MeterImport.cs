/*
 * Loads meter readings from a workbook sheet into the database. MeterImport finds the sheets whose
 * first row has EquipmentNumber and Reading headers and runs MeterImportList on the one chosen.
 * MeterImportList checks each row in ValidateRow, resolving equipment and meter type to a MeterID
 * it keeps on the row, and refuses duplicates and readings below the meter's last valid one.
 * ImportRows then writes the valid rows date by date, with one reading group and one transaction
 * per date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DB;
using DG.SSLib.Excel;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// Meter readings from a sheet (EquipmentNumber, MeterType, Reading, Date): each row finds the equipment's meter
    /// of that type; the readings of one date go into one reading group (MTMeterReadingGroups, with the sheet as its
    /// source), each into MTMeterReadings. A reading below the meter's last one is refused.
    /// </summary>
    public class MeterImportList : SheetImportExportBase
    {
        /// <summary>
        /// The sheet name is left empty here; Import(string) sets it before the import runs.
        /// </summary>
        public MeterImportList() : base(string.Empty)
        {
            Required.Add("EquipmentNumber");
            Required.Add("MeterType");
            Required.Add("Reading");
            Required.Add("Date");
        }

        public void Import(string sSheet)
        {
            // SheetName must be set before Import runs, since ImportRows also records it as each
            // reading group's Source.
            SheetName = sSheet;
            Import();
        }

        public void ClearSheet(string sSheetName)
        {
            Common.ClearSheet(sSheetName);
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Checks run cheapest first, so the database is queried only once the date and reading
            // are usable.
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            double dReading = row.Number("Reading");
            if (double.IsNaN(dReading) || dReading < 0) return "Reading must be a number.";
            SQLString sql = new SQLString("SELECT m.MeterID FROM MTMeters m JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID " +
                "JOIN MTMeterTypes t ON t.MeterTypeID = m.MeterTypeID WHERE e.EquipmentNumber = [@Equip] AND t.MeterType = [@Type]");
            sql.addString("Equip", row.Text("EquipmentNumber"));
            sql.addString("Type", row.Text("MeterType"));
            // A result of 0 is taken as no meter of that type on the equipment.
            int iMeterID = Connection.GetSingleDBValueInt(sql);
            if (iMeterID == 0) return "Equipment " + row.Text("EquipmentNumber") + " has no " + row.Text("MeterType") + " meter.";
            // The MeterID is kept on the row for ImportRows, which does not look it up again.
            row.Fields["MeterID"] = iMeterID;
            // A reading counts as already entered when the same meter has the same value in a
            // group with the same reading date.
            sql = new SQLString("SELECT COUNT(*) FROM MTMeterReadings r JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID " +
                "WHERE r.MeterID = [@Meter] AND g.ReadingDate = [@Date] AND r.Display = [@Reading]");
            sql.addInt("Meter", iMeterID);
            sql.addDateTime("Date", row.Date("Date").Value);
            sql.addDouble("Reading", dReading);
            if (Connection.GetSingleDBValueInt(sql) > 0) return "This reading is already entered.";
            // The meter's highest valid reading is the floor. DBNull means the meter has no
            // reading yet, and then any value passes. Example: with a last reading of 1500, 1490
            // is refused but 1500 on another date is accepted.
            sql = new SQLString("SELECT MAX(Display) FROM MTMeterReadings WHERE MeterID = [@Meter] AND IsValid = 1");
            sql.addInt("Meter", iMeterID);
            object oLast = Connection.GetSingleDBValue(sql);
            if (!(oLast is DBNull) && Convert.ToDouble(oLast) > dReading)
                return "Reading " + row.Text("Reading") + " is below the meter's last reading " + Convert.ToDouble(oLast) + ".";
            return null;
        }

        protected override void ImportRows(List<SheetRow> lstRows)
        {
            // Validated rows all have a date, so each row falls into one date's group. Each date
            // gets one MTMeterReadingGroups row shared by its readings.
            foreach (IGrouping<DateTime, SheetRow> grp in lstRows.GroupBy(r => r.Date("Date").Value))
            {
                try
                {
                    Connection.BeginTrans("MeterImport");
                    SQLString sql = new SQLString("INSERT INTO MTMeterReadingGroups (ReadingDate, Source) VALUES ([@Date], [@Source])");
                    sql.addDateTime("Date", grp.Key);
                    sql.addString("Source", SheetName);
                    Connection.ExecuteSQLString(sql);
                    // The new group's ID is taken as the highest one in the table, read inside the
                    // transaction right after the insert.
                    int iGroupID = Connection.GetSingleDBValueInt("SELECT MAX(MeterReadingGroupID) FROM MTMeterReadingGroups");
                    foreach (SheetRow r in grp)
                    {
                        sql = new SQLString("INSERT INTO MTMeterReadings (MeterID, MeterReadingGroupID, Display, IsValid) VALUES ([@Meter], [@Group], [@Reading], 1)");
                        sql.addInt("Meter", (int)r.Fields["MeterID"]);
                        sql.addInt("Group", iGroupID);
                        sql.addDouble("Reading", r.Number("Reading"));
                        Connection.ExecuteSQLString(sql);
                    }
                    Connection.CommitTrans("MeterImport");
                }
                catch (Exception ex)
                {
                    // A failure undoes only this date's group and readings and marks each of its
                    // rows with the message; other dates still go in.
                    Connection.RollbackTrans("MeterImport");
                    foreach (SheetRow r in grp) r.Error = ex.Message;
                }
            }
        }
    }

    /// <summary>The meter import of a chosen source: a sheet of the workbook laid out as a reading list.</summary>
    public class MeterImport
    {
        /// <summary>The workbook's sheets that hold readings (their headers name EquipmentNumber and Reading).</summary>
        public string[] getSourceStringList()
        {
            List<string> lst = new List<string>();
            // Walks the active workbook's Worksheets collection, whose items are numbered from 1.
            DG.Utils.COM.DGLateBoundComObject objSheets = Application.Instance.GetPropertyObject("ActiveWorkbook").GetPropertyObject("Worksheets");
            int iCount = Convert.ToInt32(objSheets.GetProperty("Count"));
            for (int i = 1; i <= iCount; i++)
            {
                Worksheet ws = new Worksheet(objSheets.GetPropertyObject("Item", i));
                List<string> lstHeaders = ws.GetHeaders(1);
                // Header names match ignoring case, and only sheets with both columns are offered
                // as sources.
                if (lstHeaders.Contains("EquipmentNumber", StringComparer.OrdinalIgnoreCase) && lstHeaders.Contains("Reading", StringComparer.OrdinalIgnoreCase))
                    lst.Add(ws.Name);
            }
            return lst.ToArray();
        }

        public void Import(string sSource)
        {
            // The source must be one of the offered sheets, matched exactly as listed.
            if (Array.IndexOf(getSourceStringList(), sSource) < 0)
                throw new DG.Exceptions.InformationalException("\"" + sSource + "\" is not a sheet of meter readings.");
            new MeterImportList().Import(sSource);
        }
    }
}
