namespace DG.EA.BL
{
    /// <summary>Inventory operations of CoConnection.Instance.IC.</summary>
    public class CoICConnection
    {
        /// <summary>A new, unsaved inventory request.</summary>
        public CoICRequest CreateRequest()
        {
            return new CoICRequest();
        }
    }
}
