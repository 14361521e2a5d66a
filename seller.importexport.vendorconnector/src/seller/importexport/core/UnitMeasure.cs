namespace seller.importexport.core
{
    /// <summary>A unit of measure: its code (e.g. "EA", "BX") and how many base units it holds.</summary>
    public class UnitMeasure
    {
        public UnitMeasure(string machineFacingId, decimal quantity)
        {
            MachineFacingID = machineFacingId;
            Quantity = quantity;
        }

        public string MachineFacingID { get; }
        public decimal Quantity { get; }
        public string Description { get; set; }
    }
}
