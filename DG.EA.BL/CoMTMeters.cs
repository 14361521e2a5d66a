/*
 * Keeps an ordered list of meters filled either from a model's meter definitions or from a piece
 * of equipment's meters. Each loader clears the list, builds a parameterized query that joins the
 * meter types, and passes it to Read, which makes one CoMTMeter per row. Only equipment rows get
 * MeterID and EquipmentID; model rows keep IDNull for both, so CoMTMeter.Save would insert them as
 * new rows.
 */
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The meters of a piece of equipment (MTMeters) or of a model (MTModelMeters).</summary>
    public class CoMTMeters
    {
        private readonly List<CoMTMeter> _col = new List<CoMTMeter>();

        public int Count { get { return _col.Count; } }
        public CoMTMeter this[int i] { get { return _col[i]; } }

        internal void Clear() { _col.Clear(); }

        /// <summary>The meters the model defines, as meters without ID (bActiveOnly: only active meter types).</summary>
        public void LoadModelMeters(int iModelID, bool bActiveOnly)
        {
            _col.Clear();
            SQLString sql = new SQLString("SELECT mm.MeterTypeID, mt.MeterType, mm.SequentialMeter, mm.TargetMonthlyVolume FROM MTModelMeters mm " +
                "INNER JOIN MTMeterTypes mt ON mt.MeterTypeID = mm.MeterTypeID WHERE mm.ModelID = [@ModelID]" +
                (bActiveOnly ? " AND COALESCE(mt.Active, 1) = 1" : "") + " ORDER BY mm.ModelMeterID");
            sql.addInt("@ModelID", iModelID);
            // false: the model query selects neither MeterID nor EquipmentID, so Read must not
            // look for them.
            Read(sql, false);
        }

        /// <summary>The meters of the equipment.</summary>
        internal void LoadEquipmentMeters(int iEquipmentID)
        {
            _col.Clear();
            SQLString sql = new SQLString("SELECT m.MeterID, m.EquipmentID, m.MeterTypeID, mt.MeterType, m.SequentialMeter, m.TargetMonthlyVolume FROM MTMeters m " +
                "INNER JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID WHERE m.EquipmentID = [@EquipmentID] ORDER BY m.MeterID");
            sql.addInt("@EquipmentID", iEquipmentID);
            Read(sql, true);
        }

        private void Read(SQLString sql, bool bEquipment)
        {
            Results rs = null;
            try
            {
                // When the query gives no result set the list stays empty; the finally block
                // closes the results even if a row fails to load.
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                    {
                        CoMTMeter m = new CoMTMeter();
                        m.Load(rs);
                        // Common columns come from Load; the two ID columns are read here only for
                        // equipment rows.
                        if (bEquipment)
                        {
                            m.ID = rs.FieldValueInt("MeterID");
                            m.EquipmentID = rs.FieldValueInt("EquipmentID");
                        }
                        _col.Add(m);
                    }
            }
            finally { Connection.CloseResults(rs); }
        }
    }
}
