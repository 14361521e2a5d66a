using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace garbeRia.ElementReportingAPI
{
    /// <summary>
    /// Client of the Element Express reporting host, document/literal SOAP.
    /// </summary>
    [WebServiceBinding(Name = "ExpressSoap", Namespace = Express.NS)]
    public class Express : SoapHttpClientProtocol
    {
        internal const string NS = "https://reporting.elementexpress.com";

        [SoapDocumentMethod(NS + "/TransactionQuery", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response TransactionQuery(Credentials credentials, Application application, Parameters parameters, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("TransactionQuery", new object[] { credentials, application, parameters, extendedParameters })[0];
        }
    }

    public class Credentials
    {
        public string AccountID;
        public string AccountToken;
        public string AcceptorID;
    }

    public class Application
    {
        public string ApplicationID;
        public string ApplicationName;
        public string ApplicationVersion;
    }

    public class Parameters
    {
        public string TransactionID;
        public string TransactionDateTimeBegin;
        public string TransactionDateTimeEnd;
    }

    public class ExtendedParameters
    {
        public string Key;
        public object Value;
    }

    public class Response
    {
        public string ExpressResponseCode;
        public string ExpressResponseMessage;
        public string ReportingID;
        public string ReportingData;
    }
}
