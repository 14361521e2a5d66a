namespace DG.EA.BL
{
    /// <summary>The ship-tos of a fulfillment: the order's own.</summary>
    public class CoSOFulfillShipTos
    {
        public CoSOFulfillShipTo DefaultShipTo = new CoSOFulfillShipTo();
    }
}
