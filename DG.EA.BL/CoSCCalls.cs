using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The open calls of a work order.</summary>
    public class CoSCCalls : CoCollection<CoSCCall>
    {
        /// <summary>
        /// Autotask import: a new call (not yet added) for the equipment (0: none) of the customer, with the
        /// equipment's item and technician, else the customer's technician (SCEquipments/ARCustomers.TechnicianID).
        /// </summary>
        public CoSCCall Create(int iEquipmentID, int iCustomerID)
        {
            CoSCCall oCall = new CoSCCall();
            oCall.CustomerID = iCustomerID;
            oCall.EquipmentID = iEquipmentID;
            if (iEquipmentID != DG.DB.Utils.Basic.IDNull)
            {
                oCall.ItemID = DG.DB.Connection.GetSingleDBValueNZInt("ItemID", "SCEquipments", "EquipmentID = " + iEquipmentID);
                oCall.TechnicianID = DG.DB.Connection.GetSingleDBValueNZInt("TechnicianID", "SCEquipments", "EquipmentID = " + iEquipmentID);
            }
            if (oCall.TechnicianID == DG.DB.Utils.Basic.IDNull)
                oCall.TechnicianID = DG.DB.Connection.GetSingleDBValueNZInt("TechnicianID", "ARCustomers", "CustomerID = " + iCustomerID);
            return oCall;
        }
    }
}
