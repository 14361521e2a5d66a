namespace DG.Utils.UI
{

    using System.Windows.Forms;

    /// <summary>Enums for our collection of items</summary>
    public class CoLVCollectionEnums
    {
        /// <summary>
        /// Message codes for a list collection's operations; the numeric values are fixed by their
        /// assignments here.
        /// </summary>
        public enum COLVC_MSG
        {
            lvcAdd = 0,
            lvcUpdate = 1,
            lvcRemove = 2,
            lvcLoadHeaderRow = 3,
            lvcLoadRow = 4,
            lvcIndexByID = 5,
            lvcGetID = 6,
        }
    }
}
