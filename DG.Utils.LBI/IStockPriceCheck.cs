namespace DG.Utils.LBI
{
    /// <summary>Price and availability check side of a module.</summary>
    public interface IStockPriceCheck
    {
        StockPriceCheckInfo CheckPriceForItem(string sConnectString, int iExportModuleID, int iItemID, int iVendorID);
        StockPriceCheckInfo[] CheckPricesForVendor(string sConnectString, int iExportModuleID, int iVendorID);
    }
}
