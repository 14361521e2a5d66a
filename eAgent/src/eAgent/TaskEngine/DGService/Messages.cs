// The DGService client's message contracts (Request/Response and their bodies) for each operation of the
// DGServiceSoap contract in Reference.cs, as the service reference generator writes them; the bodies carry
// the operation's parameters and result under the names the server (005 DGService.asmx) uses.
namespace eAgent.TaskEngine.DGService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// IsWrapped=false means no extra element wraps the message. The Body member is itself the
    /// single child of the SOAP body, so the GetServerStatus element it names acts as the wrapper
    /// an asmx operation expects.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class GetServerStatusRequest {
        /// <summary>
        /// The element's name and namespace come from this attribute, not from the class or field
        /// name. Changing either string means the server no longer recognises the operation.
        /// </summary>
        [MessageBodyMember(Name="GetServerStatus", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetServerStatusRequestBody Body;
        /// <summary>
        /// The serializer needs a parameterless constructor to build the message when reading it.
        /// This constructor leaves Body null until the body is filled in.
        /// </summary>
        public GetServerStatusRequest() { }
        /// <summary>
        /// This builds a message around an existing body. The body object is kept by reference, not
        /// copied, so later changes to it still reach this message.
        /// </summary>
        public GetServerStatusRequest(GetServerStatusRequestBody Body) { this.Body = Body; }
    }
    /// <summary>
    /// The body has no members because the operation takes no parameters, so GetServerStatus is
    /// sent as an empty element.
    /// </summary>
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetServerStatusRequestBody {
    }
    /// <summary>
    /// Every message class here is internal, so only code in this assembly can build or read these
    /// messages.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class GetServerStatusResponse {
        /// <summary>
        /// The reply element is the operation name followed by Response, which is how an asmx
        /// service names its replies.
        /// </summary>
        [MessageBodyMember(Name="GetServerStatusResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetServerStatusResponseBody Body;
        public GetServerStatusResponse() { }
        public GetServerStatusResponse(GetServerStatusResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetServerStatusResponseBody {
        /// <summary>
        /// EmitDefaultValue=false leaves a null string out of the XML instead of writing it as nil.
        /// On reading, a missing element leaves the field null, so null means either that no value
        /// came or that the result was null. The element name is the field name,
        /// GetServerStatusResult.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string GetServerStatusResult;
    }
    /// <summary>
    /// This has the same shape as GetServerStatus: an empty request body and a reply holding one
    /// string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class InitRequest {
        [MessageBodyMember(Name="Init", Namespace="http://jalvivio.fenrara.com/", Order=0)] public InitRequestBody Body;
        public InitRequest() { }
        public InitRequest(InitRequestBody Body) { this.Body = Body; }
    }
    /// <summary>
    /// Like GetServerStatusRequestBody, this body is empty, so Init sends no parameters.
    /// </summary>
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class InitRequestBody {
    }
    [MessageContract(IsWrapped=false)] internal class InitResponse {
        [MessageBodyMember(Name="InitResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public InitResponseBody Body;
        public InitResponse() { }
        public InitResponse(InitResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class InitResponseBody {
        /// <summary>
        /// InitResult is the reply's only value and is null when the element is absent.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string InitResult;
    }
    /// <summary>
    /// Unlike Init, Init2 sends one string parameter inside its request element.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class Init2Request {
        [MessageBodyMember(Name="Init2", Namespace="http://jalvivio.fenrara.com/", Order=0)] public Init2RequestBody Body;
        public Init2Request() { }
        public Init2Request(Init2RequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class Init2RequestBody {
        /// <summary>
        /// DataContract members are written in the contract's namespace under the field's name, so
        /// this element is sMsg. Renaming the field changes what the server receives.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class Init2Response {
        [MessageBodyMember(Name="Init2Response", Namespace="http://jalvivio.fenrara.com/", Order=0)] public Init2ResponseBody Body;
        public Init2Response() { }
        public Init2Response(Init2ResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class Init2ResponseBody {
        /// <summary>
        /// Init2Result comes back as plain text, and any structure inside it is for the caller to
        /// parse.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string Init2Result;
    }
    /// <summary>
    /// Hello takes one string and returns one string, which is the pattern most operations below
    /// follow.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class HelloRequest {
        [MessageBodyMember(Name="Hello", Namespace="http://jalvivio.fenrara.com/", Order=0)] public HelloRequestBody Body;
        public HelloRequest() { }
        public HelloRequest(HelloRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class HelloRequestBody {
        /// <summary>
        /// For example, with sMsg set to "ping" the body is a Hello element holding a single sMsg
        /// element with the text ping. With sMsg null, EmitDefaultValue=false leaves Hello empty.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class HelloResponse {
        /// <summary>
        /// The reply is read from the HelloResponse element in the same namespace as the request.
        /// </summary>
        [MessageBodyMember(Name="HelloResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public HelloResponseBody Body;
        public HelloResponse() { }
        public HelloResponse(HelloResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class HelloResponseBody {
        /// <summary>
        /// HelloResult holds the returned text, or null when the element is missing.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string HelloResult;
    }
    /// <summary>
    /// SessionVal uses the same one-string request and reply as Hello.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class SessionValRequest {
        [MessageBodyMember(Name="SessionVal", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SessionValRequestBody Body;
        public SessionValRequest() { }
        public SessionValRequest(SessionValRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SessionValRequestBody {
        /// <summary>
        /// sMsg is the only member, so Order=0 has nothing to sort against.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class SessionValResponse {
        [MessageBodyMember(Name="SessionValResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SessionValResponseBody Body;
        public SessionValResponse() { }
        public SessionValResponse(SessionValResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SessionValResponseBody {
        /// <summary>
        /// SessionValResult is the reply's only value, and null when the server sends none.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string SessionValResult;
    }
    /// <summary>
    /// ServerIdent follows the same pattern; only the element names ServerIdent and
    /// ServerIdentResponse set it apart on the wire.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class ServerIdentRequest {
        [MessageBodyMember(Name="ServerIdent", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ServerIdentRequestBody Body;
        public ServerIdentRequest() { }
        public ServerIdentRequest(ServerIdentRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ServerIdentRequestBody {
        /// <summary>
        /// The text of sMsg is passed through as given; any format inside it is agreed between the
        /// caller and the server.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class ServerIdentResponse {
        [MessageBodyMember(Name="ServerIdentResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ServerIdentResponseBody Body;
        public ServerIdentResponse() { }
        public ServerIdentResponse(ServerIdentResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ServerIdentResponseBody {
        /// <summary>
        /// The field name ServerIdentResult must match the element the server writes, or the value
        /// stays null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string ServerIdentResult;
    }
    /// <summary>
    /// Company takes one string, and its reply element is CompanyResponse.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class CompanyRequest {
        [MessageBodyMember(Name="Company", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CompanyRequestBody Body;
        public CompanyRequest() { }
        public CompanyRequest(CompanyRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CompanyRequestBody {
        /// <summary>
        /// Each operation has its own body type even when the shapes match, because each type is
        /// tied to its own element name.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class CompanyResponse {
        [MessageBodyMember(Name="CompanyResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CompanyResponseBody Body;
        public CompanyResponse() { }
        public CompanyResponse(CompanyResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CompanyResponseBody {
        /// <summary>
        /// CompanyResult holds the reply text, with null standing for an absent element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string CompanyResult;
    }
    /// <summary>
    /// KeyString follows the same one-string request and reply.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class KeyStringRequest {
        [MessageBodyMember(Name="KeyString", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyStringRequestBody Body;
        public KeyStringRequest() { }
        public KeyStringRequest(KeyStringRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyStringRequestBody {
        /// <summary>
        /// A null sMsg is omitted, so the server sees a KeyString element with no sMsg child.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class KeyStringResponse {
        [MessageBodyMember(Name="KeyStringResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyStringResponseBody Body;
        public KeyStringResponse() { }
        public KeyStringResponse(KeyStringResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyStringResponseBody {
        /// <summary>
        /// KeyStringResult is read from the element of that exact name.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string KeyStringResult;
    }
    /// <summary>
    /// KeyDataGet sends one string and receives one string in KeyDataGetResponse.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class KeyDataGetRequest {
        [MessageBodyMember(Name="KeyDataGet", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyDataGetRequestBody Body;
        public KeyDataGetRequest() { }
        public KeyDataGetRequest(KeyDataGetRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyDataGetRequestBody {
        /// <summary>
        /// Its only parameter is sMsg in the service namespace.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class KeyDataGetResponse {
        [MessageBodyMember(Name="KeyDataGetResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyDataGetResponseBody Body;
        public KeyDataGetResponse() { }
        public KeyDataGetResponse(KeyDataGetResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyDataGetResponseBody {
        /// <summary>
        /// KeyDataGetResult stays null unless the reply contains that element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string KeyDataGetResult;
    }
    /// <summary>
    /// KeyDataFromStringGet has the same shape. Its element name is the full operation name, so the
    /// Name string here must match it exactly.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class KeyDataFromStringGetRequest {
        [MessageBodyMember(Name="KeyDataFromStringGet", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyDataFromStringGetRequestBody Body;
        public KeyDataFromStringGetRequest() { }
        public KeyDataFromStringGetRequest(KeyDataFromStringGetRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyDataFromStringGetRequestBody {
        /// <summary>
        /// The single string parameter is sMsg, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class KeyDataFromStringGetResponse {
        [MessageBodyMember(Name="KeyDataFromStringGetResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyDataFromStringGetResponseBody Body;
        public KeyDataFromStringGetResponse() { }
        public KeyDataFromStringGetResponse(KeyDataFromStringGetResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyDataFromStringGetResponseBody {
        /// <summary>
        /// The reply text arrives in KeyDataFromStringGetResult.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string KeyDataFromStringGetResult;
    }
    /// <summary>
    /// KeyFeatureDataGet follows the same pattern as KeyDataGet under its own element names.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class KeyFeatureDataGetRequest {
        [MessageBodyMember(Name="KeyFeatureDataGet", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyFeatureDataGetRequestBody Body;
        public KeyFeatureDataGetRequest() { }
        public KeyFeatureDataGetRequest(KeyFeatureDataGetRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyFeatureDataGetRequestBody {
        /// <summary>
        /// The parameter is sMsg, as in the other one-string operations.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class KeyFeatureDataGetResponse {
        [MessageBodyMember(Name="KeyFeatureDataGetResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyFeatureDataGetResponseBody Body;
        public KeyFeatureDataGetResponse() { }
        public KeyFeatureDataGetResponse(KeyFeatureDataGetResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyFeatureDataGetResponseBody {
        /// <summary>
        /// KeyFeatureDataGetResult holds the reply text or null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string KeyFeatureDataGetResult;
    }
    /// <summary>
    /// GetProductLicenses sends one string and gets one string back.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class GetProductLicensesRequest {
        [MessageBodyMember(Name="GetProductLicenses", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetProductLicensesRequestBody Body;
        public GetProductLicensesRequest() { }
        public GetProductLicensesRequest(GetProductLicensesRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetProductLicensesRequestBody {
        /// <summary>
        /// The request carries only sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class GetProductLicensesResponse {
        [MessageBodyMember(Name="GetProductLicensesResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetProductLicensesResponseBody Body;
        public GetProductLicensesResponse() { }
        public GetProductLicensesResponse(GetProductLicensesResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetProductLicensesResponseBody {
        /// <summary>
        /// The result is a single string, and anything held inside it has to be unpacked by the
        /// caller.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string GetProductLicensesResult;
    }
    /// <summary>
    /// KeyInstall follows the same one-string shape.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class KeyInstallRequest {
        [MessageBodyMember(Name="KeyInstall", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyInstallRequestBody Body;
        public KeyInstallRequest() { }
        public KeyInstallRequest(KeyInstallRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyInstallRequestBody {
        /// <summary>
        /// sMsg is its only parameter.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class KeyInstallResponse {
        [MessageBodyMember(Name="KeyInstallResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public KeyInstallResponseBody Body;
        public KeyInstallResponse() { }
        public KeyInstallResponse(KeyInstallResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class KeyInstallResponseBody {
        /// <summary>
        /// KeyInstallResult is the only returned value.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string KeyInstallResult;
    }
    /// <summary>
    /// NumberOfCurrentUsers also sends a string and returns a string, despite its name.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class NumberOfCurrentUsersRequest {
        [MessageBodyMember(Name="NumberOfCurrentUsers", Namespace="http://jalvivio.fenrara.com/", Order=0)] public NumberOfCurrentUsersRequestBody Body;
        public NumberOfCurrentUsersRequest() { }
        public NumberOfCurrentUsersRequest(NumberOfCurrentUsersRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class NumberOfCurrentUsersRequestBody {
        /// <summary>
        /// The request carries sMsg only.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class NumberOfCurrentUsersResponse {
        [MessageBodyMember(Name="NumberOfCurrentUsersResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public NumberOfCurrentUsersResponseBody Body;
        public NumberOfCurrentUsersResponse() { }
        public NumberOfCurrentUsersResponse(NumberOfCurrentUsersResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class NumberOfCurrentUsersResponseBody {
        /// <summary>
        /// The result is typed string, not a number, so the caller must parse it and handle a null
        /// or non-numeric reply.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string NumberOfCurrentUsersResult;
    }
    /// <summary>
    /// ConnectUser follows the one-string request and reply pattern.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class ConnectUserRequest {
        [MessageBodyMember(Name="ConnectUser", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ConnectUserRequestBody Body;
        public ConnectUserRequest() { }
        public ConnectUserRequest(ConnectUserRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ConnectUserRequestBody {
        /// <summary>
        /// The parameter is sMsg, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class ConnectUserResponse {
        [MessageBodyMember(Name="ConnectUserResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ConnectUserResponseBody Body;
        public ConnectUserResponse() { }
        public ConnectUserResponse(ConnectUserResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ConnectUserResponseBody {
        /// <summary>
        /// ConnectUserResult holds the reply text.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string ConnectUserResult;
    }
    /// <summary>
    /// ControlLease has the same shape under its own element names.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class ControlLeaseRequest {
        [MessageBodyMember(Name="ControlLease", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ControlLeaseRequestBody Body;
        public ControlLeaseRequest() { }
        public ControlLeaseRequest(ControlLeaseRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ControlLeaseRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class ControlLeaseResponse {
        [MessageBodyMember(Name="ControlLeaseResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ControlLeaseResponseBody Body;
        public ControlLeaseResponse() { }
        public ControlLeaseResponse(ControlLeaseResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ControlLeaseResponseBody {
        /// <summary>
        /// ControlLeaseResult is null when the reply has no such element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string ControlLeaseResult;
    }
    /// <summary>
    /// HeartBeat sends one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class HeartBeatRequest {
        [MessageBodyMember(Name="HeartBeat", Namespace="http://jalvivio.fenrara.com/", Order=0)] public HeartBeatRequestBody Body;
        public HeartBeatRequest() { }
        public HeartBeatRequest(HeartBeatRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class HeartBeatRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class HeartBeatResponse {
        [MessageBodyMember(Name="HeartBeatResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public HeartBeatResponseBody Body;
        public HeartBeatResponse() { }
        public HeartBeatResponse(HeartBeatResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class HeartBeatResponseBody {
        /// <summary>
        /// HeartBeatResult holds the reply text.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string HeartBeatResult;
    }
    /// <summary>
    /// TerminateLease follows the same pattern.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class TerminateLeaseRequest {
        [MessageBodyMember(Name="TerminateLease", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TerminateLeaseRequestBody Body;
        public TerminateLeaseRequest() { }
        public TerminateLeaseRequest(TerminateLeaseRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TerminateLeaseRequestBody {
        /// <summary>
        /// sMsg is its only parameter.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class TerminateLeaseResponse {
        [MessageBodyMember(Name="TerminateLeaseResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TerminateLeaseResponseBody Body;
        public TerminateLeaseResponse() { }
        public TerminateLeaseResponse(TerminateLeaseResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TerminateLeaseResponseBody {
        /// <summary>
        /// TerminateLeaseResult holds the reply text or null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string TerminateLeaseResult;
    }
    /// <summary>
    /// DisconnectUser follows the same pattern.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class DisconnectUserRequest {
        [MessageBodyMember(Name="DisconnectUser", Namespace="http://jalvivio.fenrara.com/", Order=0)] public DisconnectUserRequestBody Body;
        public DisconnectUserRequest() { }
        public DisconnectUserRequest(DisconnectUserRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class DisconnectUserRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class DisconnectUserResponse {
        [MessageBodyMember(Name="DisconnectUserResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public DisconnectUserResponseBody Body;
        public DisconnectUserResponse() { }
        public DisconnectUserResponse(DisconnectUserResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class DisconnectUserResponseBody {
        /// <summary>
        /// DisconnectUserResult is the only returned value.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string DisconnectUserResult;
    }
    /// <summary>
    /// CompanyList sends one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class CompanyListRequest {
        [MessageBodyMember(Name="CompanyList", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CompanyListRequestBody Body;
        public CompanyListRequest() { }
        public CompanyListRequest(CompanyListRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CompanyListRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class CompanyListResponse {
        [MessageBodyMember(Name="CompanyListResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CompanyListResponseBody Body;
        public CompanyListResponse() { }
        public CompanyListResponse(CompanyListResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CompanyListResponseBody {
        /// <summary>
        /// The list comes back as one string, and any splitting into items is done by the caller.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string CompanyListResult;
    }
    /// <summary>
    /// BranchList has the same shape as CompanyList.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class BranchListRequest {
        [MessageBodyMember(Name="BranchList", Namespace="http://jalvivio.fenrara.com/", Order=0)] public BranchListRequestBody Body;
        public BranchListRequest() { }
        public BranchListRequest(BranchListRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class BranchListRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class BranchListResponse {
        [MessageBodyMember(Name="BranchListResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public BranchListResponseBody Body;
        public BranchListResponse() { }
        public BranchListResponse(BranchListResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class BranchListResponseBody {
        /// <summary>
        /// BranchListResult is a single string, and any items inside it are for the caller to
        /// split.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string BranchListResult;
    }
    /// <summary>
    /// SQLServerTime takes one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class SQLServerTimeRequest {
        [MessageBodyMember(Name="SQLServerTime", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SQLServerTimeRequestBody Body;
        public SQLServerTimeRequest() { }
        public SQLServerTimeRequest(SQLServerTimeRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SQLServerTimeRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class SQLServerTimeResponse {
        [MessageBodyMember(Name="SQLServerTimeResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SQLServerTimeResponseBody Body;
        public SQLServerTimeResponse() { }
        public SQLServerTimeResponse(SQLServerTimeResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SQLServerTimeResponseBody {
        /// <summary>
        /// The time arrives as text, not as a DateTime, so the caller must parse it in the format
        /// the server writes and handle null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string SQLServerTimeResult;
    }
    /// <summary>
    /// ChangeSQLPWDS follows the one-string pattern; its name is used exactly as the element name.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class ChangeSQLPWDSRequest {
        [MessageBodyMember(Name="ChangeSQLPWDS", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ChangeSQLPWDSRequestBody Body;
        public ChangeSQLPWDSRequest() { }
        public ChangeSQLPWDSRequest(ChangeSQLPWDSRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ChangeSQLPWDSRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class ChangeSQLPWDSResponse {
        [MessageBodyMember(Name="ChangeSQLPWDSResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ChangeSQLPWDSResponseBody Body;
        public ChangeSQLPWDSResponse() { }
        public ChangeSQLPWDSResponse(ChangeSQLPWDSResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ChangeSQLPWDSResponseBody {
        /// <summary>
        /// ChangeSQLPWDSResult holds the reply text.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string ChangeSQLPWDSResult;
    }
    /// <summary>
    /// SetPort sends one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class SetPortRequest {
        [MessageBodyMember(Name="SetPort", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SetPortRequestBody Body;
        public SetPortRequest() { }
        public SetPortRequest(SetPortRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SetPortRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class SetPortResponse {
        [MessageBodyMember(Name="SetPortResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SetPortResponseBody Body;
        public SetPortResponse() { }
        public SetPortResponse(SetPortResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SetPortResponseBody {
        /// <summary>
        /// SetPortResult is the only returned value.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string SetPortResult;
    }
    /// <summary>
    /// TraceMessage sends one string but has no return value.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class TraceMessageRequest {
        [MessageBodyMember(Name="TraceMessage", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TraceMessageRequestBody Body;
        public TraceMessageRequest() { }
        public TraceMessageRequest(TraceMessageRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TraceMessageRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class TraceMessageResponse {
        [MessageBodyMember(Name="TraceMessageResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TraceMessageResponseBody Body;
        public TraceMessageResponse() { }
        public TraceMessageResponse(TraceMessageResponseBody Body) { this.Body = Body; }
    }
    /// <summary>
    /// This body is empty, so the reply carries no value. Only the arrival of the
    /// TraceMessageResponse element, or a fault, shows how the call ended.
    /// </summary>
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TraceMessageResponseBody {
    }
    /// <summary>
    /// TestEmail also sends one string and returns nothing.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class TestEmailRequest {
        [MessageBodyMember(Name="TestEmail", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TestEmailRequestBody Body;
        public TestEmailRequest() { }
        public TestEmailRequest(TestEmailRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TestEmailRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class TestEmailResponse {
        [MessageBodyMember(Name="TestEmailResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TestEmailResponseBody Body;
        public TestEmailResponse() { }
        public TestEmailResponse(TestEmailResponseBody Body) { this.Body = Body; }
    }
    /// <summary>
    /// This body is empty like TraceMessageResponseBody, so the reply carries no value.
    /// </summary>
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TestEmailResponseBody {
    }
    /// <summary>
    /// CheckSystemReleaseID sends one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class CheckSystemReleaseIDRequest {
        [MessageBodyMember(Name="CheckSystemReleaseID", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CheckSystemReleaseIDRequestBody Body;
        public CheckSystemReleaseIDRequest() { }
        public CheckSystemReleaseIDRequest(CheckSystemReleaseIDRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CheckSystemReleaseIDRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class CheckSystemReleaseIDResponse {
        [MessageBodyMember(Name="CheckSystemReleaseIDResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public CheckSystemReleaseIDResponseBody Body;
        public CheckSystemReleaseIDResponse() { }
        public CheckSystemReleaseIDResponse(CheckSystemReleaseIDResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class CheckSystemReleaseIDResponseBody {
        /// <summary>
        /// CheckSystemReleaseIDResult holds the reply text or null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string CheckSystemReleaseIDResult;
    }
    /// <summary>
    /// SetSystemReleaseID sends one string and gets no value back.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class SetSystemReleaseIDRequest {
        [MessageBodyMember(Name="SetSystemReleaseID", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SetSystemReleaseIDRequestBody Body;
        public SetSystemReleaseIDRequest() { }
        public SetSystemReleaseIDRequest(SetSystemReleaseIDRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SetSystemReleaseIDRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class SetSystemReleaseIDResponse {
        [MessageBodyMember(Name="SetSystemReleaseIDResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public SetSystemReleaseIDResponseBody Body;
        public SetSystemReleaseIDResponse() { }
        public SetSystemReleaseIDResponse(SetSystemReleaseIDResponseBody Body) { this.Body = Body; }
    }
    /// <summary>
    /// This body is empty, so the reply only confirms that the call ended without a fault.
    /// </summary>
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class SetSystemReleaseIDResponseBody {
    }
    /// <summary>
    /// GetUpdateLocation is one of two operations here with two parameters.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class GetUpdateLocationRequest {
        [MessageBodyMember(Name="GetUpdateLocation", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetUpdateLocationRequestBody Body;
        public GetUpdateLocationRequest() { }
        public GetUpdateLocationRequest(GetUpdateLocationRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetUpdateLocationRequestBody {
        /// <summary>
        /// Order fixes sRequestor first and ReleaseIdentifier second. Without Order,
        /// DataContractSerializer sorts members ordinally by name, which would put
        /// ReleaseIdentifier ('R') before sRequestor ('s') and reverse the sequence the server
        /// reads.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sRequestor;
        /// <summary>
        /// A null ReleaseIdentifier is omitted, so the server then receives sRequestor alone.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)] public string ReleaseIdentifier;
    }
    [MessageContract(IsWrapped=false)] internal class GetUpdateLocationResponse {
        [MessageBodyMember(Name="GetUpdateLocationResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetUpdateLocationResponseBody Body;
        public GetUpdateLocationResponse() { }
        public GetUpdateLocationResponse(GetUpdateLocationResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetUpdateLocationResponseBody {
        /// <summary>
        /// GetUpdateLocationResult holds the reply text.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string GetUpdateLocationResult;
    }
    /// <summary>
    /// GetUpdateLocationPath takes the same two parameters as GetUpdateLocation.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class GetUpdateLocationPathRequest {
        [MessageBodyMember(Name="GetUpdateLocationPath", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetUpdateLocationPathRequestBody Body;
        public GetUpdateLocationPathRequest() { }
        public GetUpdateLocationPathRequest(GetUpdateLocationPathRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetUpdateLocationPathRequestBody {
        /// <summary>
        /// As in GetUpdateLocation, Order 0 places sRequestor first.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sRequestor;
        /// <summary>
        /// Order 1 keeps ReleaseIdentifier after sRequestor.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)] public string ReleaseIdentifier;
    }
    [MessageContract(IsWrapped=false)] internal class GetUpdateLocationPathResponse {
        [MessageBodyMember(Name="GetUpdateLocationPathResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public GetUpdateLocationPathResponseBody Body;
        public GetUpdateLocationPathResponse() { }
        public GetUpdateLocationPathResponse(GetUpdateLocationPathResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class GetUpdateLocationPathResponseBody {
        /// <summary>
        /// GetUpdateLocationPathResult is the only returned value.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string GetUpdateLocationPathResult;
    }
    /// <summary>
    /// ValidateSubscription follows the one-string request and reply pattern.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class ValidateSubscriptionRequest {
        [MessageBodyMember(Name="ValidateSubscription", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ValidateSubscriptionRequestBody Body;
        public ValidateSubscriptionRequest() { }
        public ValidateSubscriptionRequest(ValidateSubscriptionRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ValidateSubscriptionRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class ValidateSubscriptionResponse {
        [MessageBodyMember(Name="ValidateSubscriptionResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public ValidateSubscriptionResponseBody Body;
        public ValidateSubscriptionResponse() { }
        public ValidateSubscriptionResponse(ValidateSubscriptionResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class ValidateSubscriptionResponseBody {
        /// <summary>
        /// ValidateSubscriptionResult holds the reply text or null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string ValidateSubscriptionResult;
    }
    /// <summary>
    /// TaskEngineConnect sends one string and returns one string.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class TaskEngineConnectRequest {
        [MessageBodyMember(Name="TaskEngineConnect", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TaskEngineConnectRequestBody Body;
        public TaskEngineConnectRequest() { }
        public TaskEngineConnectRequest(TaskEngineConnectRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TaskEngineConnectRequestBody {
        /// <summary>
        /// The parameter is sMsg.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class TaskEngineConnectResponse {
        [MessageBodyMember(Name="TaskEngineConnectResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TaskEngineConnectResponseBody Body;
        public TaskEngineConnectResponse() { }
        public TaskEngineConnectResponse(TaskEngineConnectResponseBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TaskEngineConnectResponseBody {
        /// <summary>
        /// TaskEngineConnectResult holds the reply text.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string TaskEngineConnectResult;
    }
    /// <summary>
    /// TaskEngineDisconnect follows the same one-string request pattern.
    /// </summary>
    [MessageContract(IsWrapped=false)] internal class TaskEngineDisconnectRequest {
        [MessageBodyMember(Name="TaskEngineDisconnect", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TaskEngineDisconnectRequestBody Body;
        public TaskEngineDisconnectRequest() { }
        public TaskEngineDisconnectRequest(TaskEngineDisconnectRequestBody Body) { this.Body = Body; }
    }
    [DataContract(Namespace="http://jalvivio.fenrara.com/")] internal class TaskEngineDisconnectRequestBody {
        /// <summary>
        /// The parameter is sMsg, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)] public string sMsg;
    }
    [MessageContract(IsWrapped=false)] internal class TaskEngineDisconnectResponse {
        /// <summary>
        /// The reply is read from the TaskEngineDisconnectResponse element in the service
        /// namespace.
        /// </summary>
        [MessageBodyMember(Name="TaskEngineDisconnectResponse", Namespace="http://jalvivio.fenrara.com/", Order=0)] public TaskEngineDisconnectResponseBody Body;
        public TaskEngineDisconnectResponse() { }
        public TaskEngineDisconnectResponse(TaskEngineDisconnectResponseBody Body) { this.Body = Body; }
    }
}
