#pragma warning disable 1591

namespace eAgent.TaskEngine.DGService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://jalvivio.fenrara.com/", ConfigurationName="DGService.DGServiceSoap")]
    internal interface DGServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/GetServerStatus", ReplyAction="*")]
        GetServerStatusResponse GetServerStatus(GetServerStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/Init", ReplyAction="*")]
        InitResponse Init(InitRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/Init2", ReplyAction="*")]
        Init2Response Init2(Init2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/Hello", ReplyAction="*")]
        HelloResponse Hello(HelloRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/SessionVal", ReplyAction="*")]
        SessionValResponse SessionVal(SessionValRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/ServerIdent", ReplyAction="*")]
        ServerIdentResponse ServerIdent(ServerIdentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/Company", ReplyAction="*")]
        CompanyResponse Company(CompanyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/KeyString", ReplyAction="*")]
        KeyStringResponse KeyString(KeyStringRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/KeyDataGet", ReplyAction="*")]
        KeyDataGetResponse KeyDataGet(KeyDataGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/KeyDataFromStringGet", ReplyAction="*")]
        KeyDataFromStringGetResponse KeyDataFromStringGet(KeyDataFromStringGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/KeyFeatureDataGet", ReplyAction="*")]
        KeyFeatureDataGetResponse KeyFeatureDataGet(KeyFeatureDataGetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/GetProductLicenses", ReplyAction="*")]
        GetProductLicensesResponse GetProductLicenses(GetProductLicensesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/KeyInstall", ReplyAction="*")]
        KeyInstallResponse KeyInstall(KeyInstallRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/NumberOfCurrentUsers", ReplyAction="*")]
        NumberOfCurrentUsersResponse NumberOfCurrentUsers(NumberOfCurrentUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/ConnectUser", ReplyAction="*")]
        ConnectUserResponse ConnectUser(ConnectUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/ControlLease", ReplyAction="*")]
        ControlLeaseResponse ControlLease(ControlLeaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/HeartBeat", ReplyAction="*")]
        HeartBeatResponse HeartBeat(HeartBeatRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/TerminateLease", ReplyAction="*")]
        TerminateLeaseResponse TerminateLease(TerminateLeaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/DisconnectUser", ReplyAction="*")]
        DisconnectUserResponse DisconnectUser(DisconnectUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/CompanyList", ReplyAction="*")]
        CompanyListResponse CompanyList(CompanyListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/BranchList", ReplyAction="*")]
        BranchListResponse BranchList(BranchListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/SQLServerTime", ReplyAction="*")]
        SQLServerTimeResponse SQLServerTime(SQLServerTimeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/ChangeSQLPWDS", ReplyAction="*")]
        ChangeSQLPWDSResponse ChangeSQLPWDS(ChangeSQLPWDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/SetPort", ReplyAction="*")]
        SetPortResponse SetPort(SetPortRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/TraceMessage", ReplyAction="*")]
        TraceMessageResponse TraceMessage(TraceMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/TestEmail", ReplyAction="*")]
        TestEmailResponse TestEmail(TestEmailRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/CheckSystemReleaseID", ReplyAction="*")]
        CheckSystemReleaseIDResponse CheckSystemReleaseID(CheckSystemReleaseIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/SetSystemReleaseID", ReplyAction="*")]
        SetSystemReleaseIDResponse SetSystemReleaseID(SetSystemReleaseIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/GetUpdateLocation", ReplyAction="*")]
        GetUpdateLocationResponse GetUpdateLocation(GetUpdateLocationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/GetUpdateLocationPath", ReplyAction="*")]
        GetUpdateLocationPathResponse GetUpdateLocationPath(GetUpdateLocationPathRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/ValidateSubscription", ReplyAction="*")]
        ValidateSubscriptionResponse ValidateSubscription(ValidateSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/TaskEngineConnect", ReplyAction="*")]
        TaskEngineConnectResponse TaskEngineConnect(TaskEngineConnectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://jalvivio.fenrara.com/TaskEngineDisconnect", ReplyAction="*")]
        TaskEngineDisconnectResponse TaskEngineDisconnect(TaskEngineDisconnectRequest request);
    }

#pragma warning restore 1591
}
namespace eAgent.TaskEngine.net.autotask.webservices5 {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autotask.net/ATWS/v1_5/")]
    public enum EntityReturnInfoDatabaseAction {
        
        None,
        
        Created,
        
        Updated,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void createCompletedEventHandler(object sender, createCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void queryCompletedEventHandler(object sender, queryCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void updateCompletedEventHandler(object sender, updateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void deleteCompletedEventHandler(object sender, deleteCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void getEntityInfoCompletedEventHandler(object sender, getEntityInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void getUDFInfoCompletedEventHandler(object sender, getUDFInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void getZoneInfoCompletedEventHandler(object sender, getZoneInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void getThresholdAndUsageInfoCompletedEventHandler(object sender, getThresholdAndUsageInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAttachmentCompletedEventHandler(object sender, GetAttachmentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void CreateAttachmentCompletedEventHandler(object sender, CreateAttachmentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void DeleteAttachmentCompletedEventHandler(object sender, DeleteAttachmentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetFieldInfoCompletedEventHandler(object sender, GetFieldInfoCompletedEventArgs e);
}

#pragma warning restore 1591
