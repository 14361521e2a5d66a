namespace seller.importexport.vendorconnector.com.fenrara.vc {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1658.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public enum ItemNumberType {
        
        /// <remarks/>
        VendorItemNumber,
        
        /// <remarks/>
        ManufacturerItemNumber,
        
        /// <remarks/>
        UPC,
    }
}
