namespace DG.EA.BL
{
    /// <summary>The fulfillments of sales orders (SOFulfills).</summary>
    public class CoSOFulfills
    {
        /// <summary>A new, empty fulfillment.</summary>
        public CoSOFulfill Create() { return new CoSOFulfill(); }
    }
}
