using DG.DB;

namespace DG.EA.BL
{
    public static class CoDBUtilities
    {
        private static readonly CoClientRegistry s_registry = new CoClientRegistry();
        /// <summary>The company's settings and caches.</summary>
        public static CoClientRegistry ClientRegistry { get { return s_registry; } }

        /// <summary>The business layer's connection (CoConnection.Instance).</summary>
        public static CoConnection cocn { get { return CoConnection.Instance; } }

        /// <summary>
        /// Equipment history tracking: new equipment takes its owner from the customer (location) it is placed at.
        /// A location belongs to its parent customer (ARCustomers.LocationID) unless the customer is to be treated as
        /// the location itself (bTreatCustomerAsLocation), in which case it owns the equipment.
        /// </summary>
        public static void EquipmentHistoryTracking_SetInfoFromCustomer(CoSCEquipment oEquipment, CoARCustomer oCustomer, bool bTreatCustomerAsLocation)
        {
            oEquipment.LocationID = oCustomer.CustomerID;
            oEquipment.CustomerID = (bTreatCustomerAsLocation || oCustomer.LocationID == DG.DB.Utils.Basic.IDNull) ? oCustomer.CustomerID : oCustomer.LocationID;
            oEquipment.BranchID = oCustomer.BranchID;
        }

        /// <summary>Adds a note to a document: a row in the document's notes table (sDocument + "Notes", e.g. POReceiptNotes) under its key.</summary>
        public static void CreateEventNote(string sDocument, string sKeyField, int iID, string sNote)
        {
            SQLString sql = new SQLString("INSERT INTO " + sDocument + "Notes (" + sKeyField + ", Note, CreatorID, UpdatorID, LastUpdate) VALUES ([@ID], [@Note], [@User], [@User], NOW())");
            sql.addInt("ID", iID);
            sql.addString("Note", sNote);
            sql.addString("User", DG.Environment.Common.AppUserName);
            Connection.Execute(sql);
        }
    }
}
