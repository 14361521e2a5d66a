/*
 * Wraps the service client so callers never pass credentials: each method forwards its own
 * arguments together with the dealer auth token and pass key from the configuration. The client is
 * created in the constructor and given its timeout and endpoint there, and Dispose releases it.
 */
using seller.importexport.vendorconnector.interfaces;
using seller.importexport.vendorconnector.com.fenrara.vc;
using System;

namespace seller.importexport.vendorconnector
{
    public class VendorConnectorWrapper : IVendorConnectorWrapper, IDisposable
    {
        private VendorConnectorService _VendorConnector { get; }
        private VendorConnectorServiceConfiguration _Configuration { get; }

        public VendorConnectorWrapper(VendorConnectorServiceConfiguration configuration)
        {
            _VendorConnector = new VendorConnectorService();
            // Timeout and Url are set once here. The URL is copied now, so changing
            // VendorConnectorUrl on the configuration afterwards does not move this wrapper, while
            // the token and pass key are read on each call and do follow changes.
            _VendorConnector.Timeout = 300000;
            _Configuration = configuration;
            // A null configuration throws NullReferenceException here.
            _VendorConnector.Url = _Configuration.VendorConnectorUrl;
        }

        public ShippingCarrier[] getShipMethodsForVendors()
        {
            return _VendorConnector.getShipMethodsForVendors(_Configuration.DealerAuthToken, _Configuration.DealerPassKey);
        }

        public string getVendorList()
        {
            return _VendorConnector.getVendorList(_Configuration.DealerAuthToken, _Configuration.DealerPassKey);
        }

        public string getVendorListByFunction(string functionName)
        {
            return _VendorConnector.getVendorListByFunction(_Configuration.DealerAuthToken, _Configuration.DealerPassKey, functionName);
        }

        public PriceAndAvailabilityData[] getVendorPricing(string vendorname, ItemNumberData[] items)
        {
            return _VendorConnector.getVendorPricing(_Configuration.DealerAuthToken, _Configuration.DealerPassKey, vendorname, items);
        }

        public PurchaseReceiptAndVoucher[] getVendorInvoicesByDate(string vendorname, DateTime from, DateTime to)
        {
            return _VendorConnector.getVendorInvoicesByDate(_Configuration.DealerAuthToken, _Configuration.DealerPassKey, vendorname, from, to);
        }

        public PurchaseReceiptAndVoucher[] getVendorShippingReceiptsByDate(string vendorname, DateTime from, DateTime to)
        {
            return _VendorConnector.getVendorShippingReceiptsByDate(_Configuration.DealerAuthToken, _Configuration.DealerPassKey, vendorname, from, to);
        }

        public OrderResult placeVendorOrder(string vendorname, VendorOrder order)
        {
            return _VendorConnector.placeVendorOrder(_Configuration.DealerAuthToken, _Configuration.DealerPassKey, vendorname, order);
        }

        public void Dispose()
        {
            // Disposing releases only the service client; the configuration object is left
            // untouched because it belongs to whoever supplied it.
            _VendorConnector.Dispose();
        }
    }
}
