namespace DG.Utils.Ext
{
    /// <summary>Null tests that read as members (they work on a null reference too).</summary>
    public static class ObjectExtensions
    {
        /// <summary>True when o refers to an object.</summary>
        public static bool IsNotNull(this object o)
        {
            return o != null;
        }
    }
}
