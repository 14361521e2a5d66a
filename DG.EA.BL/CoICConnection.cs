namespace DG.EA.BL
{
    /// <summary>Inventory operations of CoConnection.Instance.IC.</summary>
    public class CoICConnection
    {
        /// <summary>A new, unsaved inventory request.</summary>
        /// <summary>Inventory posts into the G/L post period.</summary>
        public int GetPostPeriod() { return CoConnection.Instance.GL.GetPostPeriod(); }

        /// <summary>The inventory items, by ID.</summary>
        public CoICItems Items { get { return _items; } }
        private readonly CoICItems _items = new CoICItems();

        public CoICRequest CreateRequest()
        {
            return new CoICRequest();
        }

        /// <summary>A new source bin of a document line.</summary>
        public CoICDetailBin CreateDetailBin()
        {
            return new CoICDetailBin();
        }
    }
}
