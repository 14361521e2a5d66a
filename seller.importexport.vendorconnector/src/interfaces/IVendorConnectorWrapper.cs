/*
 * Declares the disposable set of remote calls used here: vendor lists, ship methods, pricing,
 * order placement, and invoice and receipt queries over a date range.
 */
using seller.importexport.vendorconnector.com.fenrara.vc;
using System;
using System.Linq;

namespace seller.importexport.vendorconnector.interfaces
{
    public interface IVendorConnectorWrapper
        : IDisposable
    {
        ShippingCarrier[] getShipMethodsForVendors();
        /// <summary>
        /// Returns vendors as one comma-separated string, which the shown callers split into
        /// sellers.
        /// </summary>
        string getVendorList();
        string getVendorListByFunction(string functionName);
        PriceAndAvailabilityData[] getVendorPricing(string vendorname, ItemNumberData[] items);
        OrderResult placeVendorOrder(string vendorname, VendorOrder order);
        PurchaseReceiptAndVoucher[] getVendorInvoicesByDate(string vendorname, DateTime from, DateTime to);
        PurchaseReceiptAndVoucher[] getVendorShippingReceiptsByDate(string vendorname, DateTime from, DateTime to);
    }
}
