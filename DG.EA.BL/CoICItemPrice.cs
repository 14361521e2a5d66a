using DG.DB;

namespace DG.EA.BL
{
    /// <summary>An item's price on one A/R price level (ICItemPrices); PriceLevel is the level's code.</summary>
    public class CoICItemPrice
    {
        public int ItemPriceID = DG.DB.Utils.Basic.IDNull;
        public int PriceLevelID = DG.DB.Utils.Basic.IDNull;
        public string PriceLevel = "";
        public string Method = "";
        public currency Price;
    }
}
