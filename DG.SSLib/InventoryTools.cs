namespace DG.SSLib
{
    public static class InventoryTools
    {
        /// <summary>Empties the count sheet's rows (its headers stay).</summary>
        public static void ResetSheet()
        {
            Common.ClearSheet();
        }
    }
}
