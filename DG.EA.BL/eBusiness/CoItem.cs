namespace eBusiness.IC.BL
{
    /// <summary>An inventory item: the kinds of picking and packing lists of a logistics batch.</summary>
    public class CoItem
    {
        public enum PickingPackingListType
        {
            /// <summary>The lines of the batch that still need a transfer.</summary>
            NeedsTransfer = 1,
            /// <summary>All lines the batch made, to be filled automatically.</summary>
            ToAutoFly = 2
        }
    }
}
