namespace DG.EA.BL
{
    /// <summary>Report preferences.</summary>
    public class CoPreferences
    {
        /// <summary>What a picking list lists: the lines of a sales order (its shipment).</summary>
        public enum REPORT_PICK_LIST_TYPE_ENUM
        {
            Order = 1
        }
    }
}
