using System;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A line of an inventory transfer: the item (and its serial number) going into this line's warehouse, bin and
    /// stock type, out of the source bins in Bins.
    /// </summary>
    public class CoICTransferDetail
    {
        private const string ME_NAME = "CoICTransferDetail";

        public int TransferDetailID = Basic.IDNull;
        public int ItemID = Basic.IDNull;
        public string SerialNumber = "";
        public bool Serialized;
        public double Quantity;
        /// <summary>Where the quantity goes.</summary>
        public int WarehouseID = Basic.IDNull;
        public int WarehouseTypeID = Basic.IDNull;
        public int BinID = Basic.IDNull;
        public int StockTypeID = Basic.IDNull;
        /// <summary>The stock type the quantity leaves.</summary>
        public int SourceStockTypeID = Basic.IDNull;
        public int BranchID = Basic.IDNull;
        public int DivisionID = Basic.IDNull;
        public int BalanceSheetGroupID = Basic.IDNull;
        /// <summary>The fixed asset the line is capitalized into (fixed asset transfers).</summary>
        public int AssetID = Basic.IDNull;
        /// <summary>The account the line's value sits in: the asset's account, else the item's inventory account.</summary>
        public int GLID = Basic.IDNull;
        /// <summary>Where the quantity comes from, bin by bin.</summary>
        public readonly CoCollection<CoICDetailBin> Bins = new CoCollection<CoICDetailBin>();

        /// <summary>Sets the line's account: the fixed asset's account when the line carries an asset, else the item's inventory account.</summary>
        public void SetGLInfo()
        {
            SQLString sql;
            if (AssetID != Basic.IDNull)
            {
                sql = new SQLString("SELECT GLAccountID FROM GLAssets WHERE AssetID = [@AssetID]");
                sql.addInt("AssetID", AssetID);
            }
            else
            {
                sql = new SQLString("SELECT InventoryGLID FROM ICItems WHERE ItemID = [@ItemID]");
                sql.addInt("ItemID", ItemID);
            }
            GLID = Connection.GetSingleDBValueInt(sql);
        }

        /// <summary>Inserts the line under the transfer and posts it: each source bin gives its quantity (it must hold
        /// it), the line's bin takes the line's quantity, and a serialized unit moves to the line's warehouse and bin.</summary>
        internal void Save(int iTransferID)
        {
            SQLStatement st = new SQLStatement("ICTransferDetails");
            st.addInt("TransferID", iTransferID);
            st.addInt("ItemID", ItemID);
            st.addString("SerialNumber", SerialNumber ?? "", 50);
            st.addDouble("Quantity", Quantity);
            st.addID("WarehouseID", WarehouseID);
            st.addID("WarehouseTypeID", WarehouseTypeID);
            st.addID("BinID", BinID);
            st.addID("StockTypeID", StockTypeID);
            st.addID("SourceStockTypeID", SourceStockTypeID);
            st.addID("BranchID", BranchID);
            st.addID("DivisionID", DivisionID);
            st.addID("BalanceSheetGroupID", BalanceSheetGroupID);
            st.addID("AssetID", AssetID);
            st.addID("GLID", GLID);
            TransferDetailID = Connection.ExecuteStatement(st, SQLStatement.StatementType.INSERT, true);

            for (int i = 0; i < Bins.Count; i++)
            {
                CoICDetailBin b = Bins[i];
                if (b.Quantity == 0) continue;
                SQLString sql = new SQLString("SELECT COALESCE(SUM(QtyOnHand), 0) FROM ICItemBins WHERE ItemID = [@ItemID] AND WarehouseID = [@WarehouseID] AND BinID = [@BinID]");
                sql.addInt("ItemID", ItemID);
                sql.addInt("WarehouseID", b.WarehouseID);
                sql.addInt("BinID", b.BinID);
                double dOnHand = Convert.ToDouble(Connection.GetSingleDBValue(sql));
                if (dOnHand < b.Quantity)
                    throw new DG.Exceptions.InformationalException("Bin " + b.Bin + " holds " + dOnHand + " of the item, " + b.Quantity + " are to be transferred.");
                sql = new SQLString("INSERT INTO ICTransferDetailBins (TransferDetailID, WarehouseID, BinID, Quantity) VALUES ([@DetailID], [@WarehouseID], [@BinID], [@Qty])");
                sql.addInt("DetailID", TransferDetailID);
                sql.addInt("WarehouseID", b.WarehouseID);
                sql.addInt("BinID", b.BinID);
                sql.addDouble("Qty", b.Quantity);
                Connection.ExecuteSQLString(sql);
                AddStock(b.WarehouseID, b.BinID, -b.Quantity);
            }
            AddStock(WarehouseID, BinID, Quantity);

            if (Serialized)
            {
                SQLString sql = new SQLString("UPDATE ICSerialNumbers SET WarehouseID = [@WarehouseID], BinID = [@BinID] WHERE ItemID = [@ItemID] AND SerialNumber = [@Serial] AND WarehouseID = [@FromWarehouseID]");
                sql.addInt("WarehouseID", WarehouseID);
                sql.addID("BinID", BinID);
                sql.addInt("ItemID", ItemID);
                sql.addString("Serial", SerialNumber);
                sql.addInt("FromWarehouseID", Bins.Count > 0 ? Bins[0].WarehouseID : WarehouseID);
                if (Connection.ExecuteSQLString(sql) == 0)
                    throw new DG.Exceptions.InformationalException("Serial number " + SerialNumber + " is not in stock where it is transferred from.");
            }
        }

        /// <summary>Adds dQty (negative to take) to the item in the bin and in its warehouse, making the records when missing.</summary>
        private void AddStock(int iWarehouseID, int iBinID, double dQty)
        {
            SQLString sql = new SQLString("UPDATE ICItemBins SET QtyOnHand = QtyOnHand + [@Qty] WHERE ItemID = [@ItemID] AND WarehouseID = [@WarehouseID] AND BinID = [@BinID]");
            sql.addDouble("Qty", dQty);
            sql.addInt("ItemID", ItemID);
            sql.addInt("WarehouseID", iWarehouseID);
            sql.addInt("BinID", iBinID);
            if (Connection.ExecuteSQLString(sql) == 0)
            {
                sql = new SQLString("INSERT INTO ICItemBins (ItemID, WarehouseID, BinID, QtyOnHand) VALUES ([@ItemID], [@WarehouseID], [@BinID], [@Qty])");
                sql.addInt("ItemID", ItemID);
                sql.addInt("WarehouseID", iWarehouseID);
                sql.addInt("BinID", iBinID);
                sql.addDouble("Qty", dQty);
                Connection.ExecuteSQLString(sql);
            }
            sql = new SQLString("UPDATE ICItemWarehouses SET QtyOnHand = QtyOnHand + [@Qty] WHERE ItemID = [@ItemID] AND WarehouseID = [@WarehouseID]");
            sql.addDouble("Qty", dQty);
            sql.addInt("ItemID", ItemID);
            sql.addInt("WarehouseID", iWarehouseID);
            if (Connection.ExecuteSQLString(sql) == 0)
            {
                sql = new SQLString("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, QtyOnHand) VALUES ([@ItemID], [@WarehouseID], [@Qty])");
                sql.addInt("ItemID", ItemID);
                sql.addInt("WarehouseID", iWarehouseID);
                sql.addDouble("Qty", dQty);
                Connection.ExecuteSQLString(sql);
            }
        }
    }
}
