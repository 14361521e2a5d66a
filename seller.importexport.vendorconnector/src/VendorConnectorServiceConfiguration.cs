/*
 * Mutable settings for the vendor connector: the service endpoint, the dealer credentials sent
 * with every call, and two default item settings.
 */
namespace seller.importexport.vendorconnector
{
    public class VendorConnectorServiceConfiguration
    {
        public string VendorConnectorUrl { get; set; } = "https://vc.fenrara.com/vendorconnector.asmx";

        public string DealerAuthToken { get; set; } = "";

        public string DealerPassKey { get; set; } = "";

        public string DefaultFreightItem { get; set; } = "";

        public string DefaultMiscItem { get; set; } = "";
    }
}
