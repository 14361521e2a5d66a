// Client of the Autotask web service (ATWS v1.5, document/literal SOAP) for the operations the Autotask invoice
// import calls: query (entities chosen by a query XML) and getZoneInfo (the zone URL of a user). The entity fields
// come typed by xsi:type as the service sends them, so they are object fields.
namespace eAgent.TaskEngine.net.autotask.webservices5 {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Web.Services.WebServiceBindingAttribute(Name="ATWSSoap", Namespace="http://autotask.net/ATWS/v1_5/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Entity))]
    public partial class ATWS : System.Web.Services.Protocols.SoapHttpClientProtocol {

        // On Mono the first SOAP client puts ASP.NET's configuration system in place of the program's
        // (System.Web's WebConfigurationManager.Init); ConfigurationManager.AppSettings of this program (not a web
        // application) then reads nothing, e.g. the mail settings the task sends its mail with. The program's own
        // configuration system, taken before the base class is made, is put back once the client is made.
        private readonly object _oProgramConfig = ConfigSystem(null);

        /// <summary>The service address: the setting coeaTE_net_autotask_webservices5_ATWS (App.config).</summary>
        public ATWS() {
            // Field initializers run before the base constructor, so _oProgramConfig already holds
            // the program's configuration system when the SoapHttpClientProtocol constructor may
            // replace it. This call runs after that constructor and puts the program's system
            // back. When nothing could be read, the field is null, and ConfigSystem(null) only
            // reads the current system again and changes nothing.
            ConfigSystem(_oProgramConfig);
            // Every new ATWS starts at the configured address. query and getZoneInfo post to
            // whatever Url holds at the moment they are called, so assigning Url afterwards, for
            // example a ZoneInfo.URL, redirects later calls.
            this.Url = global::eAgent.TaskEngine.Properties.Settings.Default.coeaTE_net_autotask_webservices5_ATWS;
        }

        /// <summary>The current configuration system (oRestore null), or puts oRestore back; null where there is none to see.</summary>
        private static object ConfigSystem(object oRestore) {
            // Both ConfigurationManager members used here are static and not public, so a lookup
            // without NonPublic would find neither of them.
            const System.Reflection.BindingFlags STATIC = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            if (oRestore == null) {
                // If this runtime's ConfigurationManager has no such property, pi is null and null
                // is returned, and the constructor later restores nothing.
                System.Reflection.PropertyInfo pi = typeof(System.Configuration.ConfigurationManager).GetProperty("ConfigurationSystem", STATIC);
                return pi == null ? null : pi.GetValue(null, null);
            }
            // The method is looked up again on each restore and is not cached. If it does not
            // exist, mi is null and the restore is skipped without an error.
            System.Reflection.MethodInfo mi = typeof(System.Configuration.ConfigurationManager).GetMethod("ChangeConfigurationSystem", STATIC);
            if (mi != null) mi.Invoke(null, new object[] { oRestore });
            // The argument comes back unchanged whether or not the method was found, so the return
            // value does not show whether a restore happened.
            return oRestore;
        }

        /// <summary>
        /// This is wrapped document/literal: the request is an element named query in the service
        /// namespace, with one child element per parameter named after that parameter. Renaming
        /// sXML therefore changes the message the service receives. The first argument is the
        /// SOAPAction value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://autotask.net/ATWS/v1_5/query", RequestNamespace="http://autotask.net/ATWS/v1_5/", ResponseNamespace="http://autotask.net/ATWS/v1_5/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ATWSResponse query(string sXML) {
            // Invoke sends the request and blocks until the reply arrives. A SOAP fault from the
            // service is thrown as a SoapException. Index 0 of results holds the operation's
            // return value.
            object[] results = this.Invoke("query", new object[] { sXML });
            // The cast holds because the reply is read into the method's declared return type,
            // ATWSResponse.
            return ((ATWSResponse)(results[0]));
        }

        /// <summary>
        /// The binding is the same as for query. Its single child element is named UserName after
        /// the parameter, so that name must stay as the service expects it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://autotask.net/ATWS/v1_5/getZoneInfo", RequestNamespace="http://autotask.net/ATWS/v1_5/", ResponseNamespace="http://autotask.net/ATWS/v1_5/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ZoneInfo getZoneInfo(string UserName) {
            // This call is synchronous like query, and results[0] is the ZoneInfo read from the
            // reply element.
            object[] results = this.Invoke("getZoneInfo", new object[] { UserName });
            return ((ZoneInfo)(results[0]));
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class ATWSResponse {
        /// <summary>
        /// This is the code the service returns for the call and is not interpreted here. Read it
        /// together with Errors, which holds the service's error messages.
        /// </summary>
        public int ReturnCode;
        public string EntityResultType;
        /// <summary>
        /// With IsNullable=false no item is written or expected as xsi:nil. Each item is read as
        /// the Entity subclass named by its xsi:type.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Entity[] EntityResults;
        /// <summary>
        /// Each ATWSError item carries one Message text.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ATWSError[] Errors;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class ATWSError {
        public string Message;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class ZoneInfo {
        /// <summary>
        /// This is the zone address the service names for the user passed to getZoneInfo.
        /// </summary>
        public string URL;
        /// <summary>
        /// This is the service's error code for the zone lookup and is not interpreted here.
        /// </summary>
        public int ErrorCode;
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Account))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllocationCode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BillingItem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Contract))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InstalledProduct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InternalLocation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Invoice))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Product))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Resource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Role))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Tax))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ticket))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeEntry))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public abstract partial class Entity {
        /// <summary>
        /// Every entity type shares this id. The XmlInclude list on Entity lets the serializer map
        /// an item's xsi:type to a subclass, so a new entity type needs both a class here and an
        /// entry in that list. An xsi:type outside the list cannot be read.
        /// </summary>
        public long id;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Account : Entity {
        /// <summary>
        /// Each object field takes the type its xsi:type names: an xsd:string arrives as a string,
        /// an xsd:int as a boxed int, and an xsd:dateTime as a DateTime. An element with no
        /// xsi:type arrives as an XmlNode array. Fields bind to elements of the same name, so a
        /// renamed field stays null.
        /// </summary>
        public object AccountName;
        public object AccountNumber;
        public object TaxRegionID;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class AllocationCode : Entity {
        public object Name;
        public object ExternalNumber;
        public object TaxCategoryID;
        public object UseType;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class BillingItem : Entity {
        /// <summary>
        /// The ID fields arrive as boxed int or boxed long, depending on their xsi:type.
        /// object.Equals between a boxed int 5 and a boxed long 5 is false, so convert both sides
        /// to long before matching them against another entity's id.
        /// </summary>
        public object InvoiceID;
        public object AccountID;
        public object AllocationCodeID;
        public object ContractID;
        public object RoleID;
        public object TicketID;
        public object TimeEntryID;
        public object Description;
        public object Quantity;
        public object Rate;
        public object TotalAmount;
        /// <summary>
        /// ItemDate is a DateTime only when the service types it as xsd:dateTime, and the same
        /// holds for the other date fields of these entities.
        /// </summary>
        public object ItemDate;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Contract : Entity {
        public object AccountID;
        public object ContractName;
        public object ContractType;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class InstalledProduct : Entity {
        public object AccountID;
        public object ProductID;
        public object ReferenceNumber;
        public object SerialNumber;
        /// <summary>
        /// An absent WarrantyExpirationDate element leaves this field null, so test for null before
        /// converting it.
        /// </summary>
        public object WarrantyExpirationDate;
        public object Location;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class InternalLocation : Entity {
        public object Name;
        /// <summary>
        /// TimeHourAdjustment comes in whatever numeric type its xsi:type names, so convert it
        /// before doing arithmetic with it.
        /// </summary>
        public object TimeHourAdjustment;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Invoice : Entity {
        public object AccountID;
        public object InvoiceNumber;
        public object CreateDateTime;
        public object FromDate;
        public object ToDate;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Product : Entity {
        public object Name;
        public object Description;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Resource : Entity {
        public object Email;
        public object Initials;
        public object InternalCost;
        public object LocationID;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Role : Entity {
        public object Name;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Tax : Entity {
        public object TaxRegionID;
        public object TaxCategoryID;
        public object TaxRate;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class Ticket : Entity {
        public object AccountID;
        public object TicketNumber;
        public object Title;
        public object Description;
        public object InstalledProductID;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public partial class TimeEntry : Entity {
        public object TicketID;
        public object ResourceID;
        public object RoleID;
        public object DateWorked;
        public object StartDateTime;
        public object EndDateTime;
        public object LastModifiedDateTime;
        /// <summary>
        /// HoursWorked and HoursToBill are objects too, so each value needs a conversion before
        /// hours can be summed. A missing element leaves null.
        /// </summary>
        public object HoursWorked;
        public object HoursToBill;
        /// <summary>
        /// The note fields are strings when typed xsd:string and are null when their elements are
        /// absent.
        /// </summary>
        public object SummaryNotes;
        public object InternalNotes;
    }
}
