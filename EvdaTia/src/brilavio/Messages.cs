// The message types of the subscription service's client (brilavio.ServiceSoap), in the form the generated proxy uses.
namespace EvdaTia.brilavio {
    /// <summary>
    /// CollectionDataContract gives the list the XML names the service uses: an ArrayOfString
    /// element with one "string" child per entry, in the service's namespace. These names must
    /// match what the service sends, or the entries are not read.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", Namespace="http://brilavio.fenrara.com/Service/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> { }
    /// <summary>
    /// The same pattern for update packages: one updatepackageinfo child element per entry.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfUpdatepackageinfo", Namespace="http://brilavio.fenrara.com/Service/", ItemName="updatepackageinfo")]
    public class ArrayOfUpdatepackageinfo : System.Collections.Generic.List<updatepackageinfo> { }
    /// <summary>
    /// IsWrapped=false puts the Body member straight into the SOAP body. Its Name, here "Notify",
    /// is therefore the element the service receives, not a wrapper named after the class.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class NotifyRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Notify", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public NotifyRequestBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class NotifyRequestBody {
        /// <summary>
        /// EmitDefaultValue=false leaves a null message out of the XML instead of sending it as a
        /// nil element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string sInfoMessage;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class NotifyResponse {
        /// <summary>
        /// Reply body elements are named after the operation with "Response" added, while request
        /// elements carry the bare operation name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="NotifyResponse", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public NotifyResponseBody Body;
    }
    /// <summary>
    /// This class has no members, so the reply to Notify carries only an empty element.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class NotifyResponseBody {
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class BugMailForwarderRequest {
        /// <summary>
        /// The same unwrapped pattern: the body goes out as the BugMailForwarder element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="BugMailForwarder", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public BugMailForwarderRequestBody Body;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class BugMailForwarderResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="BugMailForwarderResponse", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public BugMailForwarderResponseBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class BugMailForwarderResponseBody {
        /// <summary>
        /// False is the default value of bool, so with EmitDefaultValue=false a false result is not
        /// written. When reading, a missing element also leaves the field false, so both cases read
        /// the same.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public bool BugMailForwarderResult;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Validate", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public ValidateRequestBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class ValidateRequestBody {
        /// <summary>
        /// The request text travels as one string, and a null value is left out of the message.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string sRequest;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidateResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidateResponse", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public ValidateResponseBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class ValidateResponseBody {
        /// <summary>
        /// A reply without this element leaves ValidateResult null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ValidateResult;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetUpdatesForVersionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetUpdatesForVersion", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public GetUpdatesForVersionRequestBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class GetUpdatesForVersionRequestBody {
        /// <summary>
        /// A null version is left out of the request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string sVersion;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetUpdatesForVersionResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetUpdatesForVersionResponse", Namespace="http://brilavio.fenrara.com/Service/", Order=0)]
        public GetUpdatesForVersionResponseBody Body;
    }
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class GetUpdatesForVersionResponseBody {
        /// <summary>
        /// Holds the list of packages for the version. If the reply has no such element, the field
        /// stays null rather than becoming an empty list.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ArrayOfUpdatepackageinfo GetUpdatesForVersionResult;
    }
}
