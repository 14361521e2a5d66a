/*
 * Bundles an item row ID, the next xref and price-plan row IDs and a catalog source string into
 * one object with public, mutable fields.
 */
namespace eaAddIns.ItemCatalogImport
{
    #region Using


    #endregion

    internal class ItemLoadContext
    {
        public int itemRowID;
        public int nextXrefRowID;
        public int nextPlanRowID;

        public string catalogSource;

        public ItemLoadContext(int rowID, int xRowID, int pRowID, string source)
        {
            itemRowID = rowID;
            nextXrefRowID = xRowID;
            nextPlanRowID = pRowID;

            catalogSource = source;
        }
    }
}
