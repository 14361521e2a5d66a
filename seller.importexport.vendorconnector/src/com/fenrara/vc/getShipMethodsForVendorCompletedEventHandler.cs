namespace seller.importexport.vendorconnector.com.fenrara.vc {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void getShipMethodsForVendorCompletedEventHandler(object sender, getShipMethodsForVendorCompletedEventArgs e);
}
