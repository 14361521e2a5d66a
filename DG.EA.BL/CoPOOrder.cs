using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A purchase order (POOrders).</summary>
    public class CoPOOrder
    {
        /// <summary>After a module exported the order: records which module sent it and when.</summary>
        public void RunPOExportUpdate(int iExportModuleID, int iPOID)
        {
            SQLString sql = new SQLString("UPDATE POOrders SET ExportModuleID = [@ModuleID], ExportDate = NOW() WHERE POID = [@POID]");
            sql.addInt("ModuleID", iExportModuleID);
            sql.addInt("POID", iPOID);
            Connection.Execute(sql);
        }
    }
}
