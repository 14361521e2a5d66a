namespace POProcessorPOExport.com.fenrara.vc {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.5420")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VendorConnectorSoap", Namespace="http://vc.fenrara.com/vendorconnector/")]
    public class VendorConnector : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback testVendorConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorShippingInformationOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorInvoicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorItemPricingOperationCompleted;
        
        private System.Threading.SendOrPostCallback placeVendorOrderOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPartnerIconsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPOPVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkPOPVersionsOperationCompleted;

        private System.Threading.SendOrPostCallback ProcessNotificationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorSingleItemPricingOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorSingleInvoiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckServerStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUnitsOfMeasureOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorInfoByFunctionOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVendorListByFunctionOperationCompleted;
        
        private System.Threading.SendOrPostCallback getShipMethodsForVendorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getShipMethodsForVendorOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFreightConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GenerateInvoicesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public VendorConnector() {
            this.Url = global::POProcessorPOExport.Properties.Settings.Default.POProcessorPOExport_com_fenrara_vc_VendorConnector;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event testVendorConnectionCompletedEventHandler testVendorConnectionCompleted;
        
        public event getVendorShippingInformationCompletedEventHandler getVendorShippingInformationCompleted;
        
        public event getVendorInvoicesCompletedEventHandler getVendorInvoicesCompleted;
        
        public event getVendorItemPricingCompletedEventHandler getVendorItemPricingCompleted;
        
        public event placeVendorOrderCompletedEventHandler placeVendorOrderCompleted;
        
        public event getPartnerIconsCompletedEventHandler getPartnerIconsCompleted;
        
        public event getPOPVersionsCompletedEventHandler getPOPVersionsCompleted;
        
        public event checkPOPVersionsCompletedEventHandler checkPOPVersionsCompleted;
        
        public event ProcessNotificationsCompletedEventHandler ProcessNotificationsCompleted;
        
        public event getVendorSingleItemPricingCompletedEventHandler getVendorSingleItemPricingCompleted;
        
        public event getVendorSingleInvoiceCompletedEventHandler getVendorSingleInvoiceCompleted;
        
        public event CheckServerStatusCompletedEventHandler CheckServerStatusCompleted;
        
        public event getUnitsOfMeasureCompletedEventHandler getUnitsOfMeasureCompleted;
        
        public event getVendorInfoCompletedEventHandler getVendorInfoCompleted;
        
        public event getVendorListCompletedEventHandler getVendorListCompleted;
        
        public event getVendorInfoByFunctionCompletedEventHandler getVendorInfoByFunctionCompleted;
        
        public event getVendorListByFunctionCompletedEventHandler getVendorListByFunctionCompleted;
        
        public event getShipMethodsForVendorsCompletedEventHandler getShipMethodsForVendorsCompleted;
        
        public event getShipMethodsForVendorCompletedEventHandler getShipMethodsForVendorCompleted;
        
        public event getFreightConfigurationCompletedEventHandler getFreightConfigurationCompleted;
        
        public event GenerateInvoicesCompletedEventHandler GenerateInvoicesCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/testVendorConnection", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool testVendorConnection(string AuthToken, string PassKey, string VendorName) {
            object[] results = this.Invoke("testVendorConnection", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName});
            return ((bool)(results[0]));
        }
        
        public void testVendorConnectionAsync(string AuthToken, string PassKey, string VendorName) {
            this.testVendorConnectionAsync(AuthToken, PassKey, VendorName, null);
        }
        
        public void testVendorConnectionAsync(string AuthToken, string PassKey, string VendorName, object userState) {
            if ((this.testVendorConnectionOperationCompleted == null)) {
                this.testVendorConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OntestVendorConnectionOperationCompleted);
            }
            this.InvokeAsync("testVendorConnection", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName}, this.testVendorConnectionOperationCompleted, userState);
        }
        
        private void OntestVendorConnectionOperationCompleted(object arg) {
            if ((this.testVendorConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.testVendorConnectionCompleted(this, new testVendorConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorShippingInformation", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ShippingInformation[] getVendorShippingInformation(string AuthToken, string PassKey, string VendorName, string[] PONumbers) {
            object[] results = this.Invoke("getVendorShippingInformation", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumbers});
            return ((ShippingInformation[])(results[0]));
        }
        
        public void getVendorShippingInformationAsync(string AuthToken, string PassKey, string VendorName, string[] PONumbers) {
            this.getVendorShippingInformationAsync(AuthToken, PassKey, VendorName, PONumbers, null);
        }
        
        public void getVendorShippingInformationAsync(string AuthToken, string PassKey, string VendorName, string[] PONumbers, object userState) {
            if ((this.getVendorShippingInformationOperationCompleted == null)) {
                this.getVendorShippingInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorShippingInformationOperationCompleted);
            }
            this.InvokeAsync("getVendorShippingInformation", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumbers}, this.getVendorShippingInformationOperationCompleted, userState);
        }
        
        private void OngetVendorShippingInformationOperationCompleted(object arg) {
            if ((this.getVendorShippingInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorShippingInformationCompleted(this, new getVendorShippingInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorInvoices", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurchaseReceiptAndVoucher[] getVendorInvoices(string AuthToken, string PassKey, string VendorName, string[] PONumbers) {
            object[] results = this.Invoke("getVendorInvoices", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumbers});
            return ((PurchaseReceiptAndVoucher[])(results[0]));
        }
        
        public void getVendorInvoicesAsync(string AuthToken, string PassKey, string VendorName, string[] PONumbers) {
            this.getVendorInvoicesAsync(AuthToken, PassKey, VendorName, PONumbers, null);
        }
        
        public void getVendorInvoicesAsync(string AuthToken, string PassKey, string VendorName, string[] PONumbers, object userState) {
            if ((this.getVendorInvoicesOperationCompleted == null)) {
                this.getVendorInvoicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorInvoicesOperationCompleted);
            }
            this.InvokeAsync("getVendorInvoices", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumbers}, this.getVendorInvoicesOperationCompleted, userState);
        }
        
        private void OngetVendorInvoicesOperationCompleted(object arg) {
            if ((this.getVendorInvoicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorInvoicesCompleted(this, new getVendorInvoicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorItemPricing", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PriceAndAvailabilityData[] getVendorItemPricing(string AuthToken, string PassKey, string VendorName, string[] Items) {
            object[] results = this.Invoke("getVendorItemPricing", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Items});
            return ((PriceAndAvailabilityData[])(results[0]));
        }
        
        public void getVendorItemPricingAsync(string AuthToken, string PassKey, string VendorName, string[] Items) {
            this.getVendorItemPricingAsync(AuthToken, PassKey, VendorName, Items, null);
        }
        
        public void getVendorItemPricingAsync(string AuthToken, string PassKey, string VendorName, string[] Items, object userState) {
            if ((this.getVendorItemPricingOperationCompleted == null)) {
                this.getVendorItemPricingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorItemPricingOperationCompleted);
            }
            this.InvokeAsync("getVendorItemPricing", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Items}, this.getVendorItemPricingOperationCompleted, userState);
        }
        
        private void OngetVendorItemPricingOperationCompleted(object arg) {
            if ((this.getVendorItemPricingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorItemPricingCompleted(this, new getVendorItemPricingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/placeVendorOrder", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OrderResult placeVendorOrder(string AuthToken, string PassKey, string VendorName, VendorOrder Order) {
            object[] results = this.Invoke("placeVendorOrder", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Order});
            return ((OrderResult)(results[0]));
        }
        
        public void placeVendorOrderAsync(string AuthToken, string PassKey, string VendorName, VendorOrder Order) {
            this.placeVendorOrderAsync(AuthToken, PassKey, VendorName, Order, null);
        }
        
        public void placeVendorOrderAsync(string AuthToken, string PassKey, string VendorName, VendorOrder Order, object userState) {
            if ((this.placeVendorOrderOperationCompleted == null)) {
                this.placeVendorOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnplaceVendorOrderOperationCompleted);
            }
            this.InvokeAsync("placeVendorOrder", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Order}, this.placeVendorOrderOperationCompleted, userState);
        }
        
        private void OnplaceVendorOrderOperationCompleted(object arg) {
            if ((this.placeVendorOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.placeVendorOrderCompleted(this, new placeVendorOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getPartnerIcons", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PartnerIcon[] getPartnerIcons() {
            object[] results = this.Invoke("getPartnerIcons", new object[0]);
            return ((PartnerIcon[])(results[0]));
        }
        
        public void getPartnerIconsAsync() {
            this.getPartnerIconsAsync(null);
        }
        
        public void getPartnerIconsAsync(object userState) {
            if ((this.getPartnerIconsOperationCompleted == null)) {
                this.getPartnerIconsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPartnerIconsOperationCompleted);
            }
            this.InvokeAsync("getPartnerIcons", new object[0], this.getPartnerIconsOperationCompleted, userState);
        }
        
        private void OngetPartnerIconsOperationCompleted(object arg) {
            if ((this.getPartnerIconsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPartnerIconsCompleted(this, new getPartnerIconsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getPOPVersions", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VendorConnectorVersion[] getPOPVersions() {
            object[] results = this.Invoke("getPOPVersions", new object[0]);
            return ((VendorConnectorVersion[])(results[0]));
        }
        
        public void getPOPVersionsAsync() {
            this.getPOPVersionsAsync(null);
        }
        
        public void getPOPVersionsAsync(object userState) {
            if ((this.getPOPVersionsOperationCompleted == null)) {
                this.getPOPVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPOPVersionsOperationCompleted);
            }
            this.InvokeAsync("getPOPVersions", new object[0], this.getPOPVersionsOperationCompleted, userState);
        }
        
        private void OngetPOPVersionsOperationCompleted(object arg) {
            if ((this.getPOPVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPOPVersionsCompleted(this, new getPOPVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/checkPOPVersions", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VendorConnectorVersion[] checkPOPVersions(string dealerAuthToken, string version, string launchedFrom) {
            object[] results = this.Invoke("checkPOPVersions", new object[] {
                        dealerAuthToken,
                        version,
                        launchedFrom});
            return ((VendorConnectorVersion[])(results[0]));
        }
        
        public void checkPOPVersionsAsync(string dealerAuthToken, string version, string launchedFrom) {
            this.checkPOPVersionsAsync(dealerAuthToken, version, launchedFrom, null);
        }
        
        public void checkPOPVersionsAsync(string dealerAuthToken, string version, string launchedFrom, object userState) {
            if ((this.checkPOPVersionsOperationCompleted == null)) {
                this.checkPOPVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckPOPVersionsOperationCompleted);
            }
            this.InvokeAsync("checkPOPVersions", new object[] {
                        dealerAuthToken,
                        version,
                        launchedFrom}, this.checkPOPVersionsOperationCompleted, userState);
        }
        
        private void OncheckPOPVersionsOperationCompleted(object arg) {
            if ((this.checkPOPVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkPOPVersionsCompleted(this, new checkPOPVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/ProcessNotifications", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ProcessNotifications(string passKey) {
            object[] results = this.Invoke("ProcessNotifications", new object[] {
                        passKey});
            return ((bool)(results[0]));
        }
        
        public void ProcessNotificationsAsync(string passKey) {
            this.ProcessNotificationsAsync(passKey, null);
        }
        
        public void ProcessNotificationsAsync(string passKey, object userState) {
            if ((this.ProcessNotificationsOperationCompleted == null)) {
                this.ProcessNotificationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProcessNotificationsOperationCompleted);
            }
            this.InvokeAsync("ProcessNotifications", new object[] {
                        passKey}, this.ProcessNotificationsOperationCompleted, userState);
        }
        
        private void OnProcessNotificationsOperationCompleted(object arg) {
            if ((this.ProcessNotificationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProcessNotificationsCompleted(this, new ProcessNotificationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorSingleItemPricing", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PriceAndAvailabilityData[] getVendorSingleItemPricing(string AuthToken, string PassKey, string VendorName, string Item) {
            object[] results = this.Invoke("getVendorSingleItemPricing", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Item});
            return ((PriceAndAvailabilityData[])(results[0]));
        }
        
        public void getVendorSingleItemPricingAsync(string AuthToken, string PassKey, string VendorName, string Item) {
            this.getVendorSingleItemPricingAsync(AuthToken, PassKey, VendorName, Item, null);
        }
        
        public void getVendorSingleItemPricingAsync(string AuthToken, string PassKey, string VendorName, string Item, object userState) {
            if ((this.getVendorSingleItemPricingOperationCompleted == null)) {
                this.getVendorSingleItemPricingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorSingleItemPricingOperationCompleted);
            }
            this.InvokeAsync("getVendorSingleItemPricing", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        Item}, this.getVendorSingleItemPricingOperationCompleted, userState);
        }
        
        private void OngetVendorSingleItemPricingOperationCompleted(object arg) {
            if ((this.getVendorSingleItemPricingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorSingleItemPricingCompleted(this, new getVendorSingleItemPricingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorSingleInvoice", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurchaseReceiptAndVoucher[] getVendorSingleInvoice(string AuthToken, string PassKey, string VendorName, string PONumber) {
            object[] results = this.Invoke("getVendorSingleInvoice", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumber});
            return ((PurchaseReceiptAndVoucher[])(results[0]));
        }
        
        public void getVendorSingleInvoiceAsync(string AuthToken, string PassKey, string VendorName, string PONumber) {
            this.getVendorSingleInvoiceAsync(AuthToken, PassKey, VendorName, PONumber, null);
        }
        
        public void getVendorSingleInvoiceAsync(string AuthToken, string PassKey, string VendorName, string PONumber, object userState) {
            if ((this.getVendorSingleInvoiceOperationCompleted == null)) {
                this.getVendorSingleInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorSingleInvoiceOperationCompleted);
            }
            this.InvokeAsync("getVendorSingleInvoice", new object[] {
                        AuthToken,
                        PassKey,
                        VendorName,
                        PONumber}, this.getVendorSingleInvoiceOperationCompleted, userState);
        }
        
        private void OngetVendorSingleInvoiceOperationCompleted(object arg) {
            if ((this.getVendorSingleInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorSingleInvoiceCompleted(this, new getVendorSingleInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/CheckServerStatus", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckServerStatus(bool ShowFullResults, bool IsExtendedTest) {
            object[] results = this.Invoke("CheckServerStatus", new object[] {
                        ShowFullResults,
                        IsExtendedTest});
            return ((string)(results[0]));
        }
        
        public void CheckServerStatusAsync(bool ShowFullResults, bool IsExtendedTest) {
            this.CheckServerStatusAsync(ShowFullResults, IsExtendedTest, null);
        }
        
        public void CheckServerStatusAsync(bool ShowFullResults, bool IsExtendedTest, object userState) {
            if ((this.CheckServerStatusOperationCompleted == null)) {
                this.CheckServerStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckServerStatusOperationCompleted);
            }
            this.InvokeAsync("CheckServerStatus", new object[] {
                        ShowFullResults,
                        IsExtendedTest}, this.CheckServerStatusOperationCompleted, userState);
        }
        
        private void OnCheckServerStatusOperationCompleted(object arg) {
            if ((this.CheckServerStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckServerStatusCompleted(this, new CheckServerStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getUnitsOfMeasure", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CodeValue[] getUnitsOfMeasure() {
            object[] results = this.Invoke("getUnitsOfMeasure", new object[0]);
            return ((CodeValue[])(results[0]));
        }
        
        public void getUnitsOfMeasureAsync() {
            this.getUnitsOfMeasureAsync(null);
        }
        
        public void getUnitsOfMeasureAsync(object userState) {
            if ((this.getUnitsOfMeasureOperationCompleted == null)) {
                this.getUnitsOfMeasureOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUnitsOfMeasureOperationCompleted);
            }
            this.InvokeAsync("getUnitsOfMeasure", new object[0], this.getUnitsOfMeasureOperationCompleted, userState);
        }
        
        private void OngetUnitsOfMeasureOperationCompleted(object arg) {
            if ((this.getUnitsOfMeasureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUnitsOfMeasureCompleted(this, new getUnitsOfMeasureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorInfo", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VendorInfo[] getVendorInfo(string dealerAuthToken, string dealerPassKey) {
            object[] results = this.Invoke("getVendorInfo", new object[] {
                        dealerAuthToken,
                        dealerPassKey});
            return ((VendorInfo[])(results[0]));
        }
        
        public void getVendorInfoAsync(string dealerAuthToken, string dealerPassKey) {
            this.getVendorInfoAsync(dealerAuthToken, dealerPassKey, null);
        }
        
        public void getVendorInfoAsync(string dealerAuthToken, string dealerPassKey, object userState) {
            if ((this.getVendorInfoOperationCompleted == null)) {
                this.getVendorInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorInfoOperationCompleted);
            }
            this.InvokeAsync("getVendorInfo", new object[] {
                        dealerAuthToken,
                        dealerPassKey}, this.getVendorInfoOperationCompleted, userState);
        }
        
        private void OngetVendorInfoOperationCompleted(object arg) {
            if ((this.getVendorInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorInfoCompleted(this, new getVendorInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorList", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getVendorList(string dealerAuthToken, string dealerPassKey) {
            object[] results = this.Invoke("getVendorList", new object[] {
                        dealerAuthToken,
                        dealerPassKey});
            return ((string)(results[0]));
        }
        
        public void getVendorListAsync(string dealerAuthToken, string dealerPassKey) {
            this.getVendorListAsync(dealerAuthToken, dealerPassKey, null);
        }
        
        public void getVendorListAsync(string dealerAuthToken, string dealerPassKey, object userState) {
            if ((this.getVendorListOperationCompleted == null)) {
                this.getVendorListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorListOperationCompleted);
            }
            this.InvokeAsync("getVendorList", new object[] {
                        dealerAuthToken,
                        dealerPassKey}, this.getVendorListOperationCompleted, userState);
        }
        
        private void OngetVendorListOperationCompleted(object arg) {
            if ((this.getVendorListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorListCompleted(this, new getVendorListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorInfoByFunction", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VendorInfo[] getVendorInfoByFunction(string dealerAuthToken, string dealerPassKey, string functionName) {
            object[] results = this.Invoke("getVendorInfoByFunction", new object[] {
                        dealerAuthToken,
                        dealerPassKey,
                        functionName});
            return ((VendorInfo[])(results[0]));
        }
        
        public void getVendorInfoByFunctionAsync(string dealerAuthToken, string dealerPassKey, string functionName) {
            this.getVendorInfoByFunctionAsync(dealerAuthToken, dealerPassKey, functionName, null);
        }
        
        public void getVendorInfoByFunctionAsync(string dealerAuthToken, string dealerPassKey, string functionName, object userState) {
            if ((this.getVendorInfoByFunctionOperationCompleted == null)) {
                this.getVendorInfoByFunctionOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorInfoByFunctionOperationCompleted);
            }
            this.InvokeAsync("getVendorInfoByFunction", new object[] {
                        dealerAuthToken,
                        dealerPassKey,
                        functionName}, this.getVendorInfoByFunctionOperationCompleted, userState);
        }
        
        private void OngetVendorInfoByFunctionOperationCompleted(object arg) {
            if ((this.getVendorInfoByFunctionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorInfoByFunctionCompleted(this, new getVendorInfoByFunctionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getVendorListByFunction", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getVendorListByFunction(string dealerAuthToken, string dealerPassKey, string functionName) {
            object[] results = this.Invoke("getVendorListByFunction", new object[] {
                        dealerAuthToken,
                        dealerPassKey,
                        functionName});
            return ((string)(results[0]));
        }
        
        public void getVendorListByFunctionAsync(string dealerAuthToken, string dealerPassKey, string functionName) {
            this.getVendorListByFunctionAsync(dealerAuthToken, dealerPassKey, functionName, null);
        }
        
        public void getVendorListByFunctionAsync(string dealerAuthToken, string dealerPassKey, string functionName, object userState) {
            if ((this.getVendorListByFunctionOperationCompleted == null)) {
                this.getVendorListByFunctionOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVendorListByFunctionOperationCompleted);
            }
            this.InvokeAsync("getVendorListByFunction", new object[] {
                        dealerAuthToken,
                        dealerPassKey,
                        functionName}, this.getVendorListByFunctionOperationCompleted, userState);
        }
        
        private void OngetVendorListByFunctionOperationCompleted(object arg) {
            if ((this.getVendorListByFunctionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVendorListByFunctionCompleted(this, new getVendorListByFunctionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getShipMethodsForVendors", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ShippingCarrier[] getShipMethodsForVendors(string AuthToken, string PassKey) {
            object[] results = this.Invoke("getShipMethodsForVendors", new object[] {
                        AuthToken,
                        PassKey});
            return ((ShippingCarrier[])(results[0]));
        }
        
        public void getShipMethodsForVendorsAsync(string AuthToken, string PassKey) {
            this.getShipMethodsForVendorsAsync(AuthToken, PassKey, null);
        }
        
        public void getShipMethodsForVendorsAsync(string AuthToken, string PassKey, object userState) {
            if ((this.getShipMethodsForVendorsOperationCompleted == null)) {
                this.getShipMethodsForVendorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetShipMethodsForVendorsOperationCompleted);
            }
            this.InvokeAsync("getShipMethodsForVendors", new object[] {
                        AuthToken,
                        PassKey}, this.getShipMethodsForVendorsOperationCompleted, userState);
        }
        
        private void OngetShipMethodsForVendorsOperationCompleted(object arg) {
            if ((this.getShipMethodsForVendorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getShipMethodsForVendorsCompleted(this, new getShipMethodsForVendorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getShipMethodsForVendor", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ShippingCarrier[] getShipMethodsForVendor(string sVendor, string AuthToken, string PassKey) {
            object[] results = this.Invoke("getShipMethodsForVendor", new object[] {
                        sVendor,
                        AuthToken,
                        PassKey});
            return ((ShippingCarrier[])(results[0]));
        }
        
        public void getShipMethodsForVendorAsync(string sVendor, string AuthToken, string PassKey) {
            this.getShipMethodsForVendorAsync(sVendor, AuthToken, PassKey, null);
        }
        
        public void getShipMethodsForVendorAsync(string sVendor, string AuthToken, string PassKey, object userState) {
            if ((this.getShipMethodsForVendorOperationCompleted == null)) {
                this.getShipMethodsForVendorOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetShipMethodsForVendorOperationCompleted);
            }
            this.InvokeAsync("getShipMethodsForVendor", new object[] {
                        sVendor,
                        AuthToken,
                        PassKey}, this.getShipMethodsForVendorOperationCompleted, userState);
        }
        
        private void OngetShipMethodsForVendorOperationCompleted(object arg) {
            if ((this.getShipMethodsForVendorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getShipMethodsForVendorCompleted(this, new getShipMethodsForVendorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/getFreightConfiguration", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FreightConfiguration getFreightConfiguration(string dealerAuthToken, string dealerPassKey) {
            object[] results = this.Invoke("getFreightConfiguration", new object[] {
                        dealerAuthToken,
                        dealerPassKey});
            return ((FreightConfiguration)(results[0]));
        }
        
        public void getFreightConfigurationAsync(string dealerAuthToken, string dealerPassKey) {
            this.getFreightConfigurationAsync(dealerAuthToken, dealerPassKey, null);
        }
        
        public void getFreightConfigurationAsync(string dealerAuthToken, string dealerPassKey, object userState) {
            if ((this.getFreightConfigurationOperationCompleted == null)) {
                this.getFreightConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFreightConfigurationOperationCompleted);
            }
            this.InvokeAsync("getFreightConfiguration", new object[] {
                        dealerAuthToken,
                        dealerPassKey}, this.getFreightConfigurationOperationCompleted, userState);
        }
        
        private void OngetFreightConfigurationOperationCompleted(object arg) {
            if ((this.getFreightConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFreightConfigurationCompleted(this, new getFreightConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vc.fenrara.com/vendorconnector/GenerateInvoices", RequestNamespace="http://vc.fenrara.com/vendorconnector/", ResponseNamespace="http://vc.fenrara.com/vendorconnector/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurchaseReceiptAndVoucher[] GenerateInvoices(PurchaseOrderData[] Orders) {
            object[] results = this.Invoke("GenerateInvoices", new object[] {
                        Orders});
            return ((PurchaseReceiptAndVoucher[])(results[0]));
        }
        
        public void GenerateInvoicesAsync(PurchaseOrderData[] Orders) {
            this.GenerateInvoicesAsync(Orders, null);
        }
        
        public void GenerateInvoicesAsync(PurchaseOrderData[] Orders, object userState) {
            if ((this.GenerateInvoicesOperationCompleted == null)) {
                this.GenerateInvoicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateInvoicesOperationCompleted);
            }
            this.InvokeAsync("GenerateInvoices", new object[] {
                        Orders}, this.GenerateInvoicesOperationCompleted, userState);
        }
        
        private void OnGenerateInvoicesOperationCompleted(object arg) {
            if ((this.GenerateInvoicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateInvoicesCompleted(this, new GenerateInvoicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
