using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Where a fulfillment ships to: its tax code and the freight charged (and what it cost).</summary>
    public class CoSOFulfillShipTo
    {
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public currency Freight;
        public currency FreightCost;
    }
}
