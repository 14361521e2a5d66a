using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A sales code (ICSalesCodes): the department and G/L accounts sales of its items post to.</summary>
    public class CoICSalesCode
    {
        public int SalesCodeID = DG.DB.Utils.Basic.IDNull;
        public int SalesDeptID = DG.DB.Utils.Basic.IDNull;
        public int SalesGLID = DG.DB.Utils.Basic.IDNull;
        public int UnearnedRevenueGLID = DG.DB.Utils.Basic.IDNull;
        public int CostOfGoodsGLID = DG.DB.Utils.Basic.IDNull;
        public int CostOfGoodsAppliedGLID = DG.DB.Utils.Basic.IDNull;

        /// <summary>The sales code with this ID; an empty one (all IDNull) when there is none.</summary>
        public static CoICSalesCode Load(int iSalesCodeID)
        {
            CoICSalesCode o = new CoICSalesCode();
            SQLString sql = new SQLString("SELECT * FROM ICSalesCodes WHERE SalesCodeID = [@ID]");
            sql.addInt("ID", iSalesCodeID);
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    o.SalesCodeID = iSalesCodeID;
                    o.SalesDeptID = rs.NZFieldValueID("SalesDeptID");
                    o.SalesGLID = rs.NZFieldValueID("SalesGLID");
                    o.UnearnedRevenueGLID = rs.NZFieldValueID("UnearnedRevenueGLID");
                    o.CostOfGoodsGLID = rs.NZFieldValueID("CostOfGoodsGLID");
                    o.CostOfGoodsAppliedGLID = rs.NZFieldValueID("CostOfGoodsAppliedGLID");
                }
            }
            finally { Connection.CloseResults(rs); }
            return o;
        }
    }
}
