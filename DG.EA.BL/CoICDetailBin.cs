namespace DG.EA.BL
{
    /// <summary>The part of a line's quantity bound for one warehouse, with what the order line already had there.</summary>
    public class CoICDetailBin
    {
        public int WarehouseID;
        public double OrigQuantity;
        public double CanceledQty;
        public double ReceivedQty;
        public double Quantity;
        /// <summary>A sales order line's bin: what of it is back-ordered and its out cost (OverrideOutCost keeps a cost set by hand).</summary>
        public double BackOrderedQty;
        public bool OverrideOutCost;
        public DG.DB.currency OutCost;
        /// <summary>The bin within the warehouse (ICBins); Populate reads its name and stock type.</summary>
        public int BinID;
        public string Bin = "";
        public int StockTypeID;

        /// <summary>Reads the bin's name and stock type (ICBins).</summary>
        public void Populate()
        {
            DG.DB.SQLString sql = new DG.DB.SQLString("SELECT Bin, StockTypeID FROM ICBins WHERE BinID = [@BinID]");
            sql.addInt("BinID", BinID);
            DG.DB.Results rs;
            if (DG.DB.Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                Bin = rs.NZFieldValueString("Bin");
                StockTypeID = rs.NZFieldValueInt("StockTypeID");
            }
            DG.DB.Connection.CloseResults(rs);
        }
    }
}
