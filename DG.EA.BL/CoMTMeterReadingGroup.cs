/*
 * Builds and saves one meter-reading session for a piece of equipment. InitForEquipment fills the
 * list with one reading per meter, each carrying that meter's newest valid earlier display.
 * Callers set Display on those readings, which they can find with GetMeterReadingByMeterID.
 * AreAllReadingsValidated and RequirementsAreMet then check the readings. Save inserts the group
 * row, then one reading row per entered reading under the new group ID.
 */
using System;
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// The readings of all meters of one piece of equipment taken on one date (MTMeterReadingGroups with its
    /// MTMeterReadings).
    /// </summary>
    public class CoMTMeterReadingGroup
    {
        public int MeterReadingGroupID = DG.DB.Utils.Basic.IDNull;
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public DateTime ReadingDate = DG.DB.Utils.Basic.DateNull;
        public DateTime OverrideBillingDate = DG.DB.Utils.Basic.DateNull;
        public string Source = "";
        private readonly List<CoMTMeterReading> _readings = new List<CoMTMeterReading>();

        public List<CoMTMeterReading> Readings { get { return _readings; } }

        /// <summary>A group for the equipment with one (not yet entered) reading per meter, each knowing the meter's last reading.</summary>
        internal void InitForEquipment(int iEquipmentID)
        {
            EquipmentID = iEquipmentID;
            // Clearing first means a second call replaces the readings instead of appending to
            // them.
            _readings.Clear();
            // The subquery orders by group date, then by reading ID to break ties on one date, and
            // keeps the newest valid reading; a meter with no valid reading gets NULL here.
            SQLString sql = new SQLString("SELECT m.MeterID, mt.MeterType, " +
                "(SELECT r.Display FROM MTMeterReadings r LEFT JOIN MTMeterReadingGroups g ON g.MeterReadingGroupID = r.MeterReadingGroupID " +
                " WHERE r.MeterID = m.MeterID AND r.IsValid = 1 ORDER BY g.ReadingDate DESC, r.MeterReadingID DESC LIMIT 1) AS LastDisplay " +
                "FROM MTMeters m LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID WHERE m.EquipmentID = [@EquipmentID] ORDER BY m.MeterID");
            sql.addInt("@EquipmentID", iEquipmentID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        _readings.Add(new CoMTMeterReading { MeterID = rs.FieldValueInt("MeterID"), MeterType = rs.NZFieldValueString("MeterType"), PreviousDisplay = rs.NZFieldValueDouble("LastDisplay") });
            }
            finally { Connection.CloseResults(rs); }
        }

        public CoMTMeterReading GetMeterReadingByMeterID(int iMeterID)
        {
            // List.Find returns null when no reading in the group has that meter.
            return _readings.Find(r => r.MeterID == iMeterID);
        }

        /// <summary>Every entered reading is at least the meter's last reading; the others are listed in sMessage.</summary>
        public bool AreAllReadingsValidated(ref string sMessage)
        {
            bool bValid = true;
            foreach (CoMTMeterReading r in _readings)
                if (r.Entered && r.Display < r.PreviousDisplay)
                {
                    // Each failure is appended to whatever sMessage already holds, separated by
                    // CRLF. For example, Display 900 against PreviousDisplay 1000 adds a line and
                    // makes the result false.
                    sMessage += (sMessage.Length > 0 ? "\r\n" : "") + r.MeterType + ": the reading " + r.Display + " is below the last reading " + r.PreviousDisplay + ".";
                    bValid = false;
                }
            return bValid;
        }

        /// <summary>A reading date is set and every meter has its reading.</summary>
        public bool RequirementsAreMet
        {
            // An empty reading list passes TrueForAll, so then only the date decides.
            get { return !DG.DB.Utils.Basic.IsDateNull(ReadingDate) && _readings.TrueForAll(r => r.Entered); }
        }

        /// <summary>Writes the group and its entered readings; returns the group's ID.</summary>
        public int Save()
        {
            SQLStatement stmt = new SQLStatement("MTMeterReadingGroups");
            stmt.addDateTime("ReadingDate", ReadingDate);
            stmt.addZNDate("OverrideBillingDate", OverrideBillingDate);
            stmt.addID("EquipmentID", EquipmentID);
            stmt.addString("Source", Source);
            // The group is inserted first because its new ID keys every reading row below.
            MeterReadingGroupID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            foreach (CoMTMeterReading r in _readings)
            {
                // Unentered readings write nothing, so a group can be saved with only some of its
                // meters.
                if (!r.Entered) continue;
                stmt.Reset("MTMeterReadings");
                stmt.addInt("MeterID", r.MeterID);
                stmt.addInt("MeterReadingGroupID", MeterReadingGroupID);
                stmt.addDouble("Display", r.Display);
                stmt.addBool("IsEstimate", r.IsEstimate);
                // Saved readings are marked valid, so the next InitForEquipment can pick them up
                // as the previous display.
                stmt.addBool("IsValid", true);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, false);
            }
            return MeterReadingGroupID;
        }
    }
}
