using System;
using System.CodeDom.Compiler;

namespace CCPInterface
{
    /// <remarks/>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    public enum BatchPaymentType
    {
        CREDITCARD,
        PURCHASECARD
    }
}
