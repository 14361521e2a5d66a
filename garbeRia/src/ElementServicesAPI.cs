using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace garbeRia.ElementServicesAPI
{
    /// <summary>
    /// Client of the Element Express services host (payment account vault), document/literal SOAP.
    /// </summary>
    [WebServiceBinding(Name = "ExpressSoap", Namespace = Express.NS)]
    public class Express : SoapHttpClientProtocol
    {
        internal const string NS = "https://services.elementexpress.com";

        [SoapDocumentMethod(NS + "/PaymentAccountCreate", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response PaymentAccountCreate(Credentials credentials, Application application, PaymentAccount paymentAccount, Card card, DemandDepositAccount demandDepositAccount, Address address, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("PaymentAccountCreate", new object[] { credentials, application, paymentAccount, card, demandDepositAccount, address, extendedParameters })[0];
        }

        [SoapDocumentMethod(NS + "/PaymentAccountUpdate", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response PaymentAccountUpdate(Credentials credentials, Application application, PaymentAccount paymentAccount, Card card, DemandDepositAccount demandDepositAccount, Address address, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("PaymentAccountUpdate", new object[] { credentials, application, paymentAccount, card, demandDepositAccount, address, extendedParameters })[0];
        }

        [SoapDocumentMethod(NS + "/PaymentAccountDelete", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response PaymentAccountDelete(Credentials credentials, Application application, PaymentAccount paymentAccount, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("PaymentAccountDelete", new object[] { credentials, application, paymentAccount, extendedParameters })[0];
        }

        [SoapDocumentMethod(NS + "/PaymentAccountQuery", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response PaymentAccountQuery(Credentials credentials, Application application, PaymentAccountParameters paymentAccountParameters, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("PaymentAccountQuery", new object[] { credentials, application, paymentAccountParameters, extendedParameters })[0];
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

    public class PaymentAccount
    {
        public string PaymentAccountID;
        public PaymentAccountType PaymentAccountType;
        public string PaymentAccountReferenceNumber;
    }

    public class PaymentAccountParameters
    {
        public string PaymentAccountID;
    }

    public class Card
    {
        public string ExpirationMonth;
        public string ExpirationYear;
        public string CardholderName;
    }

    public class DemandDepositAccount
    {
        public string AccountNumber;
        public string RoutingNumber;
    }

    public class Address
    {
        public string BillingName;
        public string BillingAddress1;
        public string BillingAddress2;
        public string BillingCity;
        public string BillingState;
        public string BillingZipcode;
        public string BillingPhone;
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
        public string ServicesID;
        public PaymentAccount PaymentAccount;
        public string QueryData;
    }

    public enum PaymentAccountType { NotSet, CreditCard, DemandDepositAccount }
}
