/*
 * Loads and saves an inventory item together with its vendors, units and prices. Load reads the
 * ICItems row and then the vendor rows, and lets the unit and price collections load themselves.
 * Save writes the item row first, so a new item has its ID before its child rows are written with
 * that ID, all inside one transaction. SalesCode and InventoryCode query their rows anew on every
 * access instead of holding them.
 */
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>An inventory item (ICItems) with its vendors (ICItemVendors), selling units (ICItemUnits) and prices (ICItemPrices).</summary>
    public class CoICItem
    {
        /// <summary>
        /// Prefix of the transaction name used in Save.
        /// </summary>
        private const string ME_NAME = "CoICItem";

        /// <summary>
        /// IDNull marks an item that is not yet stored. Save inserts when ItemID holds IDNull and
        /// updates otherwise.
        /// </summary>
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public string Item = "";
        public bool Serialized;
        /// <summary>
        /// Readonly, so the collection can be filled but not replaced. Load adds to it and Save
        /// writes each vendor.
        /// </summary>
        public readonly CoCollection<CoICItemVendor> Vendors = new CoCollection<CoICItemVendor>();
        public string Description = "";
        public string OEMNumber = "";
        public int UMID = DG.DB.Utils.Basic.IDNull;
        public currency Cost;
        public string RoundPrice = "";
        public currency PriceAdjustment;
        public double Weight;
        public int WeightUMID = DG.DB.Utils.Basic.IDNull;
        public string BarCode = "";
        public int OutCostGroupID = DG.DB.Utils.Basic.IDNull;
        public int CategoryID = DG.DB.Utils.Basic.IDNull;
        public int InventoryCodeID = DG.DB.Utils.Basic.IDNull;
        public int SalesCodeID = DG.DB.Utils.Basic.IDNull;
        public bool Active = true;
        public readonly CoICItemUnits Units = new CoICItemUnits();
        public readonly CoICItemPrices Prices = new CoICItemPrices();
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlag;
        /// <summary>The price used when no price level has one; only when EnableDefaultPrice.</summary>
        public double DefaultPrice;
        public bool EnableDefaultPrice;
        /// <summary>The item's sales code (departments and G/L accounts of its sales).</summary>
        public CoICSalesCode SalesCode { get { return CoICSalesCode.Load(SalesCodeID); } }
        /// <summary>The item's inventory code (the G/L account its stock is held in).</summary>
        public CoICInventoryCode InventoryCode { get { return CoICInventoryCode.Load(InventoryCodeID); } }

        /// <summary>The ID of the item with this number; IDNull when there is none.</summary>
        public static int GetIDForNumber(string sItem)
        {
            SQLString sql = new SQLString("SELECT ItemID FROM ICItems WHERE Item = [@Item]");
            // The item number is matched exactly as given, without trimming.
            sql.addString("Item", sItem);
            return Connection.GetSingleDBValueInt(sql);
        }

        public static CoICItem Load(int iItemID)
        {
            // ItemID is set before the query, so a missing row still gives an object that carries
            // this ID and default values in its other fields.
            CoICItem o = new CoICItem { ItemID = iItemID };
            SQLString sql = new SQLString("SELECT Item, Serialized, Description, OEMNumber, UMID, Cost, RoundPrice, PriceAdjustment, Weight, WeightUMID, BarCode, " +
                "OutCostGroupID, CategoryID, InventoryCodeID, SalesCodeID, Active, TaxFlagID, TaxFlag, DefaultPrice, EnableDefaultPrice FROM ICItems WHERE ItemID = [@ID]");
            sql.addInt("ID", iItemID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                {
                    o.Item = rs.NZFieldValueString("Item");
                    o.Serialized = rs.NZFieldValueBool("Serialized");
                    o.Description = rs.NZFieldValueString("Description");
                    o.OEMNumber = rs.NZFieldValueString("OEMNumber");
                    o.UMID = rs.NZFieldValueID("UMID");
                    o.Cost = rs.NZFieldValueCurrency("Cost");
                    o.RoundPrice = rs.NZFieldValueString("RoundPrice");
                    o.PriceAdjustment = rs.NZFieldValueCurrency("PriceAdjustment");
                    o.Weight = rs.NZFieldValueDouble("Weight");
                    o.WeightUMID = rs.NZFieldValueID("WeightUMID");
                    o.BarCode = rs.NZFieldValueString("BarCode");
                    o.OutCostGroupID = rs.NZFieldValueID("OutCostGroupID");
                    o.CategoryID = rs.NZFieldValueID("CategoryID");
                    o.InventoryCodeID = rs.NZFieldValueID("InventoryCodeID");
                    o.SalesCodeID = rs.NZFieldValueID("SalesCodeID");
                    o.Active = rs.NZFieldValueBool("Active");
                    o.TaxFlagID = rs.NZFieldValueID("TaxFlagID");
                    o.TaxFlag = rs.NZFieldValueInt("TaxFlag");
                    o.DefaultPrice = rs.NZFieldValueDouble("DefaultPrice");
                    o.EnableDefaultPrice = rs.NZFieldValueBool("EnableDefaultPrice");
                }
            }
            finally { Connection.CloseResults(rs); }
            // rs is reused after the first CloseResults. Vendors come back in ItemVendorID order.
            sql = new SQLString("SELECT ItemVendorID, VendorID, VendorItemNumber, Cost, PurchaseUM, ConvFactor FROM ICItemVendors WHERE ItemID = [@ID] ORDER BY ItemVendorID");
            sql.addInt("ID", iItemID);
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        o.Vendors.Add(new CoICItemVendor
                        {
                            ItemVendorID = rs.FieldValueID("ItemVendorID"),
                            VendorID = rs.FieldValueInt("VendorID"),
                            VendorItemNumber = rs.NZFieldValueString("VendorItemNumber"),
                            Cost = rs.NZFieldValueCurrency("Cost"),
                            PurchaseUM = rs.NZFieldValueString("PurchaseUM"),
                            ConvFactor = rs.NZFieldValueDouble("ConvFactor")
                        });
            }
            finally { Connection.CloseResults(rs); }
            // Units and prices are filled by their own collections from the item's ID, after the
            // vendors.
            o.Units.Load(iItemID);
            o.Prices.Load(iItemID);
            return o;
        }

        /// <summary>
        /// Inserts a new item (ItemID then holds its ID) or updates this one, then writes its units, vendors and
        /// prices, all in one transaction.
        /// </summary>
        public void Save()
        {
            bool bStarted = false;
            // One transaction spans the item row and all child rows. A failure anywhere rolls all
            // of them back and rethrows.
            Connection.BeginTrans(ME_NAME + ".Save", ref bStarted);
            try
            {
                SQLStatement st = new SQLStatement("ICItems");
                st.addString("Item", Item);
                st.addString("Description", Description);
                st.addString("OEMNumber", OEMNumber);
                st.addID("UMID", UMID);
                st.addCurrency("Cost", Cost);
                st.addString("RoundPrice", RoundPrice);
                st.addCurrency("PriceAdjustment", PriceAdjustment);
                st.addDouble("Weight", Weight);
                st.addID("WeightUMID", WeightUMID);
                st.addString("BarCode", BarCode);
                st.addID("OutCostGroupID", OutCostGroupID);
                st.addID("CategoryID", CategoryID);
                st.addID("InventoryCodeID", InventoryCodeID);
                st.addID("SalesCodeID", SalesCodeID);
                st.addBool("Serialized", Serialized);
                st.addBool("Active", Active);
                st.addID("TaxFlagID", TaxFlagID);
                st.addInt("TaxFlag", TaxFlag);
                st.addDouble("DefaultPrice", DefaultPrice);
                st.addBool("EnableDefaultPrice", EnableDefaultPrice);
                if (ItemID == DG.DB.Utils.Basic.IDNull)
                {
                    // A new item takes its generated ID here. This must happen before the child
                    // saves below, which store ItemID with their rows.
                    ItemID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                }
                else
                {
                    // Where is replaced rather than appended to, so the update touches only this
                    // item's row.
                    st.Where = new SQLString("ItemID = [@ItemID]");
                    st.Where.addInt("ItemID", ItemID);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
                }
                foreach (CoICItemVendor v in Vendors)
                    v.Save(ItemID);
                Units.Save(ItemID);
                Prices.Save(ItemID);
                Connection.CommitTrans(ME_NAME + ".Save", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans(ME_NAME + ".Save", bStarted);
                throw;
            }
        }
    }
}
