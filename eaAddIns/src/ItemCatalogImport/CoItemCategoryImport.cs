/*
 * Static helpers support a catalog import: lookups turn unit, item and vendor text numbers into
 * IDs or business records, one routine adds a missing unit of measure, one deactivates an item,
 * and five routines fill a WinForms combo box from an active-rows query. Combo entries are
 * ItemCategoryImportComboEntry objects that pair a row ID with display text, so callers read the
 * ID back from the selected item. Each fill routine clears the box first and then preselects the
 * row that matches the expected value, or leaves nothing selected.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;

namespace eaAddIns.ItemCatalogImport
{
    /// <summary>
    /// Combo box item whose ToString returns the text, which is what ComboBox displays, while the
    /// row ID travels with it for later use.
    /// </summary>
    public class ItemCategoryImportComboEntry
    {
        private int _id;
        private string _text;

        public int ID
        {
            get { return _id; }
        }

        public string Text
        {
            get { return _text; }
        }

        public ItemCategoryImportComboEntry(int id, string text)
        {
            _id = id;
            _text = text;
        }

        public override string ToString()
        {
            return _text;
        }
    }

    //Used to hold Shared functions for use with data access
    class DatabaseHelper
    {


        #region Database Access Functions

        #region "Added and Deactivated"
        #region "UOM"
        /// <summary>
        /// Returns true only when a new unit row was written; if any ICUnits row already has this
        /// TextID, nothing changes. The ID is concatenated into the SQL, so single quotes are
        /// doubled, and a null ID is counted as an empty string.
        /// </summary>
        public static bool UnitOfMeasureAdded(string UOMID)
        {
            bool blRtn = false;

            if (DG.DB.Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICUnits WHERE TextID='" + (UOMID ?? string.Empty).Replace("'", "''") + "'") == 0)
            {
                DG.EA.BL.CoICUnit unitOfMeasureRecord;

                unitOfMeasureRecord = new DG.EA.BL.CoICUnit();
                unitOfMeasureRecord.TextID = UOMID;
                unitOfMeasureRecord.Description = UOMID;
                unitOfMeasureRecord.UnitType = "C";
                unitOfMeasureRecord.Active = true;
                unitOfMeasureRecord.Save();

                blRtn = true;
            }
            return blRtn;
        }

        #endregion

        #region "Item"
        /// <summary>
        /// Returns true only when an existing item was found active and then saved as inactive; an
        /// unknown number or an already inactive item returns false and writes nothing.
        /// </summary>
        public static bool ItemDeactivated(string itemNumber)
        {
            bool blRtn = false;
            int itemID;

            itemID = DG.EA.BL.CoICItem.GetIDForNumber(itemNumber);

            if (itemID != DG.DB.Utils.Basic.IDNull)
            {
                DG.EA.BL.CoICItem itemRecord;

                itemRecord = DG.EA.BL.CoConnection.Instance.IC.Items[itemID];
                if (itemRecord.Active)
                {
                    itemRecord.Active = false;
                    itemRecord.Save();

                    blRtn = true;
                }
            }
            return blRtn;
        }

        /// <summary>
        /// Looks the item up by number and falls back to a newly created record when the collection
        /// returns null, so callers get either the stored item or a new one to fill.
        /// </summary>
        public static DG.EA.BL.CoICItem GetItemRecord(string itemNumber)
        {

            DG.EA.BL.CoICItem itemRecord = null;
            int itemID = DG.EA.BL.CoICItem.GetIDForNumber(itemNumber);

            itemRecord = DG.EA.BL.CoConnection.Instance.IC.Items[itemID];

            if (itemRecord == null)
            {
                itemRecord = DG.EA.BL.CoConnection.Instance.IC.Items.Create();
            }

            return itemRecord;
        }

        #endregion
        #region UOM
        /// <summary>
        /// Returns IDNull when the query reports no result; the unit text is bound as a parameter
        /// rather than concatenated.
        /// </summary>
        public static int UOMID(string UOM)
        {
            int iRetVal = DG.DB.Utils.Basic.IDNull;

            DG.DB.Results rs = null;

            try
            {
                DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT ID FROM ICUnits WHERE TextID=[@UOM]");
                sqlString.addString("@UOM", UOM);

                if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
                {
                    // Only the current row's ID is read, so when several units share the text the
                    // first row returned wins.
                    iRetVal = rs.FieldValueID("ID");
                }
            }
            finally
            {
                // Runs even if reading the field throws, so the result set is not left open.
                DG.DB.Connection.CloseResults(rs);
            }
            return iRetVal;
        }
        #endregion
        #region Vendor
        public static int CatalogVendorID(string vendorNumber)
        {
            return DG.EA.BL.CoAPVendor.GetIDForNumber(vendorNumber);
        }
        #endregion


        #endregion // Added and Deactivated
        #endregion // Database Access Functions

        #region Fill (Outcost, Item Category, Inventory, Sales, Vendor)

        /// <summary>
        /// append all values from ICOutCostGroups to a combo box
        /// </summary>
        public static void PopulateOutcostGroupCB(System.Windows.Forms.ComboBox control, int expected)
        {
            // Only active groups are listed, in ID order, and the Description column becomes the
            // display text.
            DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT OutCostGroupID, OutCostGroup, Description FROM ICOutCostGroups WHERE Active=1 ORDER BY OutCostGroupID");

            int iSelectedIndex = -1;

            DG.DB.Results rs;

            control.Items.Clear();
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    int id = rs.FieldValueID("OutCostGroupID");

                    // Items.Count before the Add equals the index the new entry will take, so the
                    // third row read matches at index 2.
                    if (expected == id)
                        iSelectedIndex = control.Items.Count;

                    control.Items.Add(new ItemCategoryImportComboEntry(id, rs.FieldValueString("Description")));

                    rs.MoveNext();
                }
            }
            // Reached whether or not the query succeeded, but skipped if an exception escapes the
            // loop.
            DG.DB.Connection.CloseResults(rs);

            // Stays -1 when no row matched, which leaves the box with no selection.
            control.SelectedIndex = iSelectedIndex;
        }

        /// <summary>
        /// append all values from ICCategories to a combo box
        /// </summary>
        public static void PopulateItemCategoryCB(System.Windows.Forms.ComboBox control, int expected)
        {

            // Active categories only, ordered by ID, and the Category column is shown.
            DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT CategoryID, Category FROM ICCategories WHERE Active=1 ORDER BY CategoryID");

            int iSelectedIndex = -1;

            DG.DB.Results rs;

            control.Items.Clear();
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    int id = rs.FieldValueID("CategoryID");

                    // Same index trick as the other fill routines: the count before adding is the
                    // new entry's position.
                    if (expected == id)
                        iSelectedIndex = control.Items.Count;

                    control.Items.Add(new ItemCategoryImportComboEntry(id, rs.FieldValueString("Category")));

                    rs.MoveNext();
                }
            }
            DG.DB.Connection.CloseResults(rs);

            // An inactive or unknown expected ID leaves the box unselected.
            control.SelectedIndex = iSelectedIndex;
        }

        /// <summary>
        /// append all values from ICInventoryCodes to a combo box
        /// </summary>
        public static void PopulateInventoryCodeCB(System.Windows.Forms.ComboBox control, int expected)
        {

            // Active inventory codes only, in ID order, and the code text is shown.
            DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT InventoryCodeID, InventoryCode FROM ICInventoryCodes WHERE Active=1 ORDER BY InventoryCodeID");

            int iSelectedIndex = -1;

            DG.DB.Results rs;

            control.Items.Clear();
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    int id = rs.FieldValueID("InventoryCodeID");

                    if (expected == id)
                        iSelectedIndex = control.Items.Count;

                    control.Items.Add(new ItemCategoryImportComboEntry(id, rs.FieldValueString("InventoryCode")));

                    rs.MoveNext();
                }
            }
            DG.DB.Connection.CloseResults(rs);

            // -1 means no selection when the expected ID was not found among active rows.
            control.SelectedIndex = iSelectedIndex;
        }

        /// <summary>
        /// append all values from IC SalesCodes to a combo box
        /// </summary>
        public static void PopulateSalesCodeCB(System.Windows.Forms.ComboBox control, int expected)
        {
       
            // Active sales codes only, in ID order, and the code text is shown.
            DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT SalesCodeID, SalesCode FROM ICSalesCodes WHERE Active=1 ORDER BY SalesCodeID");

            int iSelectedIndex = -1;

            DG.DB.Results rs;

            control.Items.Clear();
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    int id = rs.FieldValueID("SalesCodeID");

                    if (expected == id)
                        iSelectedIndex = control.Items.Count;

                    control.Items.Add(new ItemCategoryImportComboEntry(id, rs.FieldValueString("SalesCode")));

                    rs.MoveNext();
                }
            }
            DG.DB.Connection.CloseResults(rs);

            // A zero or IDNull expected value selects nothing unless a row carries that ID.
            control.SelectedIndex = iSelectedIndex;
        }

        /// <summary>
        /// append all values from APVendors to a combo box
        /// </summary>
        public static void PopulateItemVendorCB(System.Windows.Forms.ComboBox control, string expected)
        {

            // Vendors are matched on their number text rather than their ID, and that number is
            // also the display text.
            DG.DB.SQLString sqlString = new DG.DB.SQLString("SELECT VendorID, VendorNumber FROM APVendors WHERE Active=1 ORDER BY VendorID");

            int iSelectedIndex = -1;

            DG.DB.Results rs;

            control.Items.Clear();
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sqlString, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    int id = rs.FieldValueID("VendorID");

                    string test = rs.FieldValueString("VendorNumber");

                    // Uses string equality, so a null expected value never matches; if two rows
                    // share a number, the later one is selected.
                    if (expected == test)
                        iSelectedIndex = control.Items.Count;

                    control.Items.Add(new ItemCategoryImportComboEntry(id, test));

                    rs.MoveNext();
                }
            }
            DG.DB.Connection.CloseResults(rs);

            // No match leaves the box with no selection.
            control.SelectedIndex = iSelectedIndex;
        }

        #endregion 
    }
}
