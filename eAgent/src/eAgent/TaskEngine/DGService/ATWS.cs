namespace eAgent.TaskEngine.DGService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://jalvivio.fenrara.com/")]
    internal class TaskEngineDisconnectResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string TaskEngineDisconnectResult;
        
        public TaskEngineDisconnectResponseBody() {
        }
        
        public TaskEngineDisconnectResponseBody(string TaskEngineDisconnectResult) {
            this.TaskEngineDisconnectResult = TaskEngineDisconnectResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class DGServiceSoapClient : System.ServiceModel.ClientBase<eAgent.TaskEngine.DGService.DGServiceSoap>, eAgent.TaskEngine.DGService.DGServiceSoap {
        
        public DGServiceSoapClient() {
        }
        
        public DGServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DGServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DGServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DGServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.GetServerStatusResponse DGServiceSoap.GetServerStatus(eAgent.TaskEngine.DGService.GetServerStatusRequest request) {
            return base.Channel.GetServerStatus(request);
        }
        
        public string GetServerStatus() {
            eAgent.TaskEngine.DGService.GetServerStatusRequest inValue = new eAgent.TaskEngine.DGService.GetServerStatusRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.GetServerStatusRequestBody();
            eAgent.TaskEngine.DGService.GetServerStatusResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).GetServerStatus(inValue);
            return retVal.Body.GetServerStatusResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.InitResponse DGServiceSoap.Init(eAgent.TaskEngine.DGService.InitRequest request) {
            return base.Channel.Init(request);
        }
        
        public string Init() {
            eAgent.TaskEngine.DGService.InitRequest inValue = new eAgent.TaskEngine.DGService.InitRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.InitRequestBody();
            eAgent.TaskEngine.DGService.InitResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).Init(inValue);
            return retVal.Body.InitResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.Init2Response DGServiceSoap.Init2(eAgent.TaskEngine.DGService.Init2Request request) {
            return base.Channel.Init2(request);
        }
        
        public string Init2(string sMsg) {
            eAgent.TaskEngine.DGService.Init2Request inValue = new eAgent.TaskEngine.DGService.Init2Request();
            inValue.Body = new eAgent.TaskEngine.DGService.Init2RequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.Init2Response retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).Init2(inValue);
            return retVal.Body.Init2Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.HelloResponse DGServiceSoap.Hello(eAgent.TaskEngine.DGService.HelloRequest request) {
            return base.Channel.Hello(request);
        }
        
        public string Hello(string sMsg) {
            eAgent.TaskEngine.DGService.HelloRequest inValue = new eAgent.TaskEngine.DGService.HelloRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.HelloRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.HelloResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).Hello(inValue);
            return retVal.Body.HelloResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.SessionValResponse DGServiceSoap.SessionVal(eAgent.TaskEngine.DGService.SessionValRequest request) {
            return base.Channel.SessionVal(request);
        }
        
        public string SessionVal(string sMsg) {
            eAgent.TaskEngine.DGService.SessionValRequest inValue = new eAgent.TaskEngine.DGService.SessionValRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.SessionValRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.SessionValResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).SessionVal(inValue);
            return retVal.Body.SessionValResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.ServerIdentResponse DGServiceSoap.ServerIdent(eAgent.TaskEngine.DGService.ServerIdentRequest request) {
            return base.Channel.ServerIdent(request);
        }
        
        public string ServerIdent(string sMsg) {
            eAgent.TaskEngine.DGService.ServerIdentRequest inValue = new eAgent.TaskEngine.DGService.ServerIdentRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.ServerIdentRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.ServerIdentResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).ServerIdent(inValue);
            return retVal.Body.ServerIdentResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.CompanyResponse DGServiceSoap.Company(eAgent.TaskEngine.DGService.CompanyRequest request) {
            return base.Channel.Company(request);
        }
        
        public string Company(string sMsg) {
            eAgent.TaskEngine.DGService.CompanyRequest inValue = new eAgent.TaskEngine.DGService.CompanyRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.CompanyRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.CompanyResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).Company(inValue);
            return retVal.Body.CompanyResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.KeyStringResponse DGServiceSoap.KeyString(eAgent.TaskEngine.DGService.KeyStringRequest request) {
            return base.Channel.KeyString(request);
        }
        
        public string KeyString(string sMsg) {
            eAgent.TaskEngine.DGService.KeyStringRequest inValue = new eAgent.TaskEngine.DGService.KeyStringRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.KeyStringRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.KeyStringResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).KeyString(inValue);
            return retVal.Body.KeyStringResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.KeyDataGetResponse DGServiceSoap.KeyDataGet(eAgent.TaskEngine.DGService.KeyDataGetRequest request) {
            return base.Channel.KeyDataGet(request);
        }
        
        public string KeyDataGet(string sMsg) {
            eAgent.TaskEngine.DGService.KeyDataGetRequest inValue = new eAgent.TaskEngine.DGService.KeyDataGetRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.KeyDataGetRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.KeyDataGetResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).KeyDataGet(inValue);
            return retVal.Body.KeyDataGetResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.KeyDataFromStringGetResponse DGServiceSoap.KeyDataFromStringGet(eAgent.TaskEngine.DGService.KeyDataFromStringGetRequest request) {
            return base.Channel.KeyDataFromStringGet(request);
        }
        
        public string KeyDataFromStringGet(string sMsg) {
            eAgent.TaskEngine.DGService.KeyDataFromStringGetRequest inValue = new eAgent.TaskEngine.DGService.KeyDataFromStringGetRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.KeyDataFromStringGetRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.KeyDataFromStringGetResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).KeyDataFromStringGet(inValue);
            return retVal.Body.KeyDataFromStringGetResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.KeyFeatureDataGetResponse DGServiceSoap.KeyFeatureDataGet(eAgent.TaskEngine.DGService.KeyFeatureDataGetRequest request) {
            return base.Channel.KeyFeatureDataGet(request);
        }
        
        public string KeyFeatureDataGet(string sMsg) {
            eAgent.TaskEngine.DGService.KeyFeatureDataGetRequest inValue = new eAgent.TaskEngine.DGService.KeyFeatureDataGetRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.KeyFeatureDataGetRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.KeyFeatureDataGetResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).KeyFeatureDataGet(inValue);
            return retVal.Body.KeyFeatureDataGetResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.GetProductLicensesResponse DGServiceSoap.GetProductLicenses(eAgent.TaskEngine.DGService.GetProductLicensesRequest request) {
            return base.Channel.GetProductLicenses(request);
        }
        
        public string GetProductLicenses(string sMsg) {
            eAgent.TaskEngine.DGService.GetProductLicensesRequest inValue = new eAgent.TaskEngine.DGService.GetProductLicensesRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.GetProductLicensesRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.GetProductLicensesResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).GetProductLicenses(inValue);
            return retVal.Body.GetProductLicensesResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.KeyInstallResponse DGServiceSoap.KeyInstall(eAgent.TaskEngine.DGService.KeyInstallRequest request) {
            return base.Channel.KeyInstall(request);
        }
        
        public string KeyInstall(string sMsg) {
            eAgent.TaskEngine.DGService.KeyInstallRequest inValue = new eAgent.TaskEngine.DGService.KeyInstallRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.KeyInstallRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.KeyInstallResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).KeyInstall(inValue);
            return retVal.Body.KeyInstallResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.NumberOfCurrentUsersResponse DGServiceSoap.NumberOfCurrentUsers(eAgent.TaskEngine.DGService.NumberOfCurrentUsersRequest request) {
            return base.Channel.NumberOfCurrentUsers(request);
        }
        
        public string NumberOfCurrentUsers(string sMsg) {
            eAgent.TaskEngine.DGService.NumberOfCurrentUsersRequest inValue = new eAgent.TaskEngine.DGService.NumberOfCurrentUsersRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.NumberOfCurrentUsersRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.NumberOfCurrentUsersResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).NumberOfCurrentUsers(inValue);
            return retVal.Body.NumberOfCurrentUsersResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.ConnectUserResponse DGServiceSoap.ConnectUser(eAgent.TaskEngine.DGService.ConnectUserRequest request) {
            return base.Channel.ConnectUser(request);
        }
        
        public string ConnectUser(string sMsg) {
            eAgent.TaskEngine.DGService.ConnectUserRequest inValue = new eAgent.TaskEngine.DGService.ConnectUserRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.ConnectUserRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.ConnectUserResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).ConnectUser(inValue);
            return retVal.Body.ConnectUserResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.ControlLeaseResponse DGServiceSoap.ControlLease(eAgent.TaskEngine.DGService.ControlLeaseRequest request) {
            return base.Channel.ControlLease(request);
        }
        
        public string ControlLease(string sMsg) {
            eAgent.TaskEngine.DGService.ControlLeaseRequest inValue = new eAgent.TaskEngine.DGService.ControlLeaseRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.ControlLeaseRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.ControlLeaseResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).ControlLease(inValue);
            return retVal.Body.ControlLeaseResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.HeartBeatResponse DGServiceSoap.HeartBeat(eAgent.TaskEngine.DGService.HeartBeatRequest request) {
            return base.Channel.HeartBeat(request);
        }
        
        public string HeartBeat(string sMsg) {
            eAgent.TaskEngine.DGService.HeartBeatRequest inValue = new eAgent.TaskEngine.DGService.HeartBeatRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.HeartBeatRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.HeartBeatResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).HeartBeat(inValue);
            return retVal.Body.HeartBeatResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.TerminateLeaseResponse DGServiceSoap.TerminateLease(eAgent.TaskEngine.DGService.TerminateLeaseRequest request) {
            return base.Channel.TerminateLease(request);
        }
        
        public string TerminateLease(string sMsg) {
            eAgent.TaskEngine.DGService.TerminateLeaseRequest inValue = new eAgent.TaskEngine.DGService.TerminateLeaseRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.TerminateLeaseRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.TerminateLeaseResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).TerminateLease(inValue);
            return retVal.Body.TerminateLeaseResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.DisconnectUserResponse DGServiceSoap.DisconnectUser(eAgent.TaskEngine.DGService.DisconnectUserRequest request) {
            return base.Channel.DisconnectUser(request);
        }
        
        public string DisconnectUser(string sMsg) {
            eAgent.TaskEngine.DGService.DisconnectUserRequest inValue = new eAgent.TaskEngine.DGService.DisconnectUserRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.DisconnectUserRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.DisconnectUserResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).DisconnectUser(inValue);
            return retVal.Body.DisconnectUserResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.CompanyListResponse DGServiceSoap.CompanyList(eAgent.TaskEngine.DGService.CompanyListRequest request) {
            return base.Channel.CompanyList(request);
        }
        
        public string CompanyList(string sMsg) {
            eAgent.TaskEngine.DGService.CompanyListRequest inValue = new eAgent.TaskEngine.DGService.CompanyListRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.CompanyListRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.CompanyListResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).CompanyList(inValue);
            return retVal.Body.CompanyListResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.BranchListResponse DGServiceSoap.BranchList(eAgent.TaskEngine.DGService.BranchListRequest request) {
            return base.Channel.BranchList(request);
        }
        
        public string BranchList(string sMsg) {
            eAgent.TaskEngine.DGService.BranchListRequest inValue = new eAgent.TaskEngine.DGService.BranchListRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.BranchListRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.BranchListResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).BranchList(inValue);
            return retVal.Body.BranchListResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.SQLServerTimeResponse DGServiceSoap.SQLServerTime(eAgent.TaskEngine.DGService.SQLServerTimeRequest request) {
            return base.Channel.SQLServerTime(request);
        }
        
        public string SQLServerTime(string sMsg) {
            eAgent.TaskEngine.DGService.SQLServerTimeRequest inValue = new eAgent.TaskEngine.DGService.SQLServerTimeRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.SQLServerTimeRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.SQLServerTimeResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).SQLServerTime(inValue);
            return retVal.Body.SQLServerTimeResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.ChangeSQLPWDSResponse DGServiceSoap.ChangeSQLPWDS(eAgent.TaskEngine.DGService.ChangeSQLPWDSRequest request) {
            return base.Channel.ChangeSQLPWDS(request);
        }
        
        public string ChangeSQLPWDS(string sMsg) {
            eAgent.TaskEngine.DGService.ChangeSQLPWDSRequest inValue = new eAgent.TaskEngine.DGService.ChangeSQLPWDSRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.ChangeSQLPWDSRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.ChangeSQLPWDSResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).ChangeSQLPWDS(inValue);
            return retVal.Body.ChangeSQLPWDSResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.SetPortResponse DGServiceSoap.SetPort(eAgent.TaskEngine.DGService.SetPortRequest request) {
            return base.Channel.SetPort(request);
        }
        
        public string SetPort(string sMsg) {
            eAgent.TaskEngine.DGService.SetPortRequest inValue = new eAgent.TaskEngine.DGService.SetPortRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.SetPortRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.SetPortResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).SetPort(inValue);
            return retVal.Body.SetPortResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.TraceMessageResponse DGServiceSoap.TraceMessage(eAgent.TaskEngine.DGService.TraceMessageRequest request) {
            return base.Channel.TraceMessage(request);
        }
        
        public void TraceMessage(string sMsg) {
            eAgent.TaskEngine.DGService.TraceMessageRequest inValue = new eAgent.TaskEngine.DGService.TraceMessageRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.TraceMessageRequestBody();
            inValue.Body.sMsg = sMsg;
            ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).TraceMessage(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.TestEmailResponse DGServiceSoap.TestEmail(eAgent.TaskEngine.DGService.TestEmailRequest request) {
            return base.Channel.TestEmail(request);
        }
        
        public void TestEmail(string sMsg) {
            eAgent.TaskEngine.DGService.TestEmailRequest inValue = new eAgent.TaskEngine.DGService.TestEmailRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.TestEmailRequestBody();
            inValue.Body.sMsg = sMsg;
            ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).TestEmail(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.CheckSystemReleaseIDResponse DGServiceSoap.CheckSystemReleaseID(eAgent.TaskEngine.DGService.CheckSystemReleaseIDRequest request) {
            return base.Channel.CheckSystemReleaseID(request);
        }
        
        public string CheckSystemReleaseID(string sMsg) {
            eAgent.TaskEngine.DGService.CheckSystemReleaseIDRequest inValue = new eAgent.TaskEngine.DGService.CheckSystemReleaseIDRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.CheckSystemReleaseIDRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.CheckSystemReleaseIDResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).CheckSystemReleaseID(inValue);
            return retVal.Body.CheckSystemReleaseIDResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.SetSystemReleaseIDResponse DGServiceSoap.SetSystemReleaseID(eAgent.TaskEngine.DGService.SetSystemReleaseIDRequest request) {
            return base.Channel.SetSystemReleaseID(request);
        }
        
        public void SetSystemReleaseID(string sMsg) {
            eAgent.TaskEngine.DGService.SetSystemReleaseIDRequest inValue = new eAgent.TaskEngine.DGService.SetSystemReleaseIDRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.SetSystemReleaseIDRequestBody();
            inValue.Body.sMsg = sMsg;
            ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).SetSystemReleaseID(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.GetUpdateLocationResponse DGServiceSoap.GetUpdateLocation(eAgent.TaskEngine.DGService.GetUpdateLocationRequest request) {
            return base.Channel.GetUpdateLocation(request);
        }
        
        public string GetUpdateLocation(string sRequestor, string ReleaseIdentifier) {
            eAgent.TaskEngine.DGService.GetUpdateLocationRequest inValue = new eAgent.TaskEngine.DGService.GetUpdateLocationRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.GetUpdateLocationRequestBody();
            inValue.Body.sRequestor = sRequestor;
            inValue.Body.ReleaseIdentifier = ReleaseIdentifier;
            eAgent.TaskEngine.DGService.GetUpdateLocationResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).GetUpdateLocation(inValue);
            return retVal.Body.GetUpdateLocationResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.GetUpdateLocationPathResponse DGServiceSoap.GetUpdateLocationPath(eAgent.TaskEngine.DGService.GetUpdateLocationPathRequest request) {
            return base.Channel.GetUpdateLocationPath(request);
        }
        
        public string GetUpdateLocationPath(string sRequestor, string ReleaseIdentifier) {
            eAgent.TaskEngine.DGService.GetUpdateLocationPathRequest inValue = new eAgent.TaskEngine.DGService.GetUpdateLocationPathRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.GetUpdateLocationPathRequestBody();
            inValue.Body.sRequestor = sRequestor;
            inValue.Body.ReleaseIdentifier = ReleaseIdentifier;
            eAgent.TaskEngine.DGService.GetUpdateLocationPathResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).GetUpdateLocationPath(inValue);
            return retVal.Body.GetUpdateLocationPathResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.ValidateSubscriptionResponse DGServiceSoap.ValidateSubscription(eAgent.TaskEngine.DGService.ValidateSubscriptionRequest request) {
            return base.Channel.ValidateSubscription(request);
        }
        
        public string ValidateSubscription(string sMsg) {
            eAgent.TaskEngine.DGService.ValidateSubscriptionRequest inValue = new eAgent.TaskEngine.DGService.ValidateSubscriptionRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.ValidateSubscriptionRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.ValidateSubscriptionResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).ValidateSubscription(inValue);
            return retVal.Body.ValidateSubscriptionResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.TaskEngineConnectResponse DGServiceSoap.TaskEngineConnect(eAgent.TaskEngine.DGService.TaskEngineConnectRequest request) {
            return base.Channel.TaskEngineConnect(request);
        }
        
        public string TaskEngineConnect(string sMsg) {
            eAgent.TaskEngine.DGService.TaskEngineConnectRequest inValue = new eAgent.TaskEngine.DGService.TaskEngineConnectRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.TaskEngineConnectRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.TaskEngineConnectResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).TaskEngineConnect(inValue);
            return retVal.Body.TaskEngineConnectResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eAgent.TaskEngine.DGService.TaskEngineDisconnectResponse DGServiceSoap.TaskEngineDisconnect(eAgent.TaskEngine.DGService.TaskEngineDisconnectRequest request) {
            return base.Channel.TaskEngineDisconnect(request);
        }
        
        public string TaskEngineDisconnect(string sMsg) {
            eAgent.TaskEngine.DGService.TaskEngineDisconnectRequest inValue = new eAgent.TaskEngine.DGService.TaskEngineDisconnectRequest();
            inValue.Body = new eAgent.TaskEngine.DGService.TaskEngineDisconnectRequestBody();
            inValue.Body.sMsg = sMsg;
            eAgent.TaskEngine.DGService.TaskEngineDisconnectResponse retVal = ((eAgent.TaskEngine.DGService.DGServiceSoap)(this)).TaskEngineDisconnect(inValue);
            return retVal.Body.TaskEngineDisconnectResult;
        }
    }
}
