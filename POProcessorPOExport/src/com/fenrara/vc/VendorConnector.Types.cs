/*
 * Holds the data classes and async-completion types of the VendorConnector web service proxy. Each
 * data class is Serializable and carries an XmlType namespace, so XmlSerializer reads and writes
 * it as an element in the service's namespace; being partial, it can gain members from other
 * declarations of the same class. Each service operation has a completion delegate and an
 * event-args class, the pair used by the event-based async pattern, where the proxy raises an
 * event when a call finishes. Each args constructor takes the raw results array along with the
 * exception, cancellation flag and user state, and passes only the last three to
 * AsyncCompletedEventArgs.
 */
namespace POProcessorPOExport.com.fenrara.vc {
    using System.Xml.Serialization;
    
    // The data types, completion delegates and event arguments of the VendorConnector proxy (VendorConnector.cs).
    // Only ShippingCarrier's fields are read by this module; the other types travel as the service sends them.
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class ShippingCarrier {
        /// <summary>
        /// XmlSerializer fills each public field from the child element of the same name in the
        /// type's namespace; when that element is absent, the field stays null.
        /// </summary>
        public string Vendor;
        /// <summary>
        /// This field is read like Vendor, as plain text from its element, with no conversion.
        /// </summary>
        public string ShipViaCode;
        /// <summary>
        /// This field is also null whenever the service leaves out its element.
        /// </summary>
        public string Carrier;
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class ShippingInformation {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class PurchaseReceiptAndVoucher {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class PriceAndAvailabilityData {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class OrderResult {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorOrder {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class PartnerIcon {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorConnectorVersion {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class CodeValue {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorInfo {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class FreightConfiguration {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class PurchaseOrderData {
    }
    
    /// <remarks/>
    public delegate void testVendorConnectionCompletedEventHandler(object sender, testVendorConnectionCompletedEventArgs e);
    
    /// <remarks/>
    public partial class testVendorConnectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these args;
        /// handlers receive them through the delegate declared just above.
        /// </summary>
        internal testVendorConnectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorShippingInformationCompletedEventHandler(object sender, getVendorShippingInformationCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorShippingInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// When the call failed, Error holds the exception, so a handler should check it before
        /// trusting the call's outcome.
        /// </summary>
        internal getVendorShippingInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorInvoicesCompletedEventHandler(object sender, getVendorInvoicesCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorInvoicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results array is not stored, so these args expose no invoice data, only the base
        /// class's Error, Cancelled and UserState.
        /// </summary>
        internal getVendorInvoicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorItemPricingCompletedEventHandler(object sender, getVendorItemPricingCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorItemPricingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// UserState returns the object passed when the call was started, which lets a handler tell
        /// apart several pricing calls that are in flight at once.
        /// </summary>
        internal getVendorItemPricingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void placeVendorOrderCompletedEventHandler(object sender, placeVendorOrderCompletedEventArgs e);
    
    /// <remarks/>
    public partial class placeVendorOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Cancelled is true when the pending call was cancelled; in that case Error and UserState
        /// are still set from the constructor's arguments.
        /// </summary>
        internal placeVendorOrderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getPartnerIconsCompletedEventHandler(object sender, getPartnerIconsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getPartnerIconsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The base class's RaiseExceptionIfNecessary is protected and is not called here, so
        /// reading these args never throws on a failed call.
        /// </summary>
        internal getPartnerIconsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getPOPVersionsCompletedEventHandler(object sender, getPOPVersionsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getPOPVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Like its siblings, this class adds no members, so all of its state comes from the three
        /// arguments forwarded to the base class.
        /// </summary>
        internal getPOPVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void checkPOPVersionsCompletedEventHandler(object sender, checkPOPVersionsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class checkPOPVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Being partial, the class can take a result property from another declaration, which
        /// would then have to read the results array itself, because this constructor keeps no
        /// reference to it.
        /// </summary>
        internal checkPOPVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void ProcessNotificationsCompletedEventHandler(object sender, ProcessNotificationsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class ProcessNotificationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// A null exception together with a false cancelled flag is the only combination that marks
        /// a completed ProcessNotifications call as successful.
        /// </summary>
        internal ProcessNotificationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorSingleItemPricingCompletedEventHandler(object sender, getVendorSingleItemPricingCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorSingleItemPricingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The userState object is only passed along to handlers and is never inspected here.
        /// </summary>
        internal getVendorSingleItemPricingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorSingleInvoiceCompletedEventHandler(object sender, getVendorSingleInvoiceCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorSingleInvoiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results array may be null or empty without effect, since the constructor never
        /// touches it.
        /// </summary>
        internal getVendorSingleInvoiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void CheckServerStatusCompletedEventHandler(object sender, CheckServerStatusCompletedEventArgs e);
    
    /// <remarks/>
    public partial class CheckServerStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// For a CheckServerStatus call, Error is the only field that tells whether the service
        /// answered without an exception.
        /// </summary>
        internal CheckServerStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getUnitsOfMeasureCompletedEventHandler(object sender, getUnitsOfMeasureCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getUnitsOfMeasureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The public surface of these args matches getVendorItemPricingCompletedEventArgs and the
        /// other args classes here, which differ only in type name.
        /// </summary>
        internal getUnitsOfMeasureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorInfoCompletedEventHandler(object sender, getVendorInfoCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Nothing in this constructor validates its arguments; each one goes to
        /// AsyncCompletedEventArgs exactly as received.
        /// </summary>
        internal getVendorInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorListCompletedEventHandler(object sender, getVendorListCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Handlers for getVendorList get the sender together with these args, and the sender is
        /// expected to be the proxy that raised the event.
        /// </summary>
        internal getVendorListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorInfoByFunctionCompletedEventHandler(object sender, getVendorInfoByFunctionCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorInfoByFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results array is not stored here either, so no vendor data can be read through these
        /// args.
        /// </summary>
        internal getVendorInfoByFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getVendorListByFunctionCompletedEventHandler(object sender, getVendorListByFunctionCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getVendorListByFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Cancellation and failure are reported separately: Cancelled and Error can be checked
        /// independently.
        /// </summary>
        internal getVendorListByFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getShipMethodsForVendorsCompletedEventHandler(object sender, getShipMethodsForVendorsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getShipMethodsForVendorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// This and getShipMethodsForVendorCompletedEventArgs below are separate types, so their
        /// handlers cannot be swapped.
        /// </summary>
        internal getShipMethodsForVendorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getShipMethodsForVendorCompletedEventHandler(object sender, getShipMethodsForVendorCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getShipMethodsForVendorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The exception argument is kept as given, without wrapping, so Error returns the same
        /// instance the proxy passed in.
        /// </summary>
        internal getShipMethodsForVendorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getFreightConfigurationCompletedEventHandler(object sender, getFreightConfigurationCompletedEventArgs e);
    
    /// <remarks/>
    public partial class getFreightConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results array is not stored, so a FreightConfiguration is never reachable through
        /// these args.
        /// </summary>
        internal getFreightConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void GenerateInvoicesCompletedEventHandler(object sender, GenerateInvoicesCompletedEventArgs e);
    
    /// <remarks/>
    public partial class GenerateInvoicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// These are the last args of the set; like all the others, they carry only the outcome of
        /// the call, never its returned data.
        /// </summary>
        internal GenerateInvoicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
