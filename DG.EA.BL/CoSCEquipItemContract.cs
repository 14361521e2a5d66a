using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// The contract that covers a piece of equipment on a date (SCContractDetails of an active contract running then),
    /// or the contract asked for, with the bill code it bills service under.
    /// </summary>
    public class CoSCEquipItemContract
    {
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public int ContractID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;

        /// <summary>With iContractID set, that contract; else the active contract covering the equipment on dtDate.</summary>
        public void Load(int iEquipmentID, int iItemID, DateTime dtDate, int iContractID)
        {
            EquipmentID = iEquipmentID;
            ItemID = iItemID;
            SQLString sql = new SQLString(iContractID != DG.DB.Utils.Basic.IDNull
                ? "SELECT ContractID, BillCodeID FROM SCContracts WHERE ContractID = [@ContractID]"
                : "SELECT c.ContractID, c.BillCodeID FROM SCContractDetails d INNER JOIN SCContracts c ON c.ContractID = d.ContractID " +
                  "WHERE d.EquipmentID = [@EquipmentID] AND c.Active = 1 AND (c.StartDate IS NULL OR c.StartDate <= [@Date]) " +
                  "AND (c.ExpDate IS NULL OR c.ExpDate >= [@Date]) ORDER BY c.StartDate DESC");
            sql.addInt("ContractID", iContractID);
            sql.addInt("EquipmentID", iEquipmentID);
            sql.addDate("Date", dtDate);
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    ContractID = rs.NZFieldValueInt("ContractID");
                    BillCodeID = rs.NZFieldValueInt("BillCodeID");
                }
            }
            finally { Connection.CloseResults(rs); }
        }
    }
}
