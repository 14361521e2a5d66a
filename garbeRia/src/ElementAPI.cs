/*
 * A typed SOAP client for a card and check transaction host. Each public method of Express sends
 * one operation through SoapHttpClientProtocol.Invoke. The plain classes below are the request and
 * response elements, which XmlSerializer writes from their public fields. A caller fills
 * Credentials, Application, Terminal and the operation's other parts, calls the method, and reads
 * the returned Response. The enums carry the host's code lists, and XmlEnum decides the text each
 * member is sent as.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace garbeRia.ElementAPI
{
    /// <summary>
    /// Client of the Element Express transaction host (document/literal SOAP).
    /// </summary>
    [WebServiceBinding(Name = "ExpressSoap", Namespace = Express.NS)]
    [XmlInclude(typeof(PaymentAccount))]
    public class Express : SoapHttpClientProtocol
    {
        /// <summary>
        /// NS is both the binding namespace and the prefix of every SOAPAction; for example, the
        /// sale's action is NS + "/CreditCardSale".
        /// </summary>
        internal const string NS = "https://transaction.elementexpress.com";

        /// <summary>
        /// With the wrapped, literal style, the parameters become child elements of a
        /// CreditCardSale element in NS, named after the parameters. The result is read from the
        /// reply's "response" element.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardSale", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardSale(Credentials credentials, Application application, Terminal terminal, Card card, Transaction transaction, Address address, ExtendedParameters[] extendedParameters)
        {
            // Invoke matches the values to the parameters by position, so this array must follow
            // the parameter list in order. Element 0 of the returned array is the method's return
            // value.
            return (Response)Invoke("CreditCardSale", new object[] { credentials, application, terminal, card, transaction, address, extendedParameters })[0];
        }

        /// <summary>
        /// Takes the same seven parts as CreditCardSale, in the same order.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardAuthorization", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardAuthorization(Credentials credentials, Application application, Terminal terminal, Card card, Transaction transaction, Address address, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CreditCardAuthorization", new object[] { credentials, application, terminal, card, transaction, address, extendedParameters })[0];
        }

        /// <summary>
        /// Takes neither Card nor Address; only credentials, application, terminal, transaction and
        /// the extended parameters are sent.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardAuthorizationCompletion", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardAuthorizationCompletion(Credentials credentials, Application application, Terminal terminal, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            // The array order here must follow this method's own five-part parameter list, not the
            // sale's.
            return (Response)Invoke("CreditCardAuthorizationCompletion", new object[] { credentials, application, terminal, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// Has the same five-part shape as CreditCardAuthorizationCompletion.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardReturn", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardReturn(Credentials credentials, Application application, Terminal terminal, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CreditCardReturn", new object[] { credentials, application, terminal, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// Takes Card but not Address, unlike the sale.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardCredit", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardCredit(Credentials credentials, Application application, Terminal terminal, Card card, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CreditCardCredit", new object[] { credentials, application, terminal, card, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// Has the same six parts as CreditCardCredit.
        /// </summary>
        [SoapDocumentMethod(NS + "/CreditCardReversal", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CreditCardReversal(Credentials credentials, Application application, Terminal terminal, Card card, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CreditCardReversal", new object[] { credentials, application, terminal, card, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// The only operation with a DemandDepositAccount and Identification; with eight parts, it
        /// is one of the two largest operations.
        /// </summary>
        [SoapDocumentMethod(NS + "/CheckSale", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CheckSale(Credentials credentials, Application application, Terminal terminal, DemandDepositAccount demandDepositAccount, Transaction transaction, Identification identification, Address address, ExtendedParameters[] extendedParameters)
        {
            // DemandDepositAccount sits fourth, right after terminal, matching the parameter
            // order.
            return (Response)Invoke("CheckSale", new object[] { credentials, application, terminal, demandDepositAccount, transaction, identification, address, extendedParameters })[0];
        }

        /// <summary>
        /// The check return, void and reversal operations all share the same five parts.
        /// </summary>
        [SoapDocumentMethod(NS + "/CheckReturn", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CheckReturn(Credentials credentials, Application application, Terminal terminal, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CheckReturn", new object[] { credentials, application, terminal, transaction, extendedParameters })[0];
        }

        [SoapDocumentMethod(NS + "/CheckVoid", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CheckVoid(Credentials credentials, Application application, Terminal terminal, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CheckVoid", new object[] { credentials, application, terminal, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// Has the same shape as CheckVoid; only the operation name and SOAPAction differ.
        /// </summary>
        [SoapDocumentMethod(NS + "/CheckReversal", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response CheckReversal(Credentials credentials, Application application, Terminal terminal, Transaction transaction, ExtendedParameters[] extendedParameters)
        {
            return (Response)Invoke("CheckReversal", new object[] { credentials, application, terminal, transaction, extendedParameters })[0];
        }

        /// <summary>
        /// Sends a TransactionSetup and a PaymentAccount. Response has matching fields for the
        /// reply to fill.
        /// </summary>
        [SoapDocumentMethod(NS + "/TransactionSetup", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("response")]
        public Response TransactionSetup(Credentials credentials, Application application, Terminal terminal, Transaction transaction, TransactionSetup transactionSetup, Address address, PaymentAccount paymentAccount, ExtendedParameters[] extendedParameters)
        {
            // Eight values, in parameter order; paymentAccount comes seventh.
            return (Response)Invoke("TransactionSetup", new object[] { credentials, application, terminal, transaction, transactionSetup, address, paymentAccount, extendedParameters })[0];
        }
    }

    /// <summary>
    /// Each field becomes a child element named after the field, in declaration order.
    /// XmlSerializer leaves out a string field that is null.
    /// </summary>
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

    /// <summary>
    /// Enum fields are value types and cannot be null, so each one is always sent. An unset field
    /// holds its member with value 0, such as Default, NotUsed or Unknown, and is written as that
    /// text.
    /// </summary>
    public class Terminal
    {
        public string TerminalID;
        public CardPresentCode CardPresentCode;
        public CardholderPresentCode CardholderPresentCode;
        public CardInputCode CardInputCode;
        public CVVPresenceCode CVVPresenceCode;
        public TerminalCapabilityCode TerminalCapabilityCode;
        public TerminalEnvironmentCode TerminalEnvironmentCode;
        public MotoECICode MotoECICode;
        public TerminalType TerminalType;
    }

    public class Card
    {
    }

    /// <summary>
    /// The same class is used in requests and as Response.Transaction. TransactionAmount is a
    /// string, so the caller supplies its text form.
    /// </summary>
    public class Transaction
    {
        public string TransactionID;
        public string TransactionAmount;
        public string ReferenceNumber;
        public string TicketNumber;
        public string ApprovalNumber;
        public MarketCode MarketCode;
        public BooleanType RecurringFlag;
        public BooleanType DuplicateCheckDisableFlag;
        public ReversalType ReversalType;
    }

    public class TransactionSetup
    {
        public string TransactionSetupID;
        public TransactionSetupMethod TransactionSetupMethod;
        public BooleanType Embedded;
        public string ValidationCode;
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

    public class PaymentAccount
    {
        public string PaymentAccountID;
        public PaymentAccountType PaymentAccountType;
        public string PaymentAccountReferenceNumber;
    }

    public class DemandDepositAccount
    {
        public string AccountNumber;
        public string RoutingNumber;
        public DDAAccountType DDAAccountType;
    }

    public class Identification
    {
    }

    /// <summary>
    /// Because Value is typed object, the serializer writes its runtime type with xsi:type and
    /// accepts only types it knows. The XmlInclude on Express adds PaymentAccount to those types.
    /// </summary>
    public class ExtendedParameters
    {
        public string Key;
        public object Value;
    }

    /// <summary>
    /// Fields whose elements are absent from the reply stay null.
    /// </summary>
    public class Response
    {
        public string ExpressResponseCode;
        public string ExpressResponseMessage;
        public Transaction Transaction;
        public TransactionSetup TransactionSetup;
        public PaymentAccount PaymentAccount;
    }

    // The transaction host's code lists. Two spellings are in use (named and numbered); a numbered
    // name that means a named one is its alias and goes on the wire under the same text.
    public enum MarketCode { Default, [XmlEnum("2")] Item2, CardNotPresentECommerce }
    /// <summary>
    /// Item1 has the same value as NotPresent and is written as the same text, so either name sends
    /// "NotPresent".
    /// </summary>
    public enum CardPresentCode { Default, NotPresent, [XmlEnum("NotPresent")] Item1 = NotPresent }
    /// <summary>
    /// These members have no XmlEnum, so their names are the text sent; for example, W goes out as
    /// "W".
    /// </summary>
    public enum CardholderPresentCode { Default, CardholderNotPresent, StandingAuth, W }
    /// <summary>
    /// Item4 and KeyedNoAuthentication are distinct values, written as "4" and
    /// "KeyedNoAuthentication".
    /// </summary>
    public enum CardInputCode { Default, [XmlEnum("4")] Item4, KeyedNoAuthentication }
    public enum CVVPresenceCode { Default, NotProvided }
    /// <summary>
    /// Item5 is sent as "5", separately from ManualNoTerminal.
    /// </summary>
    public enum TerminalCapabilityCode { Default, [XmlEnum("5")] Item5, ManualNoTerminal }
    /// <summary>
    /// Item4 is sent as "4", separately from RecurringTransaction.
    /// </summary>
    public enum TerminalEnvironmentCode { Default, [XmlEnum("4")] Item4, RecurringTransaction }
    /// <summary>
    /// NotUsed has value 0, so an unset MotoECICode field sends "NotUsed".
    /// </summary>
    public enum MotoECICode { NotUsed, [XmlEnum("1")] Item1, MailOrder, Recurring }
    public enum TerminalType { Unknown, VirtualTerminalManualKeyEntry }
    /// <summary>
    /// False has value 0, so an unset flag such as RecurringFlag sends "False". Item1 equals True
    /// and is also written as "True".
    /// </summary>
    public enum BooleanType { False, True, [XmlEnum("True")] Item1 = True }
    /// <summary>
    /// Checking has value 0 and is what an unset DDAAccountType sends.
    /// </summary>
    public enum DDAAccountType { Checking, Savings }
    public enum ReversalType { Default, SystemReversal }
    /// <summary>
    /// Null is an ordinary member with value 0 and is written as the text "Null", not as an empty
    /// or nil element. The other members are sent as "1", "2" and "7".
    /// </summary>
    public enum TransactionSetupMethod { Null, [XmlEnum("1")] Item1, [XmlEnum("2")] Item2, [XmlEnum("7")] Item7 }
    /// <summary>
    /// The only member is written as "0", so every PaymentAccount carries that type text.
    /// </summary>
    public enum PaymentAccountType { [XmlEnum("0")] Item0 }
}
