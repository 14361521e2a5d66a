namespace seller.importexport.vendorconnector.com.fenrara.vc {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1658.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public enum UnitOfMeasure {
        
        /// <remarks/>
        BX,
        
        /// <remarks/>
        CQ,
        
        /// <remarks/>
        PH,
        
        /// <remarks/>
        EA,
        
        /// <remarks/>
        PL,
        
        /// <remarks/>
        PK,
        
        /// <remarks/>
        BO,
        
        /// <remarks/>
        KT,
        
        /// <remarks/>
        RM,
        
        /// <remarks/>
        CT,
        
        /// <remarks/>
        NA,
    }
}
