using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Accounts receivable operations of CoConnection.Instance.AR.</summary>
    public class CoARConnection
    {
        /// <summary>Receivables post into the G/L post period.</summary>
        public int GetPostPeriod() { return CoConnection.Instance.GL.GetPostPeriod(); }

        /// <summary>Puts a customer on hold or takes it off (ARCustomers.OnHold).</summary>
        public void SetCustomerHoldStatus(int iCustomerID, bool bOnHold)
        {
            SQLString sql = new SQLString("UPDATE ARCustomers SET OnHold = [@OnHold] WHERE CustomerID = [@CustomerID]");
            sql.addInt("OnHold", bOnHold ? 1 : 0);
            sql.addInt("CustomerID", iCustomerID);
            Connection.Execute(sql);
        }
    }
}
