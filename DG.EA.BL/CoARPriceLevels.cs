using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The A/R price levels (ARPriceLevels).</summary>
    public class CoARPriceLevels
    {
        /// <summary>The ID of the level with this code; IDNull when there is none.</summary>
        public static int GetIDForNumber(string sPriceLevel)
        {
            SQLString sql = new SQLString("SELECT PriceLevelID FROM ARPriceLevels WHERE PriceLevel = [@PriceLevel]");
            sql.addString("PriceLevel", sPriceLevel);
            return Connection.GetSingleDBValueInt(sql);
        }
    }
}
