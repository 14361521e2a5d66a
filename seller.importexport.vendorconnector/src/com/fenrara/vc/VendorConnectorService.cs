/*
 * Sends calls to a SOAP web service over HTTP through SoapHttpClientProtocol and turns the replies
 * into the data classes of this namespace. Every operation follows one pattern: its attribute
 * names the SOAP action and the wrapped literal style, Invoke serializes the argument array into a
 * request element named after the operation and blocks until the reply arrives, and the method
 * casts the first result. The dealer token and pass key go with each call and the client keeps no
 * session, so once Url is set the calls may come in any order.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Client of the VendorConnector SOAP service (document/literal), with the operations this assembly
    /// calls. The address is set through Url.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VendorConnectorSoap", Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorConnectorService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public VendorConnectorService() {
            // Url starts at one fixed address; assign Url after construction to reach another
            // endpoint, since every Invoke posts to its current value.
            this.Url = "https://vc.fenrara.com/vendorconnector.asmx";
        }
        
        /// <summary>
        /// With wrapped parameters each argument becomes a child element named after its parameter,
        /// so renaming AuthToken or PassKey changes the request the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getShipMethodsForVendors", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ShippingCarrier[] getShipMethodsForVendors(string AuthToken, string PassKey) {
            // The operation name and the order of this array must match the method's parameters; a
            // SOAP fault returned by the service surfaces here as a SoapException.
            object[] results = this.Invoke("getShipMethodsForVendors", new object[] {
                        AuthToken,
                        PassKey});
            // results[0] holds the deserialized return element; the cast throws if it is not a
            // ShippingCarrier array.
            return ((ShippingCarrier[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorList", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getVendorList(string dealerAuthToken, string dealerPassKey) {
            object[] results = this.Invoke("getVendorList", new object[] {
                        dealerAuthToken,
                        dealerPassKey});
            // Returns the response string as sent, without parsing it here.
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorListByFunction", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getVendorListByFunction(string dealerAuthToken, string dealerPassKey, string functionName) {
            // Same as getVendorList with a third argument, functionName, sent as one more child
            // element after the credentials.
            object[] results = this.Invoke("getVendorListByFunction", new object[] {
                        dealerAuthToken,
                        dealerPassKey,
                        functionName});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorPricing", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PriceAndAvailabilityData[] getVendorPricing(string AuthToken, string PassKey, string VendorName, ItemNumberData[] Items) {
            // Items is serialized as a list of ItemNumberData elements; the reply is cast to an
            // array of PriceAndAvailabilityData, each carrying item number, unit, description,
            // pricing and warehouse stock.
            object[] results = this.Invoke("getVendorPricing", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Items});
            return ((PriceAndAvailabilityData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/placeVendorOrder", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OrderResult placeVendorOrder(string AuthToken, string PassKey, string VendorName, VendorOrder Order) {
            // Order goes out as one nested VendorOrder element, including its Details array; the
            // reply is an OrderResult with an order number and an error text.
            object[] results = this.Invoke("placeVendorOrder", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Order});
            return ((OrderResult)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorInvoicesByDate", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurchaseReceiptAndVoucher[] getVendorInvoicesByDate(string AuthToken, string PassKey, string VendorName, System.DateTime FromDate, System.DateTime ToDate) {
            // FromDate and ToDate are written as xs:dateTime values, so each DateTime's Kind
            // decides whether a time zone offset appears in the request.
            object[] results = this.Invoke("getVendorInvoicesByDate", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        FromDate,
                        ToDate});
            return ((PurchaseReceiptAndVoucher[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorShippingReceiptsByDate", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurchaseReceiptAndVoucher[] getVendorShippingReceiptsByDate(string AuthToken, string PassKey, string VendorName, System.DateTime FromDate, System.DateTime ToDate) {
            // Same parameters and result type as getVendorInvoicesByDate; only the operation name
            // and SOAP action differ.
            object[] results = this.Invoke("getVendorShippingReceiptsByDate", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        FromDate,
                        ToDate});
            return ((PurchaseReceiptAndVoucher[])(results[0]));
        }
    }
}
