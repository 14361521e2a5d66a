/*
 * Loads and saves a piece of equipment along with its meters. The meter list is built lazily.
 * Saved equipment reads its own meters, while new equipment starts empty and can be filled from
 * its model. Save runs in a transaction. It inserts or updates the equipment row, then stamps the
 * resulting EquipmentID on every meter and saves each one. IDReset prepares the object and its
 * meters to be inserted afresh.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A piece of equipment (SCEquipments) with its meters (MTMeters).</summary>
    public class CoSCEquipment
    {
        /// <summary>
        /// IDNull marks equipment not yet saved. Save inserts when it is IDNull and updates
        /// otherwise.
        /// </summary>
        private int _iID = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// A placeholder that Save replaces with the next counter value.
        /// </summary>
        public string EquipmentNumber = "(Next)";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int ContractID = DG.DB.Utils.Basic.IDNull;
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public int ModelID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        public string SerialNumber = "";
        public string Location = "";
        public string IPAddress = "";
        public string MACAddress = "";
        public int NoteID = DG.DB.Utils.Basic.IDNull;
        public int NoteFlag;
        private CoMTMeters _oMeters;

        public int ID { get { return _iID; } }

        /// <summary>The equipment's meters: its own once saved, else those its model gives (ResetModelDefaultValues).</summary>
        public CoMTMeters Meters
        {
            get
            {
                // The list is built on first access. It is loaded from the database only for a
                // saved ID (greater than 0), otherwise it starts empty.
                if (_oMeters == null)
                {
                    _oMeters = new CoMTMeters();
                    if (_iID > 0)
                        _oMeters.LoadEquipmentMeters(_iID);
                }
                return _oMeters;
            }
        }

        public void Load(int iEquipmentID)
        {
            SQLString sql = new SQLString("SELECT EquipmentID, EquipmentNumber, CustomerID, LocationID, BranchID, ContractID, ItemID, ModelID, BillCodeID, SerialNumber, " +
                "Location, IPAddress, MACAddress, NoteID, NoteFlag FROM SCEquipments WHERE EquipmentID = [@ID]");
            sql.addInt("@ID", iEquipmentID);
            Results rs = null;
            try
            {
                if (!Connection.GetResults(sql, out rs) || !rs.HasMoreRecords())
                    throw new DG.Exceptions.GeneralException("Equipment " + iEquipmentID + " does not exist.");
                _iID = rs.FieldValueInt("EquipmentID");
                EquipmentNumber = rs.NZFieldValueString("EquipmentNumber");
                CustomerID = rs.NZFieldValueInt("CustomerID");
                LocationID = rs.NZFieldValueInt("LocationID");
                BranchID = rs.NZFieldValueInt("BranchID");
                ContractID = rs.NZFieldValueInt("ContractID");
                ItemID = rs.NZFieldValueInt("ItemID");
                ModelID = rs.NZFieldValueInt("ModelID");
                BillCodeID = rs.NZFieldValueInt("BillCodeID");
                SerialNumber = rs.NZFieldValueString("SerialNumber");
                Location = rs.NZFieldValueString("Location");
                IPAddress = rs.NZFieldValueString("IPAddress");
                MACAddress = rs.NZFieldValueString("MACAddress");
                NoteID = rs.NZFieldValueInt("NoteID");
                NoteFlag = rs.NZFieldValueInt("NoteFlag");
            }
            finally { Connection.CloseResults(rs); }
            // Drops cached meters so the next access reloads them for the newly loaded ID.
            _oMeters = null;
        }

        public void Clear()
        {
            // Only the meter cache is dropped. The next Meters access rebuilds it.
            _oMeters = null;
        }

        /// <summary>Forgets the saved ID (after a failed save), so the next save inserts again.</summary>
        public void IDReset()
        {
            // Meter IDs and EquipmentIDs are cleared too, so the next Save inserts each meter
            // again under the new equipment row.
            _iID = DG.DB.Utils.Basic.IDNull;
            EquipmentNumber = "(Next)";
            for (int i = 0; i < Meters.Count; i++)
            {
                Meters[i].ID = DG.DB.Utils.Basic.IDNull;
                Meters[i].EquipmentID = DG.DB.Utils.Basic.IDNull;
            }
        }

        /// <summary>New equipment takes its model's defaults: the model's meters.</summary>
        public void ResetModelDefaultValues()
        {
            // Saved equipment keeps its own meters and is not reset to the model's.
            if (_iID > 0)
                return;
            Meters.Clear();
            if (ModelID != DG.DB.Utils.Basic.IDNull)
                Meters.LoadModelMeters(ModelID, true);
        }

        /// <summary>
        /// Writes the equipment and its meters; new equipment numbered "(Next)" takes the next equipment number.
        /// Returns the EquipmentID.
        /// </summary>
        public int Save()
        {
            // bStarted records whether this call opened the transaction. It is passed to both
            // commit and rollback.
            bool bStarted = false;
            Connection.BeginTrans("CoSCEquipment.Save", ref bStarted);
            try
            {
                // Blank, "(Next)" or "(next)" on new equipment takes the counter value. A number
                // typed in is kept, and saved equipment keeps its number.
                if (_iID == DG.DB.Utils.Basic.IDNull && (EquipmentNumber.Length == 0 || EquipmentNumber.ToUpper() == "(NEXT)"))
                    EquipmentNumber = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SCService, "NextEquipmentNumber");
                SQLStatement stmt = new SQLStatement("SCEquipments");
                stmt.addString("EquipmentNumber", EquipmentNumber);
                stmt.addID("CustomerID", CustomerID);
                stmt.addID("LocationID", LocationID);
                stmt.addID("BranchID", BranchID);
                stmt.addID("ContractID", ContractID);
                stmt.addID("ItemID", ItemID);
                stmt.addID("ModelID", ModelID);
                stmt.addID("BillCodeID", BillCodeID);
                stmt.addString("SerialNumber", SerialNumber);
                stmt.addString("Location", Location);
                stmt.addString("IPAddress", IPAddress);
                stmt.addString("MACAddress", MACAddress);
                stmt.addID("NoteID", NoteID);
                stmt.addInt("NoteFlag", NoteFlag);
                // Every save marks the equipment active.
                stmt.addBool("Active", true);
                if (_iID == DG.DB.Utils.Basic.IDNull)
                    _iID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
                else
                {
                    stmt.Where.Append("EquipmentID = [@EquipmentID]");
                    stmt.Where.addInt("@EquipmentID", _iID);
                    Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Update, false);
                }
                // Meters get the EquipmentID here, after the insert, so new equipment's meters
                // point at its new row. Their saves run inside the same transaction.
                for (int i = 0; i < Meters.Count; i++)
                {
                    Meters[i].EquipmentID = _iID;
                    Meters[i].Save();
                }
                Connection.CommitTrans("CoSCEquipment.Save", ref bStarted);
                return _iID;
            }
            catch
            {
                // A rollback does not undo _iID on the object, even if the insert above had set
                // it.
                Connection.RollbackTrans("CoSCEquipment.Save", bStarted);
                throw;
            }
        }
    }
}
