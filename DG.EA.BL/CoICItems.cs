using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The inventory items (ICItems), as CoConnection.Instance.IC.Items.</summary>
    public class CoICItems
    {
        /// <summary>The item with this ID; null when there is none.</summary>
        public CoICItem this[int iItemID]
        {
            get
            {
                if (iItemID == DG.DB.Utils.Basic.IDNull)
                    return null;
                SQLString sql = new SQLString("SELECT COUNT(*) FROM ICItems WHERE ItemID = [@ID]");
                sql.addInt("ID", iItemID);
                if (Connection.GetSingleDBValueInt(sql) == 0)
                    return null;
                return CoICItem.Load(iItemID);
            }
        }

        /// <summary>A new, unsaved item.</summary>
        public CoICItem Create()
        {
            return new CoICItem();
        }
    }
}
