using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Works out the selling price of a document line: the item's price of the customer's price level
    /// (ICItemPrices), else its default price (ICItems.DefaultPrice when enabled), times the conversion factor.
    /// ComputePrice writes it to the line it belongs to.
    /// </summary>
    public class CoPriceManager
    {
        private readonly Action<currency> _fnSetPrice;
        private int _iItemID = DG.DB.Utils.Basic.IDNull;
        private int _iPriceLevelID = DG.DB.Utils.Basic.IDNull;
        private double _dConvFactor = 1;

        public CoPriceManager(Action<currency> fnSetPrice)
        {
            _fnSetPrice = fnSetPrice;
        }

        public void SetInfo(int iItemID, string sUnit, int iPriceLevelID, double dConvFactor, double dQuantity, int iCustomerID, DateTime dtDate)
        {
            _iItemID = iItemID;
            _iPriceLevelID = iPriceLevelID;
            _dConvFactor = dConvFactor == 0 ? 1 : dConvFactor;
        }

        public currency ComputePrice()
        {
            object o = null;
            if (_iPriceLevelID != DG.DB.Utils.Basic.IDNull)
            {
                SQLString sql = new SQLString("SELECT Price FROM ICItemPrices WHERE ItemID = [@ItemID] AND PriceLevel = [@Level]");
                sql.addInt("ItemID", _iItemID);
                sql.addString("Level", _iPriceLevelID.ToString());
                o = Connection.GetSingleDBValue(sql);
            }
            if (o == null || o is DBNull)
            {
                SQLString sql = new SQLString("SELECT CASE WHEN EnableDefaultPrice = 1 THEN DefaultPrice ELSE 0 END FROM ICItems WHERE ItemID = [@ItemID]");
                sql.addInt("ItemID", _iItemID);
                o = Connection.GetSingleDBValue(sql);
            }
            currency cPrice = (o == null || o is DBNull) ? 0 : Convert.ToDecimal(o) * (decimal)_dConvFactor;
            _fnSetPrice(cPrice);
            return cPrice;
        }
    }
}
