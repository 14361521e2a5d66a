namespace DG.EA.BL
{
    /// <summary>Inventory operations of CoConnection.Instance.IC.</summary>
    public class CoICConnection
    {
        /// <summary>A new, unsaved inventory request.</summary>
        /// <summary>Inventory posts into the G/L post period.</summary>
        public int GetPostPeriod() { return CoConnection.Instance.GL.GetPostPeriod(); }

        public CoICRequest CreateRequest()
        {
            return new CoICRequest();
        }
    }
}
