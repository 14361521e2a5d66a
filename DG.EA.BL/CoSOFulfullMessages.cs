using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The messages of a sales order of one kind (SOMessages.TypeID).</summary>
    public class CoSOFulfullMessages : CoCollection<CoSOFulfullMessage>
    {
        public enum EnumType : byte
        {
            FulfullOrder = 1
        }

        /// <summary>Loads the order's messages of the kind, oldest first; true when there is one.</summary>
        public bool LoadOtherMessages(int iSOID, byte bytType)
        {
            Clear();
            SQLString sql = new SQLString("SELECT Message FROM SOMessages WHERE SOID = [@SOID] AND TypeID = [@TypeID] ORDER BY MessageID");
            sql.addInt("SOID", iSOID);
            sql.addInt("TypeID", bytType);
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        Add(new CoSOFulfullMessage { Message = rs.NZFieldValueString("Message") });
            }
            finally { Connection.CloseResults(rs); }
            return Count > 0;
        }
    }
}
