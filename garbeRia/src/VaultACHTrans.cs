/*
 * Wraps two operations of the ACH SOAP service as typed methods on SoapHttpClientProtocol, and the
 * constructor picks the address up from settings. Each method packs its thirteen string arguments
 * in declared order and returns element 0 of Invoke's result cast to DataSet. Sale and credit
 * share the same parameter list.
 */
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace garbeRia.SageVaultACHTrans
{
    /// <summary>
    /// Client of the Sage Vault ACH (virtual check) transaction service, document/literal SOAP.
    /// Each call answers a DataSet whose first table holds one row: APPROVAL_INDICATOR ("A" approved),
    /// CODE, MESSAGE and REFERENCE. The service address comes from the setting SageVaultACHTransURL.
    /// </summary>
    [WebServiceBinding(Name = "VaultACHTransSoap", Namespace = VaultACHTrans.NS)]
    public class VaultACHTrans : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves as the binding namespace, the request and response namespace, and the prefix of
        /// each SOAP action.
        /// </summary>
        internal const string NS = "https://www.sagepayments.net/web_services/wsVault/wsVaultVirtualCheck";

        public VaultACHTrans()
        {
            string sUrl = AppSettings.Get("SageVaultACHTransURL");
            // A missing or empty setting leaves Url as the base class set it.
            if (!string.IsNullOrEmpty(sUrl)) this.Url = sUrl;
        }

        [SoapDocumentMethod(NS + "/VIRTUAL_CHECK_PPD_SALE", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet VIRTUAL_CHECK_PPD_SALE(string M_ID, string M_KEY, string C_NAME, string C_ADDRESS, string C_CITY, string C_STATE, string C_ZIP, string C_TELEPHONE, string C_RTE, string C_ACCT, string C_ACCT_TYPE, string T_AMT, string T_ORDERNUM)
        {
            // Invoke maps the array to the wrapped request by position, so the order must match
            // the parameter list; the return value is at index 0.
            return (DataSet)Invoke("VIRTUAL_CHECK_PPD_SALE", new object[] { M_ID, M_KEY, C_NAME, C_ADDRESS, C_CITY, C_STATE, C_ZIP, C_TELEPHONE, C_RTE, C_ACCT, C_ACCT_TYPE, T_AMT, T_ORDERNUM })[0];
        }

        [SoapDocumentMethod(NS + "/VIRTUAL_CHECK_PPD_CREDIT", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet VIRTUAL_CHECK_PPD_CREDIT(string M_ID, string M_KEY, string C_NAME, string C_ADDRESS, string C_CITY, string C_STATE, string C_ZIP, string C_TELEPHONE, string C_RTE, string C_ACCT, string C_ACCT_TYPE, string T_AMT, string T_ORDERNUM)
        {
            // The amount travels as text, like every other argument.
            return (DataSet)Invoke("VIRTUAL_CHECK_PPD_CREDIT", new object[] { M_ID, M_KEY, C_NAME, C_ADDRESS, C_CITY, C_STATE, C_ZIP, C_TELEPHONE, C_RTE, C_ACCT, C_ACCT_TYPE, T_AMT, T_ORDERNUM })[0];
        }
    }
}
