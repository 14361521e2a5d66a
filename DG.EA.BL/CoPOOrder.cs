/*
 * Builds a new purchase order and stores it. Save takes a number when none was given, inserts the
 * header to get its POID, then inserts each line under that POID and commits; on any failure it
 * resets POID, rolls back and rethrows. RunPOExportUpdate is separate: it stamps an existing order
 * with the exporting module and the database's current time.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A purchase order (POOrders).</summary>
    public class CoPOOrder
    {
        private const string ME_NAME = "CoPOOrder";

        public int POID = DG.DB.Utils.Basic.IDNull;
        public int VendorID = DG.DB.Utils.Basic.IDNull;
        public System.DateTime TransDate = DG.DB.Utils.Basic.DateNull;
        public int OrderTypeID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int RemitBranchID = DG.DB.Utils.Basic.IDNull;
        public int GLID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The PO number ("(Next)" takes the next one) and its revision.</summary>
        public string POMajor = "";
        public string POMinor = "";
        public string Description = "";
        public int SendMethodID = DG.DB.Utils.Basic.IDNull;
        public string OrderToName = "";
        public string OrderToAddress = "";
        public string OrderToCity = "";
        public string OrderToState = "";
        public string OrderToZip = "";
        public string OrderToCountry = "";
        public int ShipToTypeID = DG.DB.Utils.Basic.IDNull;
        public int ShipToID = DG.DB.Utils.Basic.IDNull;
        public string ShipToName = "";
        public string ShipToAttn = "";
        public string ShipToAddress = "";
        public string ShipToCity = "";
        public string ShipToState = "";
        public string ShipToZip = "";
        public string ShipToCountry = "";
        public int StatusID = 1;
        public string Remarks = "";
        public readonly CoPOMessage POMessage = new CoPOMessage();
        public readonly DG.Utils.CoCollection<CoPOOrderDetail> Details = new DG.Utils.CoCollection<CoPOOrderDetail>();

        /// <summary>A new line of this order; the caller adds it to Details.</summary>
        public CoPOOrderDetail CreateOrderDetail() { return new CoPOOrderDetail(); }

        /// <summary>Stores a new order (numbered when POMajor is "(Next)") with its lines in one transaction; gives its POID.</summary>
        public int Save(bool bValidate)
        {
            bool bStarted = false;
            // The same name and the bStarted flag go to BeginTrans, CommitTrans and RollbackTrans,
            // tying the three calls together.
            Connection.BeginTrans(ME_NAME + ".Save", ref bStarted);
            try
            {
                // An empty POMajor is treated like "(Next)": the next number comes from the
                // purchase-order counter before anything is written.
                if (POMajor == "(Next)" || POMajor.Length == 0)
                    POMajor = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.PURCHASEORDERS, "NextPONumber");
                SQLStatement st = new SQLStatement("POOrders");
                // The one number fills both PONumber and POMajor; POMinor becomes the revision.
                st.addString("PONumber", POMajor);
                st.addString("POMajor", POMajor);
                st.addString("PORevision", POMinor);
                st.addID("VendorID", VendorID);
                st.addDateTime("Date", TransDate);
                st.addID("OrderTypeID", OrderTypeID);
                st.addID("BranchID", BranchID);
                st.addID("RemitBranchID", RemitBranchID);
                st.addID("GLID", GLID);
                st.addString("Description", Description);
                st.addID("SendMethodID", SendMethodID);
                st.addString("OrderToName", OrderToName);
                st.addString("OrderToAddress", OrderToAddress);
                st.addString("OrderToCity", OrderToCity);
                st.addString("OrderToState", OrderToState);
                st.addString("OrderToZip", OrderToZip);
                st.addString("OrderToCountry", OrderToCountry);
                st.addID("ShipToTypeID", ShipToTypeID);
                st.addID("ShipToID", ShipToID);
                st.addString("ShipToName", ShipToName);
                st.addString("ShipToAttn", ShipToAttn);
                st.addString("ShipToAddress", ShipToAddress);
                st.addString("ShipToCity", ShipToCity);
                st.addString("ShipToState", ShipToState);
                st.addString("ShipToZip", ShipToZip);
                st.addString("ShipToCountry", ShipToCountry);
                st.addInt("StatusID", StatusID);
                st.addString("Remarks", Remarks);
                // The message column is only in the insert when Dirty, so an untouched message is
                // not written.
                if (POMessage.Dirty)
                    st.addString("POMessage", POMessage.Message);
                // With true the insert gives back the new row's ID; the lines are written after it
                // because each needs this POID.
                POID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                foreach (CoPOOrderDetail d in Details)
                    d.Insert(POID);
                Connection.CommitTrans(ME_NAME + ".Save", ref bStarted);
                // Dirty is cleared only after the commit, so a failed save leaves the message to
                // be written next time.
                POMessage.Dirty = false;
            }
            catch
            {
                // POID goes back to IDNull so the caller keeps no ID of a rolled-back row; the
                // exception then goes on to the caller.
                POID = DG.DB.Utils.Basic.IDNull;
                Connection.RollbackTrans(ME_NAME + ".Save", bStarted);
                throw;
            }
            return POID;
        }

        /// <summary>After a module exported the order: records which module sent it and when.</summary>
        public void RunPOExportUpdate(int iExportModuleID, int iPOID)
        {
            // NOW() is evaluated by the database, so ExportDate is the server's time, not the
            // client's.
            SQLString sql = new SQLString("UPDATE POOrders SET ExportModuleID = [@ModuleID], ExportDate = NOW() WHERE POID = [@POID]");
            sql.addInt("ModuleID", iExportModuleID);
            sql.addInt("POID", iPOID);
            Connection.Execute(sql);
        }
    }
}
