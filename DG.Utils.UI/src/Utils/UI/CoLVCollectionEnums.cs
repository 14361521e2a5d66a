/*
 * Declares message codes 0 through 6 for operations on a list-view item collection, plus extra
 * names bound to those same codes.
 */
namespace DG.Utils.UI
{

    using System.Windows.Forms;

    /// <summary>Enums for our collection of items</summary>
    public class CoLVCollectionEnums
    {
        public enum COLVC_MSG
        {
            lvcAdd = 0,
            lvcUpdate = 1,
            lvcRemove = 2,
            lvcLoadHeaderRow = 3,
            lvcLoadRow = 4,
            lvcIndexByID = 5,
            lvcGetID = 6,
            // Spellings callers use.
            Add = lvcAdd, COLVC_ADD = lvcAdd, COLVC_MSG_ADDCOLTOINDEX = lvcAdd,
            /// <summary>
            /// Each alias has the same number as its base member, so a switch can use only one name
            /// per value, and ToString may return either name.
            /// </summary>
            LVAddUpdate = lvcUpdate, COLVC_LOADROW = lvcUpdate, COLVC_MSG_LOADROW = lvcUpdate,
            Remove = lvcRemove, COLVC_INSERT = lvcRemove, COLVC_MSG_REMOVEROW = lvcRemove,
            Init = lvcLoadHeaderRow, COLVC_INIT = lvcLoadHeaderRow, COLVC_MSG_LIST_INIT = lvcLoadHeaderRow,
            LVAdd = lvcLoadRow, COLVC_ADDROW = lvcLoadRow, COLVC_MSG_ADDROW = lvcLoadRow,
            IndexByID = lvcIndexByID, COLVC_GET_INDEX_BY_ID = lvcIndexByID,
            GetID = lvcGetID, COLVC_GET_ID = lvcGetID,
        }
    }
}
