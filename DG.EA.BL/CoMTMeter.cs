using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A meter (MTMeters) of a piece of equipment, or, before the equipment exists, a meter its model defines
    /// (MTModelMeters: no ID and no equipment).
    /// </summary>
    public class CoMTMeter
    {
        public int ID = DG.DB.Utils.Basic.IDNull;
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public int MeterTypeID = DG.DB.Utils.Basic.IDNull;
        public CoMTMeterType MeterType = new CoMTMeterType();
        public bool SequentialMeter;
        public double TargetMonthlyVolume;

        internal void Load(Results rs)
        {
            MeterTypeID = rs.FieldValueInt("MeterTypeID");
            MeterType.MeterTypeID = MeterTypeID;
            MeterType.MeterType = rs.NZFieldValueString("MeterType");
            SequentialMeter = rs.NZFieldValueBool("SequentialMeter");
            TargetMonthlyVolume = rs.NZFieldValueDouble("TargetMonthlyVolume");
        }

        /// <summary>Writes the meter for its equipment (a new row when it has no ID yet); returns the ID.</summary>
        internal int Save()
        {
            SQLStatement stmt = new SQLStatement("MTMeters");
            stmt.addInt("EquipmentID", EquipmentID);
            stmt.addInt("MeterTypeID", MeterTypeID);
            stmt.addBool("SequentialMeter", SequentialMeter);
            stmt.addDouble("TargetMonthlyVolume", TargetMonthlyVolume);
            if (ID == DG.DB.Utils.Basic.IDNull)
                ID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            else
            {
                stmt.Where.Append("MeterID = [@MeterID]");
                stmt.Where.addInt("@MeterID", ID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Update, false);
            }
            return ID;
        }
    }
}
