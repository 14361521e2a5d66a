namespace EvdaTia.brilavio {
    using System.Runtime.Serialization;
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="updatepackageinfo", Namespace="http://brilavio.fenrara.com/Service/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class updatepackageinfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string baseversionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string targetversionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string releasetagnumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string downloadurlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ArrayOfString affectedappsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string baseversion {
            get {
                return this.baseversionField;
            }
            set {
                if ((object.ReferenceEquals(this.baseversionField, value) != true)) {
                    this.baseversionField = value;
                    this.RaisePropertyChanged("baseversion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string targetversion {
            get {
                return this.targetversionField;
            }
            set {
                if ((object.ReferenceEquals(this.targetversionField, value) != true)) {
                    this.targetversionField = value;
                    this.RaisePropertyChanged("targetversion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string releasetagnumber {
            get {
                return this.releasetagnumberField;
            }
            set {
                if ((object.ReferenceEquals(this.releasetagnumberField, value) != true)) {
                    this.releasetagnumberField = value;
                    this.RaisePropertyChanged("releasetagnumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string downloadurl {
            get {
                return this.downloadurlField;
            }
            set {
                if ((object.ReferenceEquals(this.downloadurlField, value) != true)) {
                    this.downloadurlField = value;
                    this.RaisePropertyChanged("downloadurl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public ArrayOfString affectedapps {
            get {
                return this.affectedappsField;
            }
            set {
                if ((object.ReferenceEquals(this.affectedappsField, value) != true)) {
                    this.affectedappsField = value;
                    this.RaisePropertyChanged("affectedapps");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}


namespace EvdaTia.brilavio {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brilavio.fenrara.com/Service/")]
    public class BugMailForwarderRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string sTo;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string sCC;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string sSubject;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string sBody;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string sAttachmentFilename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] arAttachmentBuffer;
        
        public BugMailForwarderRequestBody() {
        }
        
        public BugMailForwarderRequestBody(string sTo, string sCC, string sSubject, string sBody, string sAttachmentFilename, byte[] arAttachmentBuffer) {
            this.sTo = sTo;
            this.sCC = sCC;
            this.sSubject = sSubject;
            this.sBody = sBody;
            this.sAttachmentFilename = sAttachmentFilename;
            this.arAttachmentBuffer = arAttachmentBuffer;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ServiceSoapClient : System.ServiceModel.ClientBase<ServiceSoap>, ServiceSoap {
        
        public ServiceSoapClient() {
        }
        
        public ServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NotifyResponse ServiceSoap.Notify(NotifyRequest request) {
            return base.Channel.Notify(request);
        }
        
        public void Notify(string sInfoMessage) {
            NotifyRequest inValue = new NotifyRequest();
            inValue.Body = new NotifyRequestBody();
            inValue.Body.sInfoMessage = sInfoMessage;
            ((ServiceSoap)(this)).Notify(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BugMailForwarderResponse ServiceSoap.BugMailForwarder(BugMailForwarderRequest request) {
            return base.Channel.BugMailForwarder(request);
        }
        
        public bool BugMailForwarder(string sTo, string sCC, string sSubject, string sBody, string sAttachmentFilename, byte[] arAttachmentBuffer) {
            BugMailForwarderRequest inValue = new BugMailForwarderRequest();
            inValue.Body = new BugMailForwarderRequestBody();
            inValue.Body.sTo = sTo;
            inValue.Body.sCC = sCC;
            inValue.Body.sSubject = sSubject;
            inValue.Body.sBody = sBody;
            inValue.Body.sAttachmentFilename = sAttachmentFilename;
            inValue.Body.arAttachmentBuffer = arAttachmentBuffer;
            BugMailForwarderResponse retVal = ((ServiceSoap)(this)).BugMailForwarder(inValue);
            return retVal.Body.BugMailForwarderResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateResponse ServiceSoap.Validate(ValidateRequest request) {
            return base.Channel.Validate(request);
        }
        
        public string Validate(string sRequest) {
            ValidateRequest inValue = new ValidateRequest();
            inValue.Body = new ValidateRequestBody();
            inValue.Body.sRequest = sRequest;
            ValidateResponse retVal = ((ServiceSoap)(this)).Validate(inValue);
            return retVal.Body.ValidateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUpdatesForVersionResponse ServiceSoap.GetUpdatesForVersion(GetUpdatesForVersionRequest request) {
            return base.Channel.GetUpdatesForVersion(request);
        }
        
        public ArrayOfUpdatepackageinfo GetUpdatesForVersion(string sVersion) {
            GetUpdatesForVersionRequest inValue = new GetUpdatesForVersionRequest();
            inValue.Body = new GetUpdatesForVersionRequestBody();
            inValue.Body.sVersion = sVersion;
            GetUpdatesForVersionResponse retVal = ((ServiceSoap)(this)).GetUpdatesForVersion(inValue);
            return retVal.Body.GetUpdatesForVersionResult;
        }
    }
}
