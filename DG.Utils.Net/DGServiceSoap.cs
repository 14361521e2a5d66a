using System.Web.Services;
using System.Web.Services.Protocols;

namespace DG.Utils.Net
{
    /// <summary>
    /// SOAP client of the application server's web service (005 DGService.asmx, served at
    /// http://host:port/web/DGService.asmx): the operations DGClient uses. Each takes and returns
    /// one DGXMLMessage string.
    /// </summary>
    [WebServiceBinding(Name = "DGServiceSoap", Namespace = DGServiceSoap.NS)]
    internal class DGServiceSoap : SoapHttpClientProtocol
    {
        // The namespace the service declares (DGService.asmx.cs [WebService]).
        internal const string NS = "http://jalvivio.fenrara.com/";

        public DGServiceSoap(string sHost, int iPort)
        {
            // The service path is fixed; only the host and port vary.
            Url = "http://" + sHost + ":" + iPort + "/web/DGService.asmx";
            // The timeout is in milliseconds, so each call gives up after 20 seconds.
            Timeout = 20000;
        }

        /// <summary>
        /// The action and both namespaces must equal the service's NS. With Literal and Wrapped,
        /// the method and parameter names become XML element names, so sMsg must keep the name the
        /// service declares. Invoke returns the return value first.
        /// </summary>
        [SoapDocumentMethod(NS + "Init2", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Init2(string sMsg) { return (string)Invoke("Init2", new object[] { sMsg })[0]; }

        [SoapDocumentMethod(NS + "Hello", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Hello(string sMsg) { return (string)Invoke("Hello", new object[] { sMsg })[0]; }

        [SoapDocumentMethod(NS + "ConnectUser", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ConnectUser(string sMsg) { return (string)Invoke("ConnectUser", new object[] { sMsg })[0]; }

        [SoapDocumentMethod(NS + "ControlLease", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ControlLease(string sMsg) { return (string)Invoke("ControlLease", new object[] { sMsg })[0]; }

        [SoapDocumentMethod(NS + "DisconnectUser", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string DisconnectUser(string sMsg) { return (string)Invoke("DisconnectUser", new object[] { sMsg })[0]; }

        [SoapDocumentMethod(NS + "CheckSystemReleaseID", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CheckSystemReleaseID(string sMsg) { return (string)Invoke("CheckSystemReleaseID", new object[] { sMsg })[0]; }

        /// <summary>
        /// The two parameters are sent as elements named sRequestor and ReleaseIdentifier, so
        /// renaming either breaks the call.
        /// </summary>
        [SoapDocumentMethod(NS + "GetUpdateLocation", RequestNamespace = NS, ResponseNamespace = NS, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetUpdateLocation(string sRequestor, string ReleaseIdentifier) { return (string)Invoke("GetUpdateLocation", new object[] { sRequestor, ReleaseIdentifier })[0]; }
    }
}
