using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A piece of equipment on a contract (SCContractDetails), with its start meter readings.</summary>
    public class CoSCContractDetail
    {
        public int ContractDetailID = DG.DB.Utils.Basic.IDNull;
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public string EquipmentNumber = "";
        /// <summary>The instance of the equipment on the contract (1 for the first).</summary>
        public int DetailInstance = 1;
        public string EquipItem = "";
        public string ItemDesc = "";
        public string EquipItemDesc = "";
        public string Make = "";
        public string Model = "";
        public string SerialNumber = "";
        public currency BaseRate = 0;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        public int ServiceHourCodeID = DG.DB.Utils.Basic.IDNull;
        public DateTime StartDate = DG.DB.Utils.Basic.DateNull;
        public DateTime BillStartDate = DG.DB.Utils.Basic.DateNull;
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public string LocationName = "";
        public string Address = "";
        public string City = "";
        public string State = "";
        public string Zip = "";
        public string Country = "";
        public bool SyncLocationAddress;
        public string IPAddress = "";
        public string MACAddress = "";
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int DivisionID = DG.DB.Utils.Basic.IDNull;
        public int BalanceSheetGroupID = DG.DB.Utils.Basic.IDNull;
        public int BaseDistributionCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The date of the start meter readings (empty when none were taken).</summary>
        public DateTime StartMeterReadingDate = DG.DB.Utils.Basic.DateNull;
        public int StartMeterReadingGroupID = DG.DB.Utils.Basic.IDNull;
        private CoMTMeterReadingGroup _oStartReadings;

        /// <summary>
        /// The start meter readings of the equipment: a reading group with one reading per meter of the equipment,
        /// kept with the detail so that saving the contract writes the readings entered in it. Null when the
        /// detail has no equipment yet.
        /// </summary>
        public CoMTMeterReadingGroup GetStartMeterReadingGroup()
        {
            if (EquipmentID == DG.DB.Utils.Basic.IDNull)
                return null;
            if (_oStartReadings == null || _oStartReadings.EquipmentID != EquipmentID)
            {
                _oStartReadings = new CoMTMeterReadingGroup { Source = "Contract start" };
                _oStartReadings.InitForEquipment(EquipmentID);
            }
            return _oStartReadings;
        }

        /// <summary>Writes the detail for the contract, links its equipment to the contract, and writes its start readings.</summary>
        internal void Save(int iContractID)
        {
            if (_oStartReadings != null && !DG.DB.Utils.Basic.IsDateNull(StartMeterReadingDate) && _oStartReadings.Readings.Exists(r => r.Entered))
                StartMeterReadingGroupID = _oStartReadings.Save();

            SQLStatement stmt = new SQLStatement("SCContractDetails");
            stmt.addInt("ContractID", iContractID);
            stmt.addID("EquipmentID", EquipmentID);
            stmt.addInt("DetailInstance", DetailInstance);
            stmt.addString("ItemDesc", ItemDesc);
            stmt.addCurrency("BaseRate", BaseRate);
            stmt.addID("TaxCodeID", TaxCodeID);
            stmt.addID("BillCodeID", BillCodeID);
            stmt.addID("ServiceHourCodeID", ServiceHourCodeID);
            stmt.addZNDate("StartDate", StartDate);
            stmt.addZNDate("BillStartDate", BillStartDate);
            stmt.addID("LocationID", LocationID);
            stmt.addString("Address", Address);
            stmt.addString("City", City);
            stmt.addString("State", State);
            stmt.addString("Zip", Zip);
            stmt.addString("Country", Country);
            stmt.addBool("SyncLocationAddress", SyncLocationAddress);
            stmt.addString("IPAddress", IPAddress);
            stmt.addString("MACAddress", MACAddress);
            stmt.addID("BranchID", BranchID);
            stmt.addID("DivisionID", DivisionID);
            stmt.addID("BalanceSheetGroupID", BalanceSheetGroupID);
            stmt.addID("BaseDistributionCodeID", BaseDistributionCodeID);
            stmt.addZNDate("StartMeterReadingDate", StartMeterReadingDate);
            stmt.addID("StartMeterReadingGroupID", StartMeterReadingGroupID);
            ContractDetailID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);

            if (EquipmentID != DG.DB.Utils.Basic.IDNull)
            {
                stmt.Reset("SCEquipments");
                stmt.addInt("ContractID", iContractID);
                stmt.Where.Append("EquipmentID = [@EquipmentID]");
                stmt.Where.addInt("@EquipmentID", EquipmentID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Update, false);
            }
        }
    }
}
